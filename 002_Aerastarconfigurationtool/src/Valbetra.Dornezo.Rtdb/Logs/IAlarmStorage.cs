using System.Collections.Generic;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// The board's alarm log.
    /// </summary>
    public interface IAlarmStorage
    {
        IEnumerable<AlarmLogEntry> Entries { get; }
    }
}
