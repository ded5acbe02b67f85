/*
 * Internal serializable exception with nothing beyond the standard constructors, so callers can
 * tell this failure apart by its type alone.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.Provider.Features
{
    [Serializable]
    internal class ExceptionFeatureRunnerFileNotExist : Exception
    {
        public ExceptionFeatureRunnerFileNotExist()
        {
        }

        public ExceptionFeatureRunnerFileNotExist(string message) : base(message)
        {
        }

        public ExceptionFeatureRunnerFileNotExist(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor; it is protected so that derived types can chain to it.
        /// </summary>
        protected ExceptionFeatureRunnerFileNotExist(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
