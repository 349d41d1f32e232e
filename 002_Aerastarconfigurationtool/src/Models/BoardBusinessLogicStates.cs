namespace Valbetra.Dornezo.Configurator.Models {
    public enum BoardBusinessLogicStates {
        /// <summary>
        /// Values run from 0x00 in declaration order, so reordering shifts later codes;
        /// AmountStates (0x11 = 17) is the count.
        /// </summary>
        Standby, //0x00
        Manual, //0x01
        Demand, //0x02
        WeekProgram, //0x03
        Servoflow, //0x04
        Away, //0x05
        Summer, //0x06
        DiOverride, //0x07
        BmsOverride, //0x08
        Fireplace, //0x09
        Installer, //0x0A
        FailSafe1, //0x0B
        FailSafe2, //0x0C
        FailOff, //0x0D
        DefrostOff, //0x0E
        Defrost, //0x0F
        Night, //0x10
        AmountStates, //0x11
    }
}
