// Sms.Common.Exceptions (no first-commit file holds it): the error a web service answered, with its error number.
using System;

namespace Sms.Common.Exceptions
{
    public class ExceptionWebServiceError : Exception
    {
        public long LastErrorID { get; private set; }

        public ExceptionWebServiceError(long errorId, string message) : base(message)
        {
            LastErrorID = errorId;
        }
    }
}
