/*
 * Internal exception type that carries only a message and an optional inner exception. It adds no
 * fields, so its serialization constructor simply hands state to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service
{
    [Serializable]
    class ProxyChannelDisposedOrClosed : Exception
    {
        public ProxyChannelDisposedOrClosed()
        {
        }

        public ProxyChannelDisposedOrClosed(string message) : base(message)
        {
        }

        public ProxyChannelDisposedOrClosed(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ProxyChannelDisposedOrClosed(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
