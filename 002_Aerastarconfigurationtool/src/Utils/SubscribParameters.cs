using System.Collections.Generic;
using Valbetra.Dornezo.Core.Containers;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Utils
{
    /// <summary>
    /// 
    /// параметры для подписки на увденомления об изменении значений
    /// </summary>
    public class SubscribParameters : ReadOnlyArray<ParameterNames>
    {
        /// <summary>
        /// Passes elements to ReadOnlyArray as given; this type adds no checks or filtering.
        /// </summary>
        public SubscribParameters(IEnumerable<ParameterNames> elements) :
            base(elements) { }
    }
}
