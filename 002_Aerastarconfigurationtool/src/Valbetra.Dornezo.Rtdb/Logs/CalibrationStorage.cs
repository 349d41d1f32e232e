/*
 * Holds a calibration log header together with its records. Count is taken from the records
 * actually held, not from the header's own count.
 */
using System.Collections.Generic;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// Calibration log read from the board.
    /// </summary>
    public class CalibrationStorage : ICalibrationStorage
    {
        private readonly CalibrationLogHeader header;

        private readonly List<CalibrationLogEntry> entries;

        public CalibrationStorage(CalibrationLogHeader header, IEnumerable<CalibrationLogEntry> entries)
        {
            this.header = header;
            // The List constructor copies the sequence, so later changes to the source do not show
            // here, and it throws ArgumentNullException when given null.
            this.entries = new List<CalibrationLogEntry>(entries);
        }

        public CalibrationLogHeader Header
        {
            get { return header; }
        }

        public IEnumerable<CalibrationLogEntry> Entries
        {
            get { return entries; }
        }

        public int Count
        {
            get { return entries.Count; }
        }
    }
}
