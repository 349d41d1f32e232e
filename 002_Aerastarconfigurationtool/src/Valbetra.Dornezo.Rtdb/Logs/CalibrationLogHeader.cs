namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// Head of the calibration log: number of records.
    /// </summary>
    public class CalibrationLogHeader
    {
        private readonly int count;

        public CalibrationLogHeader(int count)
        {
            this.count = count;
        }

        public int Count
        {
            get { return count; }
        }
    }
}
