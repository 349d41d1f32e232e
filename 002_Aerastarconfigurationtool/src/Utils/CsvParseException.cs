/*
 * Exception subclass that adds no members of its own; it only forwards the usual constructors to
 * Exception, including the protected serialization constructor that a [Serializable] exception
 * type uses during deserialization.
 */
using System;

namespace Valbetra.Dornezo.Configurator.Utils
{
    [Serializable]
    public class CsvParseException : Exception
    {
        public CsvParseException()
        { }

        public CsvParseException(string message) : base(message)
        { }

        public CsvParseException(string message, Exception inner) : base(message, inner)
        { }

        protected CsvParseException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
