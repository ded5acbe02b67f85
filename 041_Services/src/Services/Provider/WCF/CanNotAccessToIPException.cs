/*
 * Internal serializable exception with nothing beyond the standard constructors, so a catch block
 * can pick it out by type.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.WCF
{
    [Serializable]
    internal class CanNotAccessToIPException : Exception
    {
        public CanNotAccessToIPException()
        {
        }

        public CanNotAccessToIPException(string message) : base(message)
        {
        }

        public CanNotAccessToIPException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor for the [Serializable] type.
        /// </summary>
        protected CanNotAccessToIPException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
