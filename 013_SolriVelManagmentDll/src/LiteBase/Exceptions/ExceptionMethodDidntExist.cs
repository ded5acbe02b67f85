/*
 * Exception type with the standard four constructors; it carries only a message and an optional
 * inner exception, and supports serialization through its protected constructor.
 */
namespace Calbevan.Feature.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ExceptionMethodDidntExist : Exception
    {
        public ExceptionMethodDidntExist()
        {
        }

        public ExceptionMethodDidntExist(string message) : base(message)
        {
        }

        public ExceptionMethodDidntExist(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExceptionMethodDidntExist(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
