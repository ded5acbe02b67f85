/*
 * Defines the exception raised for a rejected data-binding trace message, carrying the message
 * text plus a BindingExceptionInformation snapshot of the trace details gathered with it.
 */
using System;
using Serialization = System.Runtime.Serialization;

namespace Calbevan.UnhandledExceptionHandler.Classes
{
    [Serializable]
    public sealed class BindingException : Exception
    {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private BindingExceptionInformation information;

        /// <summary>
        /// Internal, so only code in this assembly can raise it; the listener passes the collected
        /// message together with its parsed trace fields.
        /// </summary>
        internal BindingException(string message, BindingExceptionInformation information) : base(message)
        {
            Information = information;
        }

        /// <summary>
        /// Only the base Exception data is written to info; Information is not added here, and the
        /// permission demand requires callers to hold serialization formatter rights.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.Security.Permissions.SecurityPermission(global::System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(Serialization::SerializationInfo info, Serialization::StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        public BindingExceptionInformation Information
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => information;
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
                information = value;
            }
        }
    }
}
