/*
 * Serializable exception with the standard constructor set; it carries only a message and an
 * optional inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Exceptions
{
    [Serializable()]
    public class RecordDeviceIDDidNotExistOnLocalServiceDatabaseException : Exception
    {
        public RecordDeviceIDDidNotExistOnLocalServiceDatabaseException() { }
        public RecordDeviceIDDidNotExistOnLocalServiceDatabaseException(string message) : base(message) { }
        public RecordDeviceIDDidNotExistOnLocalServiceDatabaseException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Deserialization hook for the [Serializable] attribute; because the class declares no
        /// fields of its own, the base constructor restores all of its state.
        /// </summary>
        protected RecordDeviceIDDidNotExistOnLocalServiceDatabaseException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }
}
