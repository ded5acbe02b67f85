/*
 * Exception type with the standard message, inner exception and serialization constructors, so it
 * can be thrown and caught by type, including across serialization.
 */
namespace Calbevan.Feature.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ExceptionProtocolDidNotSupport : Exception
    {
        public ExceptionProtocolDidNotSupport()
        {
        }

        public ExceptionProtocolDidNotSupport(string message) : base(message)
        {
        }

        public ExceptionProtocolDidNotSupport(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExceptionProtocolDidNotSupport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
