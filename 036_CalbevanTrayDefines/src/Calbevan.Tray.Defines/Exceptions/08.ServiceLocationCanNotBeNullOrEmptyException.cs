/*
 * Serializable exception with the standard constructors, holding no data beyond a message and an
 * optional inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Exceptions
{
    [Serializable()]
    public class ServiceLocationCanNotBeNullOrEmptyException : Exception
    {
        public ServiceLocationCanNotBeNullOrEmptyException() { }
        public ServiceLocationCanNotBeNullOrEmptyException(string message) : base(message) { }
        public ServiceLocationCanNotBeNullOrEmptyException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Called only when the exception is deserialized; it hands info and context to the base
        /// Exception.
        /// </summary>
        protected ServiceLocationCanNotBeNullOrEmptyException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }
}
