/*
 * Base exception whose constructors only forward to Exception; catching this type also catches
 * each subclass derived from it.
 */
using System;
using System.Runtime.Serialization;
using TildaCIDHID;

namespace SrvIdCaller.Exceptions
{
    class ExceptionAdapterNotInstall : Exception
    {
        public ExceptionAdapterNotInstall() : base() { }

        public ExceptionAdapterNotInstall(string message) : base(message) { }

        public ExceptionAdapterNotInstall(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Rebuilds the exception from serialized data through the base constructor.
        /// </summary>
        protected ExceptionAdapterNotInstall(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
