/*
 * Serializable exception with the customary four constructors; none adds fields, so all state
 * lives in the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Exceptions
{
    [Serializable()]
    public class CanNotGetDeviceIDFromServiceException : Exception
    {
        public CanNotGetDeviceIDFromServiceException() { }
        public CanNotGetDeviceIDFromServiceException(string message) : base(message) { }
        public CanNotGetDeviceIDFromServiceException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Deserialization constructor; with no extra fields, passing info and context to the base
        /// restores everything.
        /// </summary>
        protected CanNotGetDeviceIDFromServiceException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }
}
