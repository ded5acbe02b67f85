/*
 * Marker exception with no members of its own; its four constructors forward the message, inner
 * exception or serialization info, so callers tell it apart only by type.
 */
using System;

namespace Calbevan.Communication.Exceptions
{
    public class IPCIsConnectedException : Exception
    {
        public IPCIsConnectedException()
        {
        }

        public IPCIsConnectedException(string message) : base(message)
        {
        }

        public IPCIsConnectedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected IPCIsConnectedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
