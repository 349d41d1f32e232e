/*
 * Contract that yields a sequence of ParameterRawData records on demand.
 */
using System.Collections.Generic;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.Models {
    public interface IRtdbUpdates {
        IEnumerable<ParameterRawData> GetRtdbData();
    }
}
