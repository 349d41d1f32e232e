namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// Head of the alarm log: number of active alarms.
    /// </summary>
    public class AlarmLogHeader
    {
        private readonly int activeErrors;

        /// <summary>
        /// Only activeErrors is kept; the header is read-only once built.
        /// </summary>
        public AlarmLogHeader(int activeErrors, int allErrors)
        {
            this.activeErrors = activeErrors;
        }

        public int ActiveErrors
        {
            get { return activeErrors; }
        }
    }
}
