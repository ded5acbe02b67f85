/*
 * Event payload that carries one property name string, set by the constructor and still writable
 * afterwards through PropertyName.
 */
using System;
using System.Diagnostics;

namespace Sms.DAL
{
    public class DataErrorsChangedEventArgs : EventArgs 
    {
        /// <summary>
        /// Hidden from debugger windows so the value shows once, through PropertyName.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string propertyName;

        public DataErrorsChangedEventArgs(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get => propertyName; set => propertyName = value; }
    }
}
