/*
 * Custom exception with the usual constructor set: none, message, message with inner exception,
 * and serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Exceptions
{
    [Serializable()]
    public class ExceptionArgumentDidntExist : Exception
    {
        public ExceptionArgumentDidntExist() { }
        public ExceptionArgumentDidntExist(string message) : base(message) { }
        public ExceptionArgumentDidntExist(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Protected deserialization constructor that lets the [Serializable] exception be rebuilt
        /// from SerializationInfo, e.g. under binary serialization.
        /// </summary>
        protected ExceptionArgumentDidntExist(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }
}
