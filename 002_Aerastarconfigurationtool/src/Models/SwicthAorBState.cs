/*
 * Flags numbered 0 to 3, so Bouth equals PositionA | PositionB.
 */
using System;

namespace Valbetra.Dornezo.Configurator.Models {
    [Flags]
    public enum SwicthAorBState {
        None,
        PositionA,
        PositionB,
        Bouth,
    }
}
