using System.Collections.Generic;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// The board's servoflow calibration log.
    /// </summary>
    public interface ICalibrationStorage
    {
        CalibrationLogHeader Header { get; }

        IEnumerable<CalibrationLogEntry> Entries { get; }

        int Count { get; }
    }
}
