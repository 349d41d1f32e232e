/*
 * Delegate type passing a sender and AlarmLogReadedEventArgs to handlers.
 */
namespace Valbetra.Dornezo.Configurator.DeviceLogsManager {
    public delegate void AlarmLogReadedEventHandler(object sender, AlarmLogReadedEventArgs arg);
}
