/*
 * Declares a serializable exception, visible only inside its assembly, that can take a message or
 * wrap another exception directly. It adds no behaviour beyond its constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Common.Exceptions
{
    [Serializable]
    class ExceptionCantUpdateMacIp : Exception
    {
        private Exception ex;
        public ExceptionCantUpdateMacIp()
        {
        }
        /// <summary>
        /// Wraps an existing exception: its message becomes this exception's message and it also
        /// becomes the inner exception. A null argument leaves both unset.
        /// </summary>
        public ExceptionCantUpdateMacIp(Exception ex)
            : base(ex == null ? null : ex.Message, ex)
        {
            this.ex = ex;
        }

        public ExceptionCantUpdateMacIp(string message)
            : base(message)
        {
        }

        public ExceptionCantUpdateMacIp(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ExceptionCantUpdateMacIp(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
