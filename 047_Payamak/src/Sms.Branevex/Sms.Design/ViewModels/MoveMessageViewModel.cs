/*
 * Edits two forwarding targets, an email address and a mobile number, each switched on by its own
 * flag. The constructor loads both values from Settings.Default and sets a flag whenever its
 * stored value is non-empty. Turning a flag off clears its value. SaveCommand can run only while
 * IsValid passes. Save then writes both values back to settings, calls DataAccess.SaveSmsSetting
 * and reports either success or the caught exception through the message box service.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Calbevan.Loger;
using Sms.Common;
using Sms.DAL;
using Sms.Design.DialogService;
using MLog = Calbevan.Loger.Log;

namespace Sms.Design.ViewModels
{
    public class MoveMessageViewModel:ViewModelBase
    {
        #region Fields
        private readonly IMessageBoxService _messageBoxService;
        private bool _divToMail;
        private string _divToMailAddress;
        private bool _divToMob;
        private string _divToMobNumber;
        private RelayCommand _saveCommand;

        #endregion
        #region Constructors
        public MoveMessageViewModel(IMessageBoxService messageBoxService)
        {
            _messageBoxService = messageBoxService;
            // The flags are not stored anywhere; they are rebuilt here from whether each saved
            // value is non-empty.
            _divToMailAddress = Settings.Default.DivToEmail;
            if (!string.IsNullOrEmpty(_divToMailAddress))
            {
                _divToMail = true;
            }
            _divToMobNumber = Settings.Default.DivToMobile;
            if (!string.IsNullOrEmpty(_divToMobNumber))
            {
                _divToMob = true;
            }
        } 
        #endregion

        #region Properties 
        public bool DivToMail
        {
            get => _divToMail;
            set
            {
                if (_divToMail == value)
                    return;
                _divToMail = value;
                // Clearing the address means Save writes an empty value, so the constructor reads
                // the option as off next time.
                if (!_divToMail)
                {
                    strDivToMail = "";
                    RaisePropertyChanged("strDivToMail");
                }
                RaisePropertyChanged("DivToMail");
            }
        }
        public string strDivToMail
        {
            get => _divToMailAddress;
            set
            {
                if (_divToMailAddress == value)
                    return;
                _divToMailAddress = value;
                RaisePropertyChanged("strDivToMail");
            }
        }
        public bool DivToMob
        {
            get => _divToMob;
            set
            {
                if (_divToMob == value)
                    return;
                _divToMob = value;
                // Same rule as the email flag: disabling it empties the number so the off state
                // survives a save and reload.
                if (!_divToMob)
                {
                    strDivToMob = "";
                    RaisePropertyChanged("strDivToMob");
                }
                RaisePropertyChanged("DivToMob");
            }
        }
        public string strDivToMob
        {
            get => _divToMobNumber;
            set
            {
                if (_divToMobNumber == value)
                    return;
                _divToMobNumber = value;
                RaisePropertyChanged("strDivToMob");
            }
        }
        
        /// <summary>
        /// The command is built on first access and reused afterwards.
        /// </summary>
        public RelayCommand SaveCommand => _saveCommand ?? (_saveCommand = new RelayCommand(Save,CanSave));

        #endregion

        #region methods
        private bool IsValid()
        {
            // An option passes when it is disabled, or when its value is non-empty and passes the
            // CommonFunc check. For example, DivToMail true with an empty address gives mailValid
            // false, which disables SaveCommand.
            bool mailValid = !_divToMail || (_divToMailAddress != null && _divToMailAddress != string.Empty && CommonFunc.ValidEmail(_divToMailAddress));
            bool mobValid = !_divToMob || (_divToMobNumber != null && _divToMobNumber != string.Empty && CommonFunc.ValidMobileNumber(_divToMobNumber));
            return mailValid && mobValid;
        }
        private void Save()
        {
            try
            {
                // Values are written as they stand, with no check of the flags here, since the
                // flag setters have already emptied any disabled value.
                Settings.Default.DivToEmail = _divToMailAddress;
                Settings.Default.DivToMobile = _divToMobNumber;
                Settings.Default.Save();
                // Local settings are saved first, so a failure in DataAccess leaves them already
                // persisted.
                DataAccess.SaveSmsSetting();
                _messageBoxService.Show("Save Sms Setting", "Save", GenericMessageBoxButton.Ok);
            }
            catch (Exception ex) {
                // The exception is logged and shown to the user instead of being rethrown.
                MLog.Instance.WriteNew(LogMesssageType.Error, new object[] {ex});
                _messageBoxService.Show(ex.Message, "Error", GenericMessageBoxButton.Ok); }
        }
        private bool CanSave() => IsValid();
        #endregion
    }
}
