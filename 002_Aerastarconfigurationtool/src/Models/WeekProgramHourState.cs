/*
 * Byte-sized hour states: None is 0, FanStep1 to FanStep4 are 1 to 4, Demand1 to Demand5 are 5 to
 * 9, and Incorrect is 10.
 */
namespace Valbetra.Dornezo.Configurator.Models {
    public enum WeekProgramHourState : byte {
        None, 
        FanStep1, 
        FanStep2, 
        FanStep3, 
        FanStep4, 
        Demand1, 
        Demand2, 
        Demand3, 
        Demand4, 
        Demand5,
        Incorrect,
    }
}
