/*
 * Internal exception type holding only the base Exception data: a message and optional inner
 * exception, each passed straight to the base constructor, with the protected overload restoring
 * them during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.WCF
{
    [Serializable]
    class SyncPackageDidNotResiveResponseException : Exception
    {
        public SyncPackageDidNotResiveResponseException()
        {
        }

        public SyncPackageDidNotResiveResponseException(string message) : base(message)
        {
        }

        public SyncPackageDidNotResiveResponseException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected SyncPackageDidNotResiveResponseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
