/*
 * Defines its own exception type so callers can catch this case apart from others; the
 * constructors pass message and inner exception straight to Exception.
 */
using System;

namespace Calbevan.Communication.IPC
{
    public class ExceptionIPCCantConnect : Exception
    {
        public ExceptionIPCCantConnect() : base() { }
        
        
        public ExceptionIPCCantConnect(string message) : base(message) { }

        public ExceptionIPCCantConnect(string message, Exception innerException) : base(message, innerException) { }


        /// <summary>
        /// Rebuilds the exception from serialized data, as the standard serialization pattern
        /// needs.
        /// </summary>
        protected ExceptionIPCCantConnect(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
