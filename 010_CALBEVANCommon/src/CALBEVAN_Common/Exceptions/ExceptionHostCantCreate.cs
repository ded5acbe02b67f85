/*
 * Declares two exception types for service-host failures: ExceptionHostCantCreate for a host that
 * cannot be created, and ExceptionHostCantOpen for a service that cannot be opened. Both forward a
 * message and an optional inner exception to the base Exception. Only the second is marked
 * Serializable, though both define a serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Common.Exceptions
{
    /// <summary>
    /// occurs when we cant create service host
    /// </summary>
    public class ExceptionHostCantCreate : Exception
    {
        public ExceptionHostCantCreate()
        {
        }

        public ExceptionHostCantCreate(string message)
            : base(message)
        {
        }

        public ExceptionHostCantCreate(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ExceptionHostCantCreate(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
    /// <summary>
    /// occurs when we cant open service
    /// </summary>
    [Serializable]
    public class ExceptionHostCantOpen : Exception
    {
        public ExceptionHostCantOpen()
        {
        }

        public ExceptionHostCantOpen(string message)
            : base(message)
        {
        }

        public ExceptionHostCantOpen(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ExceptionHostCantOpen(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
