using System;
using Valbetra.Dornezo.Rtdb.Logs;

namespace Valbetra.Dornezo.Configurator.DeviceLogsManager{
    public class CalibrationLogReadedEventArgs : EventArgs {
        private readonly ICalibrationStorage data;

        public CalibrationLogReadedEventArgs(ICalibrationStorage data){
            this.data = data;
        }

        public ICalibrationStorage Data { get { return data; } }
    }
}
