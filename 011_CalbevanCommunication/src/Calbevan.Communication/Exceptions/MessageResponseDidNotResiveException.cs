/*
 * Raised by IPCPipeLineClient.WriteMessageSync when no reply carrying the request's ID arrives
 * within its 10-second wait. It has no access modifier, so the type is internal to this assembly.
 */
using System;
using System.Runtime.Serialization;
namespace Calbevan.Communication.Exceptions
{

    [Serializable]
    class MessageResponseDidNotResiveException : Exception
    {
        public MessageResponseDidNotResiveException() { }
        public MessageResponseDidNotResiveException(string message) : base(message) { }
        public MessageResponseDidNotResiveException(string message, Exception innerException) : base(message, innerException) { }
        protected MessageResponseDidNotResiveException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }
    }
}
