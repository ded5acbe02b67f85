using System;

namespace Calbevan.Tray.Sms.DAL
{
    /// <summary>
    /// Because it is declared in this namespace, EntityBase's ErrorsChanged uses this type, not the
    /// System.ComponentModel class of the same name.
    /// </summary>
    public class DataErrorsChangedEventArgs : EventArgs
    {
        #region Constructor

        /// <overloads>Initializes a new instance of the <see cref="DataErrorsChangedEventArgs" /> class.</overloads>
        /// <summary>Initializes a new instance of the <see cref="DataErrorsChangedEventArgs" /> class with the given property name.</summary>
        public DataErrorsChangedEventArgs(string propertyName)
        {
            PropertyName = propertyName;
        }

        #endregion

        #region Properties

        public string PropertyName {get;set;}

        #endregion
    }	
}
