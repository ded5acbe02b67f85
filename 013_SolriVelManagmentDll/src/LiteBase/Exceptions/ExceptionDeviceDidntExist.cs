/*
 * Exception type with the standard four constructors and no extra state; the serialization
 * constructor lets it cross serialization boundaries as a [Serializable] exception.
 */
namespace Calbevan.Feature.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ExceptionDeviceDidntExist : Exception
    {
        public ExceptionDeviceDidntExist()
        {
        }

        public ExceptionDeviceDidntExist(string message) : base(message)
        {
        }

        public ExceptionDeviceDidntExist(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExceptionDeviceDidntExist(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
