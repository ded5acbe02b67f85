/*
 * Exception type adding no fields or logic to Exception, so it can be caught by type; the
 * protected constructor is the hook a formatter uses to deserialize it.
 */
namespace Calbevan.Feature.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ExceptionIPAddressFormatDidntCorrect : Exception
    {
        public ExceptionIPAddressFormatDidntCorrect()
        {
        }

        public ExceptionIPAddressFormatDidntCorrect(string message) : base(message)
        {
        }

        public ExceptionIPAddressFormatDidntCorrect(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExceptionIPAddressFormatDidntCorrect(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
