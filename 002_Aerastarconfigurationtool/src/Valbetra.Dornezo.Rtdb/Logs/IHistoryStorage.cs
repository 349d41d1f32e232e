using System.Collections.Generic;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// The board's history log.
    /// </summary>
    public interface IHistoryStorage
    {
        IEnumerable<HistoryLogEntry> Entries { get; }

        int Count { get; }

        void SortByTimeStamp();
    }
}
