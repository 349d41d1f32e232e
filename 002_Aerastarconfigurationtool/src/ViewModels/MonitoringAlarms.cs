using System;

namespace Valbetra.Dornezo.Configurator.ViewModels {
    /// <summary>
    /// Alarm flags of the board's monitoring (RamIdxAlarm1).
    /// </summary>
    [Flags]
    public enum MonitoringAlarms {
    }
}
