/*
 * A dedicated Exception subclass whose constructors only forward to the base, so code that throws
 * it chooses the message and inner cause.
 */
using System;

namespace Calbevan.Communication.IPC
{
    public class ExceptionIPCIsNotConnected : Exception
    {
        public ExceptionIPCIsNotConnected() : base() { }
        
        
        public ExceptionIPCIsNotConnected(string message) : base(message) { }

        public ExceptionIPCIsNotConnected(string message, Exception innerException) : base(message, innerException) { }


        /// <summary>
        /// The serialization constructor, needed to restore the exception.
        /// </summary>
        protected ExceptionIPCIsNotConnected(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
