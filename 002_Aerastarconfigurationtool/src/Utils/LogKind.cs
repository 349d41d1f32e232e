/*
 * Three log kinds: Alarm is 0, History is 1 and Calibration is 2.
 */
namespace Valbetra.Dornezo.Configurator.Utils {
    public enum LogKind {
        Alarm,
        History,
        Calibration,
    }
}
