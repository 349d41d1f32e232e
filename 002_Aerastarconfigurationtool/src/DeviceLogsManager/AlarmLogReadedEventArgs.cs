/*
 * Event data carrying the alarm storage that was read; Storage and Data both return the same
 * instance given to the constructor.
 */
using System;
using Valbetra.Dornezo.Rtdb.Logs;

namespace Valbetra.Dornezo.Configurator.DeviceLogsManager
{
	public class AlarmLogReadedEventArgs : EventArgs
	{
		readonly IAlarmStorage storage;

		public AlarmLogReadedEventArgs(IAlarmStorage storage)
		{
			this.storage = storage;
		}

		public IAlarmStorage Storage
		{
			get { return storage; }
		}

		public IAlarmStorage Data
		{
			get { return storage; }
		}


	}

}
