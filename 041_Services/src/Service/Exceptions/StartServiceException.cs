/*
 * Exception that ServiceMain.OnStart throws when a start step fails, wrapping the cause so the
 * service start is reported as failed.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service
{
    [Serializable]
    class StartServiceException : Exception
    {
        public StartServiceException()
        {
        }

        public StartServiceException(string message) : base(message)
        {
        }

        public StartServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Used when the exception is deserialized.
        /// </summary>
        protected StartServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
