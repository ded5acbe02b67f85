/*
 * Exception type for a failed IPC connection that adds no data; its four constructors pass the
 * message, inner exception or serialization data straight to Exception.
 */
using System;

namespace Calbevan.Communication.Exceptions
{
    public class IPCCantConnectException : Exception
    {
        public IPCCantConnectException()
        {
        }

        public IPCCantConnectException(string message) : base(message)
        {
        }

        public IPCCantConnectException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected IPCCantConnectException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Returns the base Exception text unchanged.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
