/*
 * Exception type that adds nothing to Exception except its own type, which lets a catch block
 * single out this failure; the protected constructor restores an instance from SerializationInfo
 * during deserialization.
 */
namespace Calbevan.Feature.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ExceptionCantCreateInstanceFromAssemblyDll : Exception
    {
        public ExceptionCantCreateInstanceFromAssemblyDll()
        {
        }

        public ExceptionCantCreateInstanceFromAssemblyDll(string message) : base(message)
        {
        }

        public ExceptionCantCreateInstanceFromAssemblyDll(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExceptionCantCreateInstanceFromAssemblyDll(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
