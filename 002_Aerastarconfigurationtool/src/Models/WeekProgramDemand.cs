/*
 * Six values: None is zero, and Demand1 to Demand5 follow as 1 to 5.
 */
namespace Valbetra.Dornezo.Configurator.Models {
    public enum WeekProgramDemand {
        None, 
        Demand1, 
        Demand2, 
        Demand3, 
        Demand4, 
        Demand5,
    }
}
