/*
 * Exception type that adds nothing to System.Exception, offering the usual empty, message and
 * message-with-inner-exception constructors and a serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Communication.Exceptions
{
    public class IPCIsNotConnectedException : Exception
    {
        public IPCIsNotConnectedException()
        {
        }

        public IPCIsNotConnectedException(string message)
            : base(message)
        {
        }

        public IPCIsNotConnectedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Called by the serializer to restore the exception; all state lives in the base class.
        /// </summary>
        protected IPCIsNotConnectedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
