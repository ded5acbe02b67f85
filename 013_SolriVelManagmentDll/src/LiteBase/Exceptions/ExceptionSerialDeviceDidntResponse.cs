/*
 * Exception type derived from ExceptionDeviceDidntResponse rather than Exception, so a handler for
 * the base type also catches it; each constructor simply forwards to the matching base
 * constructor.
 */
namespace Calbevan.Feature.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ExceptionSerialDeviceDidntResponse : ExceptionDeviceDidntResponse
    {
        public ExceptionSerialDeviceDidntResponse()
        {
        }

        public ExceptionSerialDeviceDidntResponse(string message) : base(message)
        {
        }

        public ExceptionSerialDeviceDidntResponse(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExceptionSerialDeviceDidntResponse(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
