/*
 * Delegate type passing a sender and CalibrationLogReadedEventArgs to handlers.
 */
namespace Valbetra.Dornezo.Configurator.DeviceLogsManager {
    public delegate void CalibrationLogReadedEventHandler(object sender, CalibrationLogReadedEventArgs arg);
}
