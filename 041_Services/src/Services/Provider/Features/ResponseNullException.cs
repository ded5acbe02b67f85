/*
 * Serializable internal exception that FeatureProviderItem uses to wrap one line of the host's
 * error output and pass it through OnError.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.Provider.Features
{
    [Serializable]
    internal class ResponseNullException : Exception
    {
        public ResponseNullException()
        {
        }

        public ResponseNullException(string message) : base(message)
        {
        }

        public ResponseNullException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ResponseNullException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
