/*
 * A separate exception type for catching this case on its own; each public constructor hands its
 * arguments unchanged to the Exception base.
 */
using System;

namespace Calbevan.Communication.IPC
{
    public class ExceptionIPCIsConnected : Exception
    {
        public ExceptionIPCIsConnected() : base() { }
        
        
        public ExceptionIPCIsConnected(string message) : base(message) { }

        public ExceptionIPCIsConnected(string message, Exception innerException) : base(message, innerException) { }


        /// <summary>
        /// Used by serialization to rebuild the exception.
        /// </summary>
        protected ExceptionIPCIsConnected(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
