/*
 * Defines an exception with no state of its own; each constructor passes its arguments straight to
 * the Exception base.
 */
using System;

namespace Calbevan.Feature
{
    [Serializable]
    internal class ExceptionHostCantOpen : Exception
    {
        public ExceptionHostCantOpen()
        {
        }

        public ExceptionHostCantOpen(string message) : base(message)
        {
        }

        public ExceptionHostCantOpen(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Used when a serialized instance is rebuilt; the base class restores the message and
        /// inner exception.
        /// </summary>
        protected ExceptionHostCantOpen(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
