/*
 * Two-valued outcome of a log read request; Rejected is zero.
 */
namespace Valbetra.Dornezo.Configurator.DeviceLogsManager {
    public enum LogReadRequestResult {
        Rejected = 0,
        Accepted,
    }
}
