/*
 * Holds one wizard step's choices: six on/off request kinds (order, remain, last fact, period,
 * pass, price), each paired with the key text that goes with it, exposed as change-notifying
 * properties for binding. The constructor turns on order, remain and period when Settings.Default
 * holds a non-empty stored key for them, and copies that key in. Turning any flag off clears its
 * key to ""; turning order, remain or period back on restores the stored key when one exists.
 * CheckFieldCommand runs CheckField, which sets IsValidMatch to say whether every enabled flag has
 * a non-empty key.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Common;

namespace Sms.Design.ViewModels.RequestMessageWizard
{
    /// <summary>
    /// Last fact, pass and price have no stored setting read anywhere here, so they start false
    /// with null keys and their keys are only ever entered by the user.
    /// </summary>
    public class KeyRequestWizardViewModel : ViewModelBase
    {
        public KeyRequestWizardViewModel()
        {
            // A null setting and an empty string both count as "no stored key"; in that case the
            // flag stays false and the key field stays null.
            if ((Settings.Default.OrderKey != null) && ((string)Settings.Default.OrderKey != ""))
            {
                // Backing fields are written directly, so no PropertyChanged events fire while the
                // object is being built.
                this._order = true;
                this._orderKey = (string)Settings.Default.OrderKey;
            }
            if ((Settings.Default.RemainKey != null) && ((string)Settings.Default.RemainKey != ""))
            {
                this._remain = true;
                this._remainKey = (string)Settings.Default.RemainKey;
            }
            if ((Settings.Default.PeriodKey != null) && ((string)Settings.Default.PeriodKey != ""))
            {
                this._period = true;
                this._periodKey = (string)Settings.Default.PeriodKey;
            }
        }

        private bool _order;
        public bool Order
        {
            get
            {
                return this._order;
            }
            set
            {
                // The equality guard means a binding writing the same value again neither clears
                // nor restores the key and raises nothing.
                if (this._order == value)
                {
                    return;
                }
                this._order = value;
                // Example: unchecking Order sets OrderKey to "" and raises "OrderKey" before
                // "Order" is raised; checking it again with a stored key "abc" overwrites any
                // typed text with "abc", while an empty stored key leaves OrderKey at "", which
                // CheckField then rejects.
                if (!this._order)
                {
                    this.OrderKey = "";
                }
                else if ((Settings.Default.OrderKey != null) && ((string)Settings.Default.OrderKey != ""))
                {
                    this.OrderKey = (string)Settings.Default.OrderKey;
                }
                this.RaisePropertyChanged("Order");
            }
        }

        private bool _remain;
        public bool Remain
        {
            get
            {
                return this._remain;
            }
            set
            {
                if (this._remain == value)
                {
                    return;
                }
                this._remain = value;
                if (!this._remain)
                {
                    this.RemainKey = "";
                }
                else if ((Settings.Default.RemainKey != null) && ((string)Settings.Default.RemainKey != ""))
                {
                    this.RemainKey = (string)Settings.Default.RemainKey;
                }
                this.RaisePropertyChanged("Remain");
            }
        }

        private bool _lastFact;
        public bool LastFact
        {
            get
            {
                return this._lastFact;
            }
            set
            {
                if (this._lastFact == value)
                {
                    return;
                }
                this._lastFact = value;
                // Unlike Order, there is no stored default to restore, so re-enabling leaves
                // LastFactKey as it was, typically "" after an earlier uncheck.
                if (!this._lastFact)
                {
                    this.LastFactKey = "";
                }
                this.RaisePropertyChanged("LastFact");
            }
        }

        private bool _period;
        public bool Period
        {
            get
            {
                return this._period;
            }
            set
            {
                if (this._period == value)
                {
                    return;
                }
                this._period = value;
                // Same clear-on-off, restore-on-on pattern as Order, using the stored PeriodKey
                // setting.
                if (!this._period)
                {
                    this.PeriodKey = "";
                }
                else if ((Settings.Default.PeriodKey != null) && ((string)Settings.Default.PeriodKey != ""))
                {
                    this.PeriodKey = (string)Settings.Default.PeriodKey;
                }
                this.RaisePropertyChanged("Period");
            }
        }

        private bool _pass;
        public bool Pass
        {
            get
            {
                return this._pass;
            }
            set
            {
                if (this._pass == value)
                {
                    return;
                }
                this._pass = value;
                // Re-enabling does not restore anything; PassKey keeps its cleared "" until the
                // user types a value.
                if (!this._pass)
                {
                    this.PassKey = "";
                }
                this.RaisePropertyChanged("Pass");
            }
        }

        private bool _price;
        public bool Price
        {
            get
            {
                return this._price;
            }
            set
            {
                if (this._price == value)
                {
                    return;
                }
                this._price = value;
                // Re-enabling does not restore anything; PriceKey keeps its cleared "" until the
                // user types a value.
                if (!this._price)
                {
                    this.PriceKey = "";
                }
                this.RaisePropertyChanged("Price");
            }
        }

        private string _orderKey;
        /// <summary>
        /// Setting a key never changes its flag; text typed while the flag is off is kept but
        /// ignored by CheckField.
        /// </summary>
        public string OrderKey
        {
            get
            {
                return this._orderKey;
            }
            set
            {
                // String == compares contents, so assigning equal text raises no notification.
                if (this._orderKey == value)
                {
                    return;
                }
                this._orderKey = value;
                this.RaisePropertyChanged("OrderKey");
            }
        }

        private string _remainKey;
        public string RemainKey
        {
            get
            {
                return this._remainKey;
            }
            set
            {
                if (this._remainKey == value)
                {
                    return;
                }
                this._remainKey = value;
                this.RaisePropertyChanged("RemainKey");
            }
        }

        private string _periodKey;
        public string PeriodKey
        {
            get
            {
                return this._periodKey;
            }
            set
            {
                if (this._periodKey == value)
                {
                    return;
                }
                this._periodKey = value;
                this.RaisePropertyChanged("PeriodKey");
            }
        }

        private string _lastFactKey;
        public string LastFactKey
        {
            get
            {
                return this._lastFactKey;
            }
            set
            {
                if (this._lastFactKey == value)
                {
                    return;
                }
                this._lastFactKey = value;
                this.RaisePropertyChanged("LastFactKey");
            }
        }

        private string _passKey;
        public string PassKey
        {
            get
            {
                return this._passKey;
            }
            set
            {
                if (this._passKey == value)
                {
                    return;
                }
                this._passKey = value;
                this.RaisePropertyChanged("PassKey");
            }
        }

        private string _priceKey;
        public string PriceKey
        {
            get
            {
                return this._priceKey;
            }
            set
            {
                if (this._priceKey == value)
                {
                    return;
                }
                this._priceKey = value;
                this.RaisePropertyChanged("PriceKey");
            }
        }

        private bool _isValidMatch;
        public bool IsValidMatch
        {
            get
            {
                return this._isValidMatch;
            }
            set
            {
                // Same equality guard as the other setters, written with a temporary variable.
                bool flag = this._isValidMatch == value;
                if (flag)
                {
                    return;
                }
                this._isValidMatch = value;
                this.RaisePropertyChanged("IsValidMatch");
            }
        }

        private RelayCommand _checkFieldCommand;
        public RelayCommand CheckFieldCommand
        {
            // The command is created on first access and cached; it is built without a can-execute
            // predicate, so it can always run.
            get => this._checkFieldCommand ?? (this._checkFieldCommand = new RelayCommand(new System.Action(this.CheckField)));
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first enabled flag whose key is null or "".
        /// Example: Order on with "x", Remain on with "" gives false at the remain check, and the
        /// later flags are not examined.
        /// </summary>
        private void CheckField()
        {
            // A disabled flag passes whatever its key holds, so with all six flags off the result
            // is true.
            if (this._order && (this._orderKey == null || this._orderKey == ""))
            {
                this.IsValidMatch = false;
                return;
            }
            if (this._remain && (this._remainKey == null || this._remainKey == ""))
            {
                this.IsValidMatch = false;
                return;
            }
            if (this._period && (this._periodKey == null || this._periodKey == ""))
            {
                this.IsValidMatch = false;
                return;
            }
            if (this._lastFact && (this._lastFactKey == null || this._lastFactKey == ""))
            {
                this.IsValidMatch = false;
                return;
            }
            if (this._pass && (this._passKey == null || this._passKey == ""))
            {
                this.IsValidMatch = false;
                return;
            }
            if (this._price && (this._priceKey == null || this._priceKey == ""))
            {
                this.IsValidMatch = false;
                return;
            }
            // Only reached when every enabled flag has a key that is neither null nor ""; a key of
            // only spaces still passes because nothing else is checked.
            this.IsValidMatch = true;
        }
    }
}
