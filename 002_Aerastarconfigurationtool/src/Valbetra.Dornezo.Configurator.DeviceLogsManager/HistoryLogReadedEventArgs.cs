using System;
using Valbetra.Dornezo.Rtdb.Logs;

namespace Valbetra.Dornezo.Configurator.DeviceLogsManager{
    public class HistoryLogReadedEventArgs : EventArgs {
        private readonly IHistoryStorage data;
        public HistoryLogReadedEventArgs(IHistoryStorage data){
            this.data = data;
        }
        public IHistoryStorage Data { get { return data; } }
    }
}
