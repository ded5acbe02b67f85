// Stand-in for MvvmValidation (not served), written from what Sms.Design's (047) ValidatableViewModelBase calls: a helper
// that holds the rules of a view model (none are added in 047) and the IDataErrorInfo adapter that reports their errors.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmValidation
{
    public class ValidationHelper
    {
        private readonly List<KeyValuePair<string, Func<string>>> rules = new List<KeyValuePair<string, Func<string>>>();

        /// <summary>The errors of the rules of a property (all rules for an empty name), each null when it holds.</summary>
        public IEnumerable<string> Validate(string target)
        {
            return rules.Where(r => string.IsNullOrEmpty(target) || r.Key == target).Select(r => r.Value()).Where(e => e != null);
        }
    }

    public class DataErrorInfoAdapter
    {
        private readonly ValidationHelper validator;

        public DataErrorInfoAdapter(ValidationHelper validator)
        {
            this.validator = validator;
        }

        public string this[string columnName]
        {
            get { return string.Join(Environment.NewLine, validator.Validate(columnName)); }
        }

        public string Error
        {
            get { return this[string.Empty]; }
        }
    }
}
