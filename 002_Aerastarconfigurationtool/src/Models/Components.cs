/*
 * Flag set with one bit per component, from 0x0001 to 0x0100; for example CO2Sensor | PreHeater
 * gives 0x0005.
 */
using System;

namespace Valbetra.Dornezo.Configurator.Models {
    [Flags]
    public enum Components{
        CO2Sensor           = 0x0001,
        Bypass              = 0x0002,
        PreHeater           = 0x0004,
        PreCooler           = 0x0008,
        AfterHeater         = 0x0010,
        AfterCooler         = 0x0020,
        Hygrostat           = 0x0040,
        ServoFan            = 0x0080,
        RHSensor            = 0x0100,
    }
}
