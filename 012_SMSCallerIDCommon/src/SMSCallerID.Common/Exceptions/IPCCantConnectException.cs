/*
 * Exception type whose four constructors each pass straight to System.Exception, so it carries
 * only a message and an optional inner exception, with no extra data.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Communication.Exceptions
{
    public class IPCCantConnectException : Exception
    {
        public IPCCantConnectException()
        {
        }

        public IPCCantConnectException(string message)
            : base(message)
        {
        }

        public IPCCantConnectException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data when it is deserialized.
        /// </summary>
        protected IPCCantConnectException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
