/*
 * Fixed calibration storage: a header built with 5 and four entries. Count is hard-coded to 4 to
 * match them, and each read of Entries builds a new array stamped with the current time, so
 * timestamps differ between reads.
 */
using System;
using System.Collections.Generic;
using Valbetra.Dornezo.Rtdb.Logs;

namespace Valbetra.Dornezo.Configurator.DeviceLogsManager
{
	public class CalibrationStorageMock : ICalibrationStorage
	{
		public CalibrationLogHeader Header { get { return new CalibrationLogHeader(5); } }


		public IEnumerable<CalibrationLogEntry> Entries
		{
			get {
				return new[]
				{
					new CalibrationLogEntry(DateTime.Now, 50, 45, CalibrationLogEventType.SetDuty),
					new CalibrationLogEntry(DateTime.Now, 60, 15, CalibrationLogEventType.ButtonDecrease),
					new CalibrationLogEntry(DateTime.Now, 1, 0, CalibrationLogEventType.SetDuty),
					new CalibrationLogEntry(DateTime.Now, 150, 1452, CalibrationLogEventType.ButtonDecrease)
				};
			}
		}


		public int Count { get { return 4; } }
	}
}
