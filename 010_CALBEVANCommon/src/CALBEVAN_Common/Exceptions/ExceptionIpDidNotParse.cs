/*
 * Declares a serializable exception for text that could not be parsed as an IP address. It has the
 * standard constructors and no members of its own.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Common.Exceptions
{
    [Serializable]
    public class ExceptionIpDidNotParse : Exception
    {
        public ExceptionIpDidNotParse()
        {
        }

        public ExceptionIpDidNotParse(string message)
            : base(message)
        {
        }

        public ExceptionIpDidNotParse(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ExceptionIpDidNotParse(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
