using System.Collections.Generic;

namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// A part that waits for application events through its informed objects.
    /// </summary>
    public interface IObserver
    {
        IEnumerable<IInformedObject> InformedObjects { get; }
    }
}
