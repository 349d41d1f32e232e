/*
 * Delegate type passing a sender and HistoryLogReadedEventArgs to handlers.
 */
namespace Valbetra.Dornezo.Configurator.DeviceLogsManager {
    public delegate void HistoryLogReadedEventHandler(object sender, HistoryLogReadedEventArgs arg);
}
