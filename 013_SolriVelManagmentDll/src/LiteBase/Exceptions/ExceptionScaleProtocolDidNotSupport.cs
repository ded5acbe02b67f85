/*
 * Exception type with no extra members, so this failure can be caught by type; the protected
 * constructor restores it from SerializationInfo during deserialization.
 */
namespace Calbevan.Feature.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ExceptionScaleProtocolDidNotSupport : Exception
    {
        public ExceptionScaleProtocolDidNotSupport()
        {
        }

        public ExceptionScaleProtocolDidNotSupport(string message) : base(message)
        {
        }

        public ExceptionScaleProtocolDidNotSupport(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExceptionScaleProtocolDidNotSupport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
