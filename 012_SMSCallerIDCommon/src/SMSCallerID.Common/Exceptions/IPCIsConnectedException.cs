/*
 * Exception type with no state beyond System.Exception; its constructors take nothing, a message,
 * or a message plus the inner exception that caused it.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Communication.Exceptions
{
    public class IPCIsConnectedException : Exception
    {
        public IPCIsConnectedException()
        {
        }

        public IPCIsConnectedException(string message)
            : base(message)
        {
        }

        public IPCIsConnectedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that lets the base restore the stored message and inner
        /// exception.
        /// </summary>
        protected IPCIsConnectedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
