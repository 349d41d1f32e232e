/*
 * Wraps a history storage object as event data; Storage and Data both return the one instance
 * passed to the constructor, which is stored without a null check.
 */
using System;

namespace Valbetra.Dornezo.Configurator.DeviceLogsManager
{
  public class HistoryLogReadedEventArgs : EventArgs
	{
    private readonly Rtdb.Logs.IHistoryStorage storage;

    public HistoryLogReadedEventArgs(Rtdb.Logs.IHistoryStorage storage)
    {
      this.storage = storage;
    }

    public Rtdb.Logs.IHistoryStorage Storage
    {
      get { return storage; }
    }

    public Rtdb.Logs.IHistoryStorage Data
    {
      get { return storage; }
    }
	}
}
