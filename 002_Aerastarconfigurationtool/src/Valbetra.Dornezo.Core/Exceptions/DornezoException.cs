using System;

namespace Valbetra.Dornezo.Core.Exceptions
{
    /// <summary>
    /// An error of the Dornezo application.
    /// </summary>
    public class DornezoException : Exception
    {
        public DornezoException(string message)
            : base(message)
        {
        }
    }
}
