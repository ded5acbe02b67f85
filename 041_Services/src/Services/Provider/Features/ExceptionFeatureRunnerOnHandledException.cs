/*
 * Serializable internal exception meant for wrapping another exception; it adds a constructor that
 * takes only the inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.Provider.Features
{
    [Serializable]
    internal class ExceptionFeatureRunnerOnHandledException : Exception
    {
        public ExceptionFeatureRunnerOnHandledException()
        {
        }

        /// <summary>
        /// Passes an empty message, so Message carries nothing and the cause has to be read from
        /// InnerException.
        /// </summary>
        public ExceptionFeatureRunnerOnHandledException(Exception ex) : base("", ex)
        {
        }

        public ExceptionFeatureRunnerOnHandledException(string message) : base(message)
        {
        }

        public ExceptionFeatureRunnerOnHandledException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExceptionFeatureRunnerOnHandledException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
