/*
 * Serializable exception type with the four standard Exception constructors, each forwarding
 * straight to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Exceptions
{
    [Serializable()]
    public class CanNotParseObjectFromSqlException : Exception
    {
        public CanNotParseObjectFromSqlException() { }
        public CanNotParseObjectFromSqlException(string message) : base(message) { }
        public CanNotParseObjectFromSqlException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Needed so the [Serializable] type can be restored from a serialized stream; it only
        /// delegates to Exception.
        /// </summary>
        protected CanNotParseObjectFromSqlException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }
}
