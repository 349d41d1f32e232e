using System;
using Valbetra.Dornezo.Rtdb.Logs;

namespace Valbetra.Dornezo.Configurator.DeviceLogsManager {
    public class AlarmLogReadedEventArgs : EventArgs {
        private readonly IAlarmStorage data;
        public AlarmLogReadedEventArgs(IAlarmStorage data){
            this.data = data;
        }
        public IAlarmStorage Data{ get { return data; } }
    }
}
