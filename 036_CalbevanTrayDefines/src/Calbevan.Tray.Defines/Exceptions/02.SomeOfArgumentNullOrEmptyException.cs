/*
 * Custom exception offering empty, message and inner-exception constructors, plus one used when it
 * is deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Exceptions
{
    [Serializable()]
    public class SomeOfArgumentNullOrEmptyException : Exception
    {
        public SomeOfArgumentNullOrEmptyException() { }
        public SomeOfArgumentNullOrEmptyException(string message) : base(message) { }
        public SomeOfArgumentNullOrEmptyException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Rebuilds the exception's message and inner exception from SerializationInfo through the
        /// base Exception constructor.
        /// </summary>
        protected SomeOfArgumentNullOrEmptyException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }
}
