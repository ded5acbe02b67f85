/*
 * Internal exception with the standard message and inner-exception constructors; the Serializable
 * attribute plus the protected SerializationInfo constructor let an instance be serialized and
 * rebuilt with both values.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.WCF
{
    [Serializable]
    class ServiceOrDeviceDidNotReadyException : Exception
    {
        public ServiceOrDeviceDidNotReadyException()
        {
        }

        public ServiceOrDeviceDidNotReadyException(string message) : base(message)
        {
        }

        public ServiceOrDeviceDidNotReadyException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ServiceOrDeviceDidNotReadyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
