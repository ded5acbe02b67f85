/*
 * Internal exception type that adds no state of its own, only a message and an optional inner
 * exception; the protected constructor rebuilds both from SerializationInfo when a Serializable
 * instance is deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.WCF
{
    [Serializable]
    class CanNotUpdateDeviceInformationsException : Exception
    {
        public CanNotUpdateDeviceInformationsException()
        {
        }

        public CanNotUpdateDeviceInformationsException(string message) : base(message)
        {
        }

        public CanNotUpdateDeviceInformationsException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected CanNotUpdateDeviceInformationsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
