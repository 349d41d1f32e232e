namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// Head of the history log: record size in words.
    /// </summary>
    public class HistoryLogHeader
    {
        private readonly int recordCount;

        /// <summary>
        /// Only recordCount is kept; the header is read-only once built.
        /// </summary>
        public HistoryLogHeader(int recordCount, int memoryOffset)
        {
            this.recordCount = recordCount;
        }

        public int RecordCount
        {
            get { return recordCount; }
        }
    }
}
