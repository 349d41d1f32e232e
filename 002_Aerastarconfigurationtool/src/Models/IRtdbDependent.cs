/*
 * Contract that takes a DataManager and reports the ParameterNames the implementer depends on.
 */
using System.Collections.Generic;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models {
    public interface IRtdbDependent{
        void SetDepending(DataManager dataManager);
        IEnumerable<ParameterNames> GetDependending();
    }
}
