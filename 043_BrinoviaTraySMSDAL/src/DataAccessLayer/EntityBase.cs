/*
 * Base class for bindable entities that keeps property values in a case-insensitive dictionary
 * instead of backing fields, raises PropertyChanged on every SetValue, and validates properties
 * with data-annotation attributes when a binding asks through the IDataErrorInfo indexer. Derived
 * properties pass either a name or a lambda such as () => Name, and a lambda is reduced to the
 * member name first. Validation reads the live property through its TypeDescriptor, records a
 * per-property error flag, and then raises PropertyChanged for HasErrors and the ErrorsChanged
 * event, so HasErrors reflects the most recent indexer call for each property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Calbevan.Tray.Sms.DAL
{
    public abstract class EntityBase : INotifyPropertyChanged, IDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// Holds one flag per property, set by OnValidate to true when the last validation of that
        /// property failed. The keys ignore case, so "name" and "Name" share one entry.
        /// </summary>
        protected readonly Dictionary<string, bool> Errors = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Holds stored property values keyed by name, ignoring case. A key that was never set
        /// reads back as default(T).
        /// </summary>
        protected readonly Dictionary<string, Object> Values = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region ValueHolders

        /// <summary>
        /// Turns a lambda such as () =&gt; Count into "Count" and reads through the string
        /// overload, so the same name check applies.
        /// </summary>
        protected T GetValue<T>(Expression<Func<T>> propertySelector)
        {
            // get the property name
            var propertyName = GetPropertyName(propertySelector);

            // get the actual property value
            return GetValue<T>(propertyName);
        }

        protected T GetValue<T>(string propertyName)
        {
            // The name is checked against the runtime type's properties with ignoreCase false, so
            // a wrong casing throws here even though the Values lookup would ignore it.
            var propertyDescriptor = TypeDescriptor.GetProperties(GetType()).Find(propertyName, false);

            if (propertyDescriptor == null)
            {
                throw new ArgumentException("Invalid property name", propertyName);
            }

            // get the actual property value
            object value;
            // A property that was never set returns default(T), which is null for references and 0
            // for int. The cast throws InvalidCastException if the stored object is not a T.
            if (!Values.TryGetValue(propertyName, out value))
            {
                return default(T);
            }

            // return the value
            return (T)value;
        }

        #endregion

        #region Validator

        /// <summary>Uses the <see cref="Validator" /> to check for invalid entries. Used by <see cref="IDataErrorInfo" />.</summary>
        protected virtual string OnValidate(string propertyName)
        {
            // A null or empty name throws ArgumentException instead of returning an empty error
            // string.
            if (String.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("Invalid property name", propertyName);
            }

            string error = String.Empty;

            // get the property value
            var value = GetValue(propertyName);

            // Validates what the property getter returns (through the private GetValue helper),
            // not the raw Values entry, against that property's validation attributes. Only the
            // first failure's message is returned, so if two attributes both fail, the binding
            // sees just one message.
            var results = new List<ValidationResult>(1);
            var result = Validator.TryValidateProperty(
                value,
                new ValidationContext(this, null, null){MemberName = propertyName},
                results);

            if (!result)
            {
                var validationResult = results.First();
                error = validationResult.ErrorMessage;
            }

            // store the new error state
            Errors[propertyName] = !result;
            // The flag is stored before notifying, so a handler that reads HasErrors already sees
            // this result. Both notifications fire on every validation, even when the state did
            // not change.
            RaisePropertyChanged("HasErrors");
            OnErrorsChanged(new DataErrorsChangedEventArgs(propertyName));
            return error;
        }

        #endregion

        #region Property Changer

        /// <overloads>Sets the <paramref name="value" /> of a <paramref name="property" /> and raises a change notification.</overloads>
        /// <summary>Sets the <paramref name="value" /> of a <paramref name="property" /> and raises a change notification.</summary>
        protected void SetValue<T>(Expression<Func<T>> propertySelector, T value)
        {
            // get the property name
            var propertyName = GetPropertyName(propertySelector);
            SetValue(propertyName, value);
        }

        /// <summary>Sets the <paramref name="value" /> of a <paramref name="property" /> and raises a change notification.</summary>
        protected void SetValue<T>(string propertyName, T value)
        {
            // Unlike GetValue, the name is not checked against the type's properties, so any
            // non-empty name is stored and announced.
            if (String.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("Invalid property name", propertyName);
            }

            // store the updated value
            Values[propertyName] = value;

            // raise a change notification
            RaisePropertyChanged(propertyName);
        }

        #endregion

        #region Change Notifications

        public virtual event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public virtual bool HasErrors
        {
            // True when at least one property's last validation failed, and false when there are
            // no entries. A property that was never validated does not count.
            get { return Errors.Values.Any(x => x); }
        }

        /// <summary>Raises the <see cref="E:ErrorsChanged">ErrorsChanged</see> event.</summary>
        /// <param name="e">A <see cref="DataErrorsChangedEventArgs" /> object that contains event data.</param>
        protected virtual void OnErrorsChanged(DataErrorsChangedEventArgs e)
        {
            var handler = ErrorsChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region INotifyPropertyChanged

        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises the <see cref="E:PropertyChanged">PropertyChanged</see> event.</summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;

            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>Raises the <see cref="PropertyChanged" /> event.</summary>
        protected virtual void RaisePropertyChanged<T>(Expression<Func<T>> propertySelector)
        {
            // The selector is parsed only when a handler is subscribed, so an unsupported lambda
            // throws only if someone is listening.
            var handler = PropertyChanged;

            if (handler != null)
            {
                var propertyName = GetPropertyName(propertySelector);
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region IDataErrorInfo

        string IDataErrorInfo.Error
        {
            // There is no whole-object error text; any binding that reads Error gets
            // NotSupportedException.
            get { throw new NotSupportedException("IDataErrorInfo.Error is not supported, use IDataErrorInfo.this[propertyName] instead."); }
        }

        string IDataErrorInfo.this[string propertyName]
        {
            // Every read of the indexer re-runs validation and raises both the HasErrors and
            // ErrorsChanged notifications.
            get { return OnValidate(propertyName); }
        }

        #endregion

        #region Helpers

        private string GetPropertyName(LambdaExpression expression)
        {
            // Only a plain member access works: () => Name gives "Name", () => Name.Length gives
            // "Length", and a method call such as () => GetName() throws
            // InvalidOperationException.
            var memberExpression = expression.Body as MemberExpression;

            if (memberExpression == null)
            {
                throw new InvalidOperationException();
            }

            return memberExpression.Member.Name;
        }

        private object GetValue(string propertyName)
        {
            var propertyDescriptor = TypeDescriptor.GetProperties(GetType()).Find(propertyName, false);

            if (propertyDescriptor == null)
            {
                throw new ArgumentException("Invalid property name", propertyName);
            }

            // Calls the real property getter, so a computed or overridden property is validated
            // with the value it returns.
            return propertyDescriptor.GetValue(this);
        }

        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method are removed from builds that do
        /// not define DEBUG. It throws only when a derived class makes ThrowOnInvalidPropertyName
        /// return true.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        public virtual void VerifyPropertyName(string propertyName)
        {
            // verify whether the property exists in this class
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                var msg = "Invalid property name: " + propertyName;

                if (ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }
        #endregion
    }
}
