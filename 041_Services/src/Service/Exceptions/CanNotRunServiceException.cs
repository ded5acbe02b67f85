/*
 * Exception that Program.Main throws when ServiceBase.Run fails, wrapping the original error. It
 * has the four usual exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service
{
    [Serializable]
    class CanNotRunServiceException : Exception
    {
        public CanNotRunServiceException()
        {
        }

        public CanNotRunServiceException(string message) : base(message)
        {
        }

        public CanNotRunServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets the exception be rebuilt from serialized data.
        /// </summary>
        protected CanNotRunServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
