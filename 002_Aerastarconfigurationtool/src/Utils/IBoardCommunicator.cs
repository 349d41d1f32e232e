/*
 * Board communication contract covering parameter subscription, one-off reads, writes, log loading
 * that returns Accepted or Rejected, and reading and writing week programs. Results come back
 * through typed events and progress through LoadProgress. DoWork and EndWork start and end its
 * work. StartMonitoring, StopMonitoring and IsMonitoring control a monitoring mode, and SealReaded
 * delivers a single HistoryLogEntry.
 */
using System.Collections.Generic;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.DeviceLogsManager;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Logs;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.Utils {
    public interface IBoardCommunicator{
       
        void ParamsRead(SubscribParameters prmSet);
        void ParamsOnceRead(IEnumerable<ParameterNames> prms);
        void ParamsWrite(IEnumerable<ParameterRawData> writeData);
        LogReadRequestResult LoadLog(LogKind logKind);
        void LoadWeekProgram(WeekProgramNumbers numberOfProgram);
        void WriteWeekProgram(DayProgramCollection prog);
        
        void DoWork();
        void EndWork();

        event AlarmLogReadedEventHandler AlarmLogReaded;
        event HistoryLogReadedEventHandler HistoryLogReaded;
        event CalibrationLogReadedEventHandler CalibrationLogReaded;
        event System.Action<DayProgramCollection> WeekProgramReaded; 
        event System.Action<ParameterRawData[]> ParamsDataReaded;
        event LoadProgressEventHandelr LoadProgress;
        void StartMonitoring();
        void StopMonitoring();
        bool IsMonitoring { get; }

        event System.Action<HistoryLogEntry> SealReaded;
    }
}
