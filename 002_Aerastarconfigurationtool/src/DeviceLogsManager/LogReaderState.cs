/*
 * Three reader states: NotReaded is zero, then Reading, then Readed.
 */
namespace Valbetra.Dornezo.Configurator.DeviceLogsManager {
    internal enum LogReaderState {
        NotReaded = 0,
        Reading,
        Readed,
    }
}
