/*
 * Serializable exception with the standard constructors; it is declared without an access
 * modifier, so it is internal.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Exceptions
{
    /// <summary>
    /// Being internal, it can only be thrown or caught by name inside this assembly; outside code
    /// sees it only as Exception.
    /// </summary>
    [Serializable()]
    class DeviceIDDidNotExistException : Exception
    {
        public DeviceIDDidNotExistException() { }
        public DeviceIDDidNotExistException(string message) : base(message) { }
        public DeviceIDDidNotExistException(string message, Exception innerException) : base(message, innerException) { }
        protected DeviceIDDidNotExistException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }
}
