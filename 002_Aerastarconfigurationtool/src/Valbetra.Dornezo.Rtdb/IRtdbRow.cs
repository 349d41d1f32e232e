using System;

namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Live value of a parameter of the RTDB.
    /// </summary>
    public interface IRtdbRow
    {
        ParameterNames Name { get; }

        object Data { get; }

        IRtdbConfigEntry Config { get; }

        /// <summary>
        /// Raised after every update of the value from the board, changed or not.
        /// </summary>
        event Action<IRtdbRow> Changed;
    }
}
