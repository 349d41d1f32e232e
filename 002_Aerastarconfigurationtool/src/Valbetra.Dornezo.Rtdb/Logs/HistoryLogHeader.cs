namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// Head of the history log: record size in words and position in the board's memory.
    /// </summary>
    public class HistoryLogHeader
    {
        private readonly int recordCount;

        private readonly int memoryOffset;

        public HistoryLogHeader(int recordCount, int memoryOffset)
        {
            this.recordCount = recordCount;
            this.memoryOffset = memoryOffset;
        }

        public int RecordCount
        {
            get { return recordCount; }
        }

        public int MemoryOffset
        {
            get { return memoryOffset; }
        }
    }
}
