/*
 * Flag set with one bit per board component, from 0x0001 to 0x2000, so several combine by OR; for
 * example Fp1 | Bypass is 0x0005.
 */
using System;

namespace Valbetra.Dornezo.Configurator.Models {
    [Flags]
    public enum BoardComponents {
        Fp1 = 0x0001,
        Week = 0x0002,
        Bypass = 0x0004,
        LrSwitch = 0x0008,
        IntPreheater = 0x0010,
        Servoflow = 0x0020,
        RhSens = 0x0040,
        VocSens = 0x0080,

        ExtOverride = 0x0100,
        Hac1 = 0x0200,
        Hrc2 = 0x0400,
        PcTool = 0x0800,
        Apps = 0x1000,
        ZigBee = 0x2000
    }
}
