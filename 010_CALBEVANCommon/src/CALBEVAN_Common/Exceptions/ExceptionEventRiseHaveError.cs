/*
 * Declares a serializable exception for an error raised while an event is being invoked. It has
 * the standard constructors and no members of its own.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Common.Exceptions
{
    /// <summary>
    /// occurs when event has error when it is called
    /// </summary>
    [Serializable]
    public class ExceptionEventRiseHaveError : Exception
    {
        public ExceptionEventRiseHaveError()
        {
        }

        public ExceptionEventRiseHaveError(string message)
            : base(message)
        {
        }

        public ExceptionEventRiseHaveError(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// This constructor rebuilds the exception from serialized data.
        /// </summary>
        protected ExceptionEventRiseHaveError(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
