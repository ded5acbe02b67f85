/*
 * Validation base for view models: the constructor builds a ValidationHelper and wraps it in a
 * DataErrorInfoAdapter, which answers the IDataErrorInfo indexer and Error. It then lets
 * subclasses register rules through ConfigureValidationRules, and the public helpers serve as
 * checks inside those rules.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using GalaSoft.MvvmLight;
using MvvmValidation;

namespace Sms.Design.ViewModels
{
    public class ValidatableViewModelBase : ViewModelBase, IDataErrorInfo
    {
        protected ValidationHelper Validator { get; private set; }
        private DataErrorInfoAdapter ErrorInfoAdapter { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ValidatableViewModelBase()
        {
            Validator = new ValidationHelper();

            ErrorInfoAdapter = new DataErrorInfoAdapter(Validator);

            // This virtual call runs from the base constructor, so an override runs before the
            // derived constructor body and must not rely on state set there; Validator already
            // exists.
            ConfigureValidationRules();
        }

        public string this[string columnName] => ErrorInfoAdapter[columnName];

        public string Error => ErrorInfoAdapter.Error;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ConfigureValidationRules() 
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsValidDecimal(decimal value)
        {
            return value <= decimal.MaxValue && value >= decimal.MinValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsValidPercent(decimal value)
        {
            // Both bounds are inclusive: 0 and 100 pass, 100.5 fails.
            return value <= 100 && value >= 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsValidMobileNumber(string mobile)
        {
            // Allows up to two leading zeros, then 9 and nine digits, so 09123456789 and
            // 9123456789 match; a null argument throws.
            return Regex.IsMatch(mobile, @"^0{0,2}9\d{9}$");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsValidNumber(string num)
        {
            return Regex.IsMatch(num, @"^[-+]?\d+$");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsValidEmail(string email)
        {
            return Regex.IsMatch(email, @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsValidEnglishType(string type)
        {
            // Strips ASCII letters and digits, and only an empty remainder passes: "abc1" and ""
            // pass, while "ab-c" leaves "-" and fails.
            return String.IsNullOrEmpty(Regex.Replace(type, "[a-zA-Z0-9]","",RegexOptions.None));
        }
    }
}
