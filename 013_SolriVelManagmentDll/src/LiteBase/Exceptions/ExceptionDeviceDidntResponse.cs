/*
 * Exception type with the standard constructors; ExceptionSerialDeviceDidntResponse derives from
 * it, so catching this type also catches that one.
 */
namespace Calbevan.Feature.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ExceptionDeviceDidntResponse : Exception
    {
        public ExceptionDeviceDidntResponse()
        {
        }

        public ExceptionDeviceDidntResponse(string message) : base(message)
        {
        }

        public ExceptionDeviceDidntResponse(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExceptionDeviceDidntResponse(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
