/*
 * Exception type for a failed IPC write; its constructors add nothing and hand the message, inner
 * exception or serialization data to the base Exception.
 */
using System;

namespace Calbevan.Communication.Exceptions
{
    public class IPCCantWriteException : Exception
    {
        public IPCCantWriteException()
        {
        }

        public IPCCantWriteException(string message) : base(message)
        {
        }

        public IPCCantWriteException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected IPCCantWriteException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
