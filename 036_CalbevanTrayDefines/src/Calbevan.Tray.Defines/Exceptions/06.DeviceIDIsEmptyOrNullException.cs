/*
 * Serializable exception offering the standard constructors, all of them passing their arguments
 * to Exception unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Exceptions
{
    [Serializable()]
    public class DeviceIDIsEmptyOrNullException : Exception
    {
        public DeviceIDIsEmptyOrNullException() { }
        public DeviceIDIsEmptyOrNullException(string message) : base(message) { }
        public DeviceIDIsEmptyOrNullException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Protected constructor called by the serializer to rebuild the exception from
        /// SerializationInfo and StreamingContext.
        /// </summary>
        protected DeviceIDIsEmptyOrNullException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }
}
