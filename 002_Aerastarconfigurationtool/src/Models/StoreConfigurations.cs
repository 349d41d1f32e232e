/*
 * Flag set of store actions, bits 0x0001 to 0x0010, which combine by OR.
 */
using System;

namespace Valbetra.Dornezo.Configurator.Models {
    [Flags]
    public enum StoreConfigurations {
        SetAsDefault        = 0x0001,
        Restore             = 0x0002,
        EraseCalibrLogs     = 0x0004,
        EraseAlarmrLogs     = 0x0008,
        BoarReset           = 0x0010,
    }
}
