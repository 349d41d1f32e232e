/*
 * Two outcomes: Ok is zero and Fail is one.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels {
    public enum CalibrationResult {
        Ok,
        Fail,
    }
}
