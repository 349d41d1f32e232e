using System;

namespace Valbetra.Dornezo.Configurator.ViewModels {
    /// <summary>
    /// Alarm flags of the board's monitoring (RamIdxAlarm1): bit n-1 is set while the alarm En (AlarmId.Errorn) is active.
    /// </summary>
    [Flags]
    public enum MonitoringAlarms {
        None = 0,
        Error1 = 0x01,
        Error2 = 0x02,
        Error3 = 0x04,
        Error4 = 0x08,
        Error5 = 0x10,
        Error6 = 0x20,
        Error7 = 0x40,
        Error8 = 0x80,
    }
}
