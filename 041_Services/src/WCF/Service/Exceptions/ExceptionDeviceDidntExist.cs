/*
 * Internal exception type with the standard parameterless, message, message-and-inner and
 * serialization constructors, each passing straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service
{
    [Serializable]
    class ExceptionDeviceDidntExist : Exception
    {
        public ExceptionDeviceDidntExist()
        {
        }

        public ExceptionDeviceDidntExist(string message) : base(message)
        {
        }

        public ExceptionDeviceDidntExist(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// The serialization constructor lets instances cross a serialization boundary.
        /// </summary>
        protected ExceptionDeviceDidntExist(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
