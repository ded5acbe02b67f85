/*
 * Declares a serializable exception for a SQL Server deadlock. Its constructors forward the
 * message and inner exception unchanged to the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Common.Exceptions
{
    /// <summary>
    /// ocurred when deadlock in Sql Server Happen
    /// </summary>
    [Serializable]
    public class ExceptionSqlDeadlock : Exception
    {
        public ExceptionSqlDeadlock()
        {
        }

        public ExceptionSqlDeadlock(string message)
            : base(message)
        {
        }

        public ExceptionSqlDeadlock(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ExceptionSqlDeadlock(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
