/*
 * Flag set with one bit per unit mode, from 0x0001 to 0x0200; for example Auto | Night is 0x0022.
 */
using System;

namespace Valbetra.Dornezo.Configurator.Models {
    [Flags]
    public enum UnitModes {
        Installer           = 0x0001,
        Auto                = 0x0002,
        Manual              = 0x0004,
        WeekProgram         = 0x0008,
        Away                = 0x0010,
        Night               = 0x0020,
        Fireplace           = 0x0040,
        BypassManua         = 0x0080,
        Hac1Standby         = 0x0100,
        Hac1FireThermostat  = 0x0200,
    }
}
