using System.Collections.Generic;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// Alarm log read from the board; an empty log has no header and no entries.
    /// </summary>
    public class AlarmStorage : IAlarmStorage
    {
        private readonly AlarmLogHeader header;

        private readonly AlarmLogEntry[] entries;

        public AlarmStorage(AlarmLogHeader header, AlarmLogEntry[] entries)
        {
            this.header = header;
            this.entries = entries ?? new AlarmLogEntry[0];
        }

        public AlarmLogHeader Header
        {
            get { return header; }
        }

        public IEnumerable<AlarmLogEntry> Entries
        {
            get { return entries; }
        }
    }
}
