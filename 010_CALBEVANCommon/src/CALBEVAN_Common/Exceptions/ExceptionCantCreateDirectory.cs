/*
 * Declares a serializable exception with the usual message and inner-exception constructors.
 * LiteDbList throws it, wrapping the original error, when it cannot create the folder for its
 * database file.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Common.Exceptions
{
    [Serializable]
    public class ExceptionCantCreateDirectory : Exception
    {
        public ExceptionCantCreateDirectory()
        {
        }

        public ExceptionCantCreateDirectory(string message)
            : base(message)
        {
        }

        public ExceptionCantCreateDirectory(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ExceptionCantCreateDirectory(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
