/*
 * Exception type with no members beyond the standard constructors, which lets callers catch this
 * failure separately from others; the protected constructor restores it from SerializationInfo
 * when it is deserialized.
 */
namespace Calbevan.Feature.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ExceptionDeviceResponseIsNotValid : Exception
    {
        public ExceptionDeviceResponseIsNotValid()
        {
        }

        public ExceptionDeviceResponseIsNotValid(string message) : base(message)
        {
        }

        public ExceptionDeviceResponseIsNotValid(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExceptionDeviceResponseIsNotValid(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
