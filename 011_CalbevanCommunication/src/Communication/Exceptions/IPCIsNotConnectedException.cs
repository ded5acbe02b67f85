/*
 * Marker exception with no members of its own; each constructor forwards its arguments to
 * Exception, so catching it by type is the only thing that sets it apart.
 */
using System;

namespace Calbevan.Communication.Exceptions
{
    public class IPCIsNotConnectedException : Exception
    {
        public IPCIsNotConnectedException()
        {
        }

        public IPCIsNotConnectedException(string message) : base(message)
        {
        }

        public IPCIsNotConnectedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected IPCIsNotConnectedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
