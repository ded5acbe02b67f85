/*
 * Declares a serializable exception for a failure to upsert a record into a database. Its
 * constructors only pass the message and inner exception to the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Common.Exceptions
{
    [Serializable]
    public class ExceptionCantUpsetRecordInDatabase : Exception
    {
        public ExceptionCantUpsetRecordInDatabase()
        {
        }

        public ExceptionCantUpsetRecordInDatabase(string message)
            : base(message)
        {
        }

        public ExceptionCantUpsetRecordInDatabase(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ExceptionCantUpsetRecordInDatabase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
