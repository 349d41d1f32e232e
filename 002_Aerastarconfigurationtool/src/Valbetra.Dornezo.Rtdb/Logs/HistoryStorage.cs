using System.Collections.Generic;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// History log read from the board, its entries in order of their time stamps (a log written round the
    /// board's memory comes in out of order).
    /// </summary>
    public class HistoryStorage : IHistoryStorage
    {
        private readonly HistoryLogHeader header;

        private readonly List<HistoryLogEntry> entries;

        public HistoryStorage(HistoryLogHeader header, IEnumerable<HistoryLogEntry> entries)
        {
            this.header = header;
            this.entries = new List<HistoryLogEntry>(entries);
            SortByTimeStamp();
        }

        public HistoryLogHeader Header
        {
            get { return header; }
        }

        public IEnumerable<HistoryLogEntry> Entries
        {
            get { return entries; }
        }

        public int Count
        {
            get { return entries.Count; }
        }

        /// <summary>
        /// Puts the entries in ascending order of their time stamps.
        /// </summary>
        public void SortByTimeStamp()
        {
            entries.Sort((a, b) => a.TimeStamp.CompareTo(b.TimeStamp));
        }
    }
}
