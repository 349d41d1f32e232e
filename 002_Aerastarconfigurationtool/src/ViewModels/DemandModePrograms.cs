/*
 * Three programs, A1 to A3, numbered 0 to 2.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels {
    public enum DemandModePrograms {
        A1,
        A2,
        A3,
    }
}
