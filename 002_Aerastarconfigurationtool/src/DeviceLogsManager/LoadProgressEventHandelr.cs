/*
 * Delegate type carrying a single integer progress value to handlers.
 */
namespace Valbetra.Dornezo.Configurator.DeviceLogsManager {
    public delegate void LoadProgressEventHandelr(int progress);
}
