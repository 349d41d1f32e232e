namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// Head of the alarm log: number of active alarms and of all logged alarms.
    /// </summary>
    public class AlarmLogHeader
    {
        private readonly int activeErrors;

        private readonly int allErrors;

        public AlarmLogHeader(int activeErrors, int allErrors)
        {
            this.activeErrors = activeErrors;
            this.allErrors = allErrors;
        }

        public int ActiveErrors
        {
            get { return activeErrors; }
        }

        public int AllErrors
        {
            get { return allErrors; }
        }
    }
}
