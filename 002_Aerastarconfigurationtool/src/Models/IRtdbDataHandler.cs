/*
 * Exposes an untyped current Value plus a parameterless Changed event.
 */
using System;

namespace Valbetra.Dornezo.Configurator.Models{
    public interface IRtdbDataHandler{
        object Value { get; }
        event Action Changed;
    }
}
