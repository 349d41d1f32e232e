/*
 * Two states: Initial is zero and Weekly is one.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels {
    public enum CalibrationState {
        Initial,
        Weekly,
    }
}
