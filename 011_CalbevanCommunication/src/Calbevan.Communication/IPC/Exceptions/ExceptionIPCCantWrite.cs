/*
 * A distinct Exception subclass with the usual message and inner-exception constructors, so a
 * catch block can tell this condition apart from other IPC errors.
 */
using System;

namespace Calbevan.Communication.IPC
{
    public class ExceptionIPCCantWrite : Exception
    {
        public ExceptionIPCCantWrite() : base() { }
        
        
        public ExceptionIPCCantWrite(string message) : base(message) { }

        public ExceptionIPCCantWrite(string message, Exception innerException) : base(message, innerException) { }


        /// <summary>
        /// Lets serialization restore the exception.
        /// </summary>
        protected ExceptionIPCCantWrite(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
