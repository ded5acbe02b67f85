/*
 * Internal serializable exception that adds nothing to Exception beyond the usual constructors, so
 * it is recognised only by its type when caught.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.WCF
{
    [Serializable]
    internal class CanNotCommunicateBetweenServiceOrDeviceException : Exception
    {
        public CanNotCommunicateBetweenServiceOrDeviceException()
        {
        }

        public CanNotCommunicateBetweenServiceOrDeviceException(string message) : base(message)
        {
        }

        public CanNotCommunicateBetweenServiceOrDeviceException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Restores the exception from serialized data, as a [Serializable] exception type needs.
        /// </summary>
        protected CanNotCommunicateBetweenServiceOrDeviceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
