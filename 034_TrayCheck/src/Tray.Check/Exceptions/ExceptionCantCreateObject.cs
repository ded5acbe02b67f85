/*
 * An exception type that marks a failure to register or install a component. Its four constructors
 * only pass their arguments on to the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Exceptions
{
    [Serializable]
    class ExceptionCantCreateObject : Exception
    {
        public ExceptionCantCreateObject()
        {
        }
        public ExceptionCantCreateObject(string message)
            : base(message)
        {
        }
        public ExceptionCantCreateObject(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        /// <summary>
        /// This constructor rebuilds the exception from serialized data, which the Serializable
        /// attribute needs.
        /// </summary>
        protected ExceptionCantCreateObject(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

    }
}
