/*
 * Exception type carrying only a message and an optional inner exception, so it can be caught by
 * type; the protected constructor supports rebuilding it from serialized data.
 */
namespace Calbevan.Feature.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ExceptionDeviceOutOfMemory : Exception
    {
        public ExceptionDeviceOutOfMemory()
        {
        }

        public ExceptionDeviceOutOfMemory(string message) : base(message)
        {
        }

        public ExceptionDeviceOutOfMemory(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExceptionDeviceOutOfMemory(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
