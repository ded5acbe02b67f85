/*
 * Backs a wizard step with two optional forwarding targets, a mail address and a mobile number,
 * each with an on/off flag. The constructor reads both targets from the given SMSSecretary and
 * turns a flag on only when its text is non-empty. Turning a flag off empties its text.
 * CheckFieldCommand checks the enabled targets and reports the outcome through IsValidMatch.
 */
using Sms.DAL;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Common;
namespace Sms.Design.ViewModels.AutoAnswerWizard
{
    public class MoveAutoAnswerWizardViewModel : ViewModelBase
    {
        SMSSecretary objSmsSecmoveary;
        private bool _divToMail;
        private string _strDivToMail;
        private bool _divToMob;
        private string _strDivToMob;
       
        private bool _isValidMatch;

        /// <summary>
        /// With a null argument the constructor returns early, so both flags stay false and both
        /// texts stay null.
        /// </summary>
        public MoveAutoAnswerWizardViewModel(SMSSecretary objSmsSecretary)
        {
            this.objSmsSecmoveary = objSmsSecretary;
            if (objSmsSecretary == null)
            {
                return;
            }
            _strDivToMail = objSmsSecmoveary.DivToMail;
            _strDivToMob = objSmsSecmoveary.DivToMob;
            // A null or empty DivToMail leaves mail forwarding off. Any other text, even one that
            // is not a valid address, turns it on.
            if (_strDivToMail == null || _strDivToMail == "")
            {
                _divToMail = false;
            }
            else
            {
                _divToMail = true;
            }
            if (_strDivToMob == null || _strDivToMob == "")
            {
                _divToMob = false;
            }
            else
            {
                _divToMob = true;
            }
        }

        #region Properties
        public bool DivToMail
        {
            get { return _divToMail; }
            set {
                if (_divToMail != value)
                {
                    _divToMail = value;
                    // Switching the flag off empties the address, so a later check does not see
                    // the old value.
                    if (!_divToMail) { strDivToMail = ""; RaisePropertyChanged("strDivToMail"); }
                    RaisePropertyChanged("DivToMail");
                }
            }
        }
        public string strDivToMail
        {
            get { return _strDivToMail; }

            set
            {
                if (_strDivToMail != value)
                {
                    _strDivToMail = value;
                    RaisePropertyChanged("strDivToMail");
                }
            }
        }
        public bool DivToMob
        {
            get { return _divToMob; }
            set{
                if (_divToMob != value)
                {
                    _divToMob = value;
                    // Mirrors DivToMail: switching mobile forwarding off empties the number.
                    if (!_divToMob) { strDivToMob = ""; RaisePropertyChanged("strDivToMob"); }
                    RaisePropertyChanged("DivToMob");
                }
            }
        }
        public string strDivToMob
        {
            get { return _strDivToMob; }
            set { if (_strDivToMob != value){_strDivToMob = value; RaisePropertyChanged("strDivToMob"); }}
        }

    

        public bool IsValidMatch
        {
            get { return _isValidMatch; }
            set { if (_isValidMatch != value) { _isValidMatch = value; RaisePropertyChanged("IsValidMatch"); } }
        }

        #endregion

         RelayCommand _CheckFieldCommand;
        public RelayCommand CheckFieldCommand
        {
            get
            {
                // The command is built on the first get and the same instance is returned after
                // that.
                return _CheckFieldCommand
                    ?? (_CheckFieldCommand = new RelayCommand(ExecuteCheckFieldCommand));
            }
        }
        private void ExecuteCheckFieldCommand()
        {
            // A disabled target always passes. An enabled one needs non-empty text that also
            // passes the CommonFunc check. For example, DivToMail true with "" makes IsValidMatch
            // false, even if the mobile side is off.
            if ((!DivToMail || (strDivToMail != null && strDivToMail != "" && CommonFunc.ValidEmail(strDivToMail))) &&
               (!DivToMob || (strDivToMob != null && strDivToMob != "" && CommonFunc.ValidMobileNumber(strDivToMob))))
            {
                IsValidMatch = true;
            } 
            else
            {
                IsValidMatch = false;
            }
        }
    }
}
