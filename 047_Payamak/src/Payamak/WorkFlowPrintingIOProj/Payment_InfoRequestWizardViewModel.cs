/*
 * A view model for a wizard step. On construction it reads two validation choices and an
 * auto-print flag from application settings, and exposes them as bindable properties that raise
 * change notifications only when their value actually changes. It also offers a command that sets
 * IsValidMatch to true when at least one validation choice is on. The check reads the backing
 * fields, so it sees values set by the constructor as well as through the properties.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Common;
using System.Runtime.CompilerServices;

namespace Sms.Design.ViewModels.RequestMessageWizard
{
    public class InfoRequestWizardViewModel : ViewModelBase
    {
        private bool validateByMobile;
        private bool validateByUser;
        private bool autoPrint;
        private bool isValidMatch;
        private RelayCommand _checkFieldCommand;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public InfoRequestWizardViewModel()
        {
            // The setting maps 0 to user validation, 1 to mobile validation and 2 to both; any
            // other value leaves both false, so the check reports no match until one is switched
            // on.
            switch (Settings.Default.ValidationOrderSms)
            {
                case 0:
                    validateByUser = true;
                    break;
                case 1:
                    validateByMobile = true;
                    break;
                case 2:
                    validateByUser = true;
                    validateByMobile = true;
                    break;
            }
            // autoPrint simply mirrors the FactorPrint setting.
            if (Settings.Default.FactorPrint)
            {
                autoPrint = true;
            }
            else
            {
                autoPrint = false;
            }
        }

        public bool ValidateByMobile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.validateByMobile;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Assigning the current value returns without raising PropertyChanged, which
                // avoids redundant binding refreshes; the other setters follow the same pattern.
                bool flag = this.validateByMobile == value;
                if (!flag)
                {
                    this.validateByMobile = value;
                    this.RaisePropertyChanged("ValidateByMobile");
                }
            }
        }

        public bool ValidateByUser
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.validateByUser;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                bool flag = this.validateByUser == value;
                if (!flag)
                {
                    this.validateByUser = value;
                    this.RaisePropertyChanged("ValidateByUser");
                }
            }
        }

        public bool AutoPrint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.autoPrint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                bool flag = this.autoPrint == value;
                if (!flag)
                {
                    this.autoPrint = value;
                    this.RaisePropertyChanged("AutoPrint");
                }
            }
        }

        public bool IsValidMatch
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.isValidMatch;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                bool flag = this.isValidMatch == value;
                if (!flag)
                {
                    this.isValidMatch = value;
                    this.RaisePropertyChanged("IsValidMatch");
                }
            }
        }

        public RelayCommand CheckFieldCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The command is created on the first get and cached, so every later get returns
                // the same instance bound to ChecField.
                return this._checkFieldCommand ?? (this._checkFieldCommand = new RelayCommand(new System.Action(this.ChecField)));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChecField()
        {
            // For example, mobile false and user true gives true; both false gives false.
            if (this.validateByMobile || this.validateByUser)
            {
                // Assigning through the property rather than the field raises the IsValidMatch
                // notification.
                this.IsValidMatch = true;
                return;
            }
            this.IsValidMatch = false;
        }
    }
}
