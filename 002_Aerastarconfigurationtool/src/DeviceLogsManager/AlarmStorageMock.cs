/*
 * Supplies a fixed alarm log of five records for the device logs screen, plus a constant header
 * that the IAlarmStorage interface itself does not declare.
 */
using System;
using System.Collections.Generic;
using Valbetra.Dornezo.Rtdb.Logs;

namespace Valbetra.Dornezo.Configurator.DeviceLogsManager
{
	public class AlarmStorageMock : IAlarmStorage
	{
		public AlarmLogHeader Header { get { return new AlarmLogHeader(2, 5); } }


		public IEnumerable<AlarmLogEntry> Entries
		{
			get {
				// Each read builds a new array, so the time stamps move with the clock: the first
				// record is stamped now and the last five days earlier.
				return new[]
				{
					new AlarmLogEntry(DateTime.Now, AlarmId.Error1, true),
					new AlarmLogEntry(DateTime.Now.AddHours(-3), AlarmId.Error4, true),
					new AlarmLogEntry(DateTime.Now.AddDays(-1), AlarmId.Error2, false),
					new AlarmLogEntry(DateTime.Now.AddDays(-2), AlarmId.DataResetAlarm, false),
					new AlarmLogEntry(DateTime.Now.AddDays(-5), AlarmId.Error7, false)
				};
			}
		}
	}
}
