/*
 * Defines exceptions for an adapter that is not installed, with one subtype each for Danjeh, Pos
 * and Tline. A handler can catch the base type to cover all of them, or catch a single subtype.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;
using Calbevan.Loger;
using Calbevan.Feature.CallerID.Define.Interfaces;

namespace Calbevan.Feature.CallerID.Define.Exceptions
{
    public class ExceptionAdapterNotInstall : Exception
    {
        public ExceptionAdapterNotInstall() { }
        public ExceptionAdapterNotInstall(string message) : base(message) { }
        public ExceptionAdapterNotInstall(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// The protected serialization constructor lets runtime serialization rebuild the
        /// exception. The Danjeh and Tline subtypes repeat it.
        /// </summary>
        protected ExceptionAdapterNotInstall(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
    public class ExceptionAdapterNotInstallDanjeh : ExceptionAdapterNotInstall
    {
        public ExceptionAdapterNotInstallDanjeh() { }
        public ExceptionAdapterNotInstallDanjeh(string message) : base(message) { }
        public ExceptionAdapterNotInstallDanjeh(string message, Exception innerException) : base(message, innerException) { }
        protected ExceptionAdapterNotInstallDanjeh(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
    public class ExceptionAdapterNotInstallPos : ExceptionAdapterNotInstall
    {
        /// <summary>
        /// This subtype has only a message constructor, so it cannot be created without a message
        /// or with an inner exception.
        /// </summary>
        public ExceptionAdapterNotInstallPos(string message) : base(message) { }
    }
    public class ExceptionAdapterNotInstallTline : ExceptionAdapterNotInstall
    {
        public ExceptionAdapterNotInstallTline() { }
        public ExceptionAdapterNotInstallTline(string message) : base(message) { }
        public ExceptionAdapterNotInstallTline(string message, Exception innerException) : base(message, innerException) { }
        protected ExceptionAdapterNotInstallTline(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
