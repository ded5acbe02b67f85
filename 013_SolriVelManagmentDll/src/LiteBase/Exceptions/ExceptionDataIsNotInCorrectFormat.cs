/*
 * Exception type, declared in the Base namespace rather than Exceptions, with the standard
 * message, inner exception and serialization constructors, so it can be caught by type.
 */
namespace Calbevan.Feature.Base
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ExceptionDataIsNotInCorrectFormat : Exception
    {
        public ExceptionDataIsNotInCorrectFormat()
        {
        }

        public ExceptionDataIsNotInCorrectFormat(string message) : base(message)
        {
        }

        public ExceptionDataIsNotInCorrectFormat(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExceptionDataIsNotInCorrectFormat(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
