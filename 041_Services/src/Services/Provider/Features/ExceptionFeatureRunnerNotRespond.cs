/*
 * Serializable internal exception that only forwards its constructor arguments to Exception;
 * callers tell it apart by type, not by any extra field.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.Provider.Features
{
    [Serializable]
    internal class ExceptionFeatureRunnerNotRespond : Exception
    {
        public ExceptionFeatureRunnerNotRespond()
        {
        }

        public ExceptionFeatureRunnerNotRespond(string message) : base(message)
        {
        }

        public ExceptionFeatureRunnerNotRespond(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets the runtime rebuild the exception from serialized data.
        /// </summary>
        protected ExceptionFeatureRunnerNotRespond(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
