/*
 * Starts alarm, history or calibration log reads, each returning Accepted or Rejected, with a
 * matching Readed event per log, a LoadProgress event, and Stop.
 */
namespace Valbetra.Dornezo.Configurator.DeviceLogsManager {
    public interface ILogsManager{
        LogReadRequestResult StartReadAlarms();
        LogReadRequestResult StartReadHistory();
        LogReadRequestResult StartReadCalibration();

        event AlarmLogReadedEventHandler AlarmLogReaded;
        event HistoryLogReadedEventHandler HistoryLogReaded;
        event CalibrationLogReadedEventHandler CalibrationLogReaded;
        event LoadProgressEventHandelr LoadProgress;
        void Stop();
    }
}
