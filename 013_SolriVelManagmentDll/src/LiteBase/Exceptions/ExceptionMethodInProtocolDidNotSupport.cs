/*
 * Exception type with no state beyond Exception, so a catch clause can single out this case; the
 * protected serialization constructor lets a formatter rebuild the instance.
 */
namespace Calbevan.Feature.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ExceptionMethodInProtocolDidNotSupport : Exception
    {
        public ExceptionMethodInProtocolDidNotSupport()
        {
        }

        public ExceptionMethodInProtocolDidNotSupport(string message) : base(message)
        {
        }

        public ExceptionMethodInProtocolDidNotSupport(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExceptionMethodInProtocolDidNotSupport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
