/*
 * Plain exception type: every constructor forwards to the matching System.Exception constructor,
 * and no fields or members of its own are added.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Communication.Exceptions
{
    public class IPCCantWriteException : Exception
    {
        public IPCCantWriteException()
        {
        }

        public IPCCantWriteException(string message)
            : base(message)
        {
        }

        public IPCCantWriteException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Restores message and inner exception from SerializationInfo during deserialization.
        /// </summary>
        protected IPCCantWriteException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
