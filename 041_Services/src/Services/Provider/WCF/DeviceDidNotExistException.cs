/*
 * Internal serializable exception that only passes its arguments to Exception, so callers tell
 * this failure apart by type.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.WCF
{
    [Serializable]
    internal class DeviceDidNotExistException : Exception
    {
        public DeviceDidNotExistException()
        {
        }

        public DeviceDidNotExistException(string message) : base(message)
        {
        }

        public DeviceDidNotExistException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor that the [Serializable] exception needs in order to be
        /// rebuilt.
        /// </summary>
        protected DeviceDidNotExistException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
