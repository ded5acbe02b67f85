/*
 * Exception type with only the four standard constructors, so callers can catch this case by type;
 * the protected constructor lets a formatter rebuild it from serialized data.
 */
namespace Calbevan.Feature.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ExceptionArgumentDidntRight : Exception
    {
        public ExceptionArgumentDidntRight()
        {
        }

        public ExceptionArgumentDidntRight(string message) : base(message)
        {
        }

        public ExceptionArgumentDidntRight(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExceptionArgumentDidntRight(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
