/*
 * Declares an internal serializable exception that adds no data or behaviour to Exception, so only
 * its type tells a catch block which failure was thrown.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.Provider.Features
{
    [Serializable]
    internal class ExceptionFeatureRunnerFeatureNameIsNull : Exception
    {
        public ExceptionFeatureRunnerFeatureNameIsNull()
        {
        }

        public ExceptionFeatureRunnerFeatureNameIsNull(string message) : base(message)
        {
        }

        public ExceptionFeatureRunnerFeatureNameIsNull(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from SerializationInfo, which a [Serializable] exception type
        /// needs in order to be deserialized.
        /// </summary>
        protected ExceptionFeatureRunnerFeatureNameIsNull(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
