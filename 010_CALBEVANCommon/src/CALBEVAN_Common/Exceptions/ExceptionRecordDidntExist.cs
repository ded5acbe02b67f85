/*
 * Declares a serializable exception for a lookup whose record does not exist. It has the standard
 * message, inner-exception and serialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Common.Exceptions
{
    [Serializable]
    public class ExceptionRecordDidntExist : Exception
    {
        public ExceptionRecordDidntExist()
        {
        }

        public ExceptionRecordDidntExist(string message)
            : base(message)
        {
        }

        public ExceptionRecordDidntExist(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ExceptionRecordDidntExist(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }

}
