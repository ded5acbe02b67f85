/*
 * Internal serializable exception that only forwards its constructor arguments to Exception, so
 * handlers tell it apart by type alone.
 */
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.WCF
{
    [Serializable]
    internal class BarcodeFormatDidNotCorrectException : Exception
    {
        public BarcodeFormatDidNotCorrectException()
        {
        }

        public BarcodeFormatDidNotCorrectException(string message) : base(message)
        {
        }

        public BarcodeFormatDidNotCorrectException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets the exception be rebuilt from SerializationInfo when it is deserialized.
        /// </summary>
        protected BarcodeFormatDidNotCorrectException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
