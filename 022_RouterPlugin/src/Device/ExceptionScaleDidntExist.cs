/*
 * Declares an exception that adds no fields or behaviour, so its message and inner exception come
 * only from the Exception base constructors.
 */
using System;

namespace Calbevan.Feature
{
    [Serializable]
    internal class ExceptionScaleDidntExist : Exception
    {
        public ExceptionScaleDidntExist()
        {
        }

        public ExceptionScaleDidntExist(string message) : base(message)
        {
        }

        public ExceptionScaleDidntExist(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor, matching the Serializable attribute on the class.
        /// </summary>
        protected ExceptionScaleDidntExist(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
