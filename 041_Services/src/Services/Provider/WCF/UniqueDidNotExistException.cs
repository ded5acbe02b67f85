/*
 * Internal serializable exception that adds nothing to Exception, so a catch block can pick out
 * this failure only by its type.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.WCF
{
    [Serializable]
    internal class UniqueDidNotExistException : Exception
    {
        public UniqueDidNotExistException()
        {
        }

        public UniqueDidNotExistException(string message) : base(message)
        {
        }

        public UniqueDidNotExistException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor that lets the [Serializable] exception be rebuilt from
        /// SerializationInfo.
        /// </summary>
        protected UniqueDidNotExistException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
