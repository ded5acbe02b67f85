/*
 * Subclass of ExceptionAdapterNotInstall that adds no state or behaviour, so a catch on the base
 * type also handles it.
 */
using System;
using System.Runtime.Serialization;

namespace SrvIdCaller.Exceptions
{
    class ExceptionAdapterNotInstallDanjeh : ExceptionAdapterNotInstall
    {
        public ExceptionAdapterNotInstallDanjeh() : base() { }
        public ExceptionAdapterNotInstallDanjeh(string message) : base(message) { }
        public ExceptionAdapterNotInstallDanjeh(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Protected serialization constructor that passes stored data up the base chain.
        /// </summary>
        protected ExceptionAdapterNotInstallDanjeh(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
