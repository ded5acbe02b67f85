/*
 * Exception type with the usual message, inner exception and serialization constructors, so this
 * failure can be caught by type without extra state or custom message logic.
 */
namespace Calbevan.Feature.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ExceptionFeatureMethodDidntExist : Exception
    {
        public ExceptionFeatureMethodDidntExist()
        {
        }

        public ExceptionFeatureMethodDidntExist(string message) : base(message)
        {
        }

        public ExceptionFeatureMethodDidntExist(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExceptionFeatureMethodDidntExist(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
