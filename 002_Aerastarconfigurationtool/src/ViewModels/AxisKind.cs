/*
 * Eight axis categories numbered 0 to 7, from Temperature to PPM.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels {
    public enum AxisKind {
        Temperature,
        Voltage,
        TempError,
        Digital,
        Taho,
        Debug,
        Percentages,
        PPM, 
    }
}
