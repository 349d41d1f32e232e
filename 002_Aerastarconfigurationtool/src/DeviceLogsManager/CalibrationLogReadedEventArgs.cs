/*
 * Wraps a calibration storage object as event data; Storage and Data both return the one instance
 * passed to the constructor, which is stored without a null check.
 */
using System;

namespace Valbetra.Dornezo.Configurator.DeviceLogsManager
{
  public class CalibrationLogReadedEventArgs : EventArgs
	{
    private readonly Rtdb.Logs.ICalibrationStorage storage;

    public CalibrationLogReadedEventArgs(Rtdb.Logs.ICalibrationStorage storage)
    {
      this.storage = storage;
    }

    public Rtdb.Logs.ICalibrationStorage Storage
    {
      get { return storage; }
    }

    public Rtdb.Logs.ICalibrationStorage Data
    {
      get { return storage; }
    }
	}
}
