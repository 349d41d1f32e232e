// Stand-in for Ektos' MessageParseResult: either the parsed response message or the reason there is none.
using System;

namespace Ektos.Communication.Modbus.Messages
{
    public class MessageParseResult
    {
        private readonly object message;
        private readonly Exception exception;

        internal MessageParseResult(object message, Exception exception)
        {
            this.message = message;
            this.exception = exception;
        }

        /// <summary>
        /// True when the frame gave no message: no answer, a broken frame or a Modbus exception response.
        /// </summary>
        public bool IsException
        {
            get { return exception != null; }
        }

        public bool IsParseSuccess
        {
            get { return message != null; }
        }

        public Exception Exception
        {
            get { return exception; }
        }

        public object Message
        {
            get { return message; }
        }
    }
}
