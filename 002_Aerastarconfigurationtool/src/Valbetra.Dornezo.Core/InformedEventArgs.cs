using System;

namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Data of a notified application event.
    /// </summary>
    public class InformedEventArgs : EventArgs
    {
    }
}
