/*
 * Backs a page for sending a voice message to a list of numbers, holding two child view models:
 * one for the recipient numbers and one for composing the voice message. The send command receives
 * a three-value array from the view, where the first two entries are those child view models'
 * data. CanSend checks that array before sending, and SendWithDeviceType then performs the
 * sequence: lock check, credit check, optional upload of a new WAV file, and the send itself.
 * Whenever the navigation service reports the SendMessage view, both children are replaced, so the
 * page starts empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Design.NavigationService;
using Sms.Design.DialogService;
using Sms.DAL;
using System.Windows;
using Sms.Common;
using System.Windows.Controls;

namespace Sms.Design.ViewModels
{
    using Views = Sms.Design.NavigationService.Views;
    public class SendVoiceMessageViewModel : ViewModelBase
    {
        #region Fields

        private readonly FrameNavigationService _navigationService;
        private readonly IMessageBoxService _messageBoxService;

        /// <summary>
        /// Child view models exposed to the view; the constructor creates them, and navigation to
        /// SendMessage replaces them through the property setters.
        /// </summary>
        private ShowNumberViewModel _showNumberDataContext;
        private VoiceSmsCreatorViewModel _voiceSmsCreatorDataContext;
        #endregion

        #region Constructor

        public SendVoiceMessageViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {
            _messageBoxService = messageBoxService;
            _navigationService = navigationService;
            // Runs on every PropertyChanged raised by the navigation service, so any such event
            // while the key is SendMessage creates fresh children. Assigning through the
            // properties raises change notification, so bindings pick up the new instances.
            _navigationService.PropertyChanged += (e, o) =>
                                                    {
                                                        if (_navigationService.CurrentViewKey == Views.SendMessage)
                                                        {
                                                            this.ShowNumberDataContext = new ShowNumberViewModel(_messageBoxService, _navigationService);
                                                            this.VoiceSmsCreatorDataContext = new VoiceSmsCreatorViewModel(_messageBoxService, _navigationService);
                                                        }
                                                    };
            
                // The first instances go straight into the fields, without raising
                // PropertyChanged.
                this._showNumberDataContext = new ShowNumberViewModel(_messageBoxService, _navigationService);
                this._voiceSmsCreatorDataContext = new VoiceSmsCreatorViewModel(_messageBoxService, _navigationService);
        }


        #endregion

        #region Properties

        public ShowNumberViewModel ShowNumberDataContext
        {
            get
            {
                return this._showNumberDataContext;
            }
            set
            {
                // Reference comparison: assigning the same instance again raises no notification.
                if (this._showNumberDataContext == value)
                            return;
                        this._showNumberDataContext = value;
                        this.RaisePropertyChanged(nameof(ShowNumberDataContext));
            }
        }

        public VoiceSmsCreatorViewModel VoiceSmsCreatorDataContext
        {
            get
            {
                return this._voiceSmsCreatorDataContext;
            }
            set
            {
                if (this._voiceSmsCreatorDataContext == value)
                    return;
                this._voiceSmsCreatorDataContext = value;
                this.RaisePropertyChanged(nameof(VoiceSmsCreatorDataContext));
            }
        }

        /// <summary>
        /// Has no notification of its own; each read goes through whichever ShowNumberViewModel is
        /// current at that moment.
        /// </summary>
        public List<SmsNumber> SendNumber
        {
            get
            {
                return this._showNumberDataContext.SendNumber;
            }
        }

        #endregion

        #region Commands

        private RelayCommand<object> _sendCommandWithWeb;
        public RelayCommand<object> SendCommandWithWeb
        {
            get
            {
                // Created once and cached. Execution always passes AppVoiceSender, and CanExecute
                // is delegated to CanSend.
                if (_sendCommandWithWeb == null)
                    _sendCommandWithWeb = new RelayCommand<object>((e) => SendWithDeviceType(e, Sms.Common.enumSendMessageDeviceType.AppVoiceSender), (e) => CanSend(e));

                return _sendCommandWithWeb;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Expects an object[] with at least three entries: [0] a VoiceSmsCreatorViewModel, [1] a
        /// List&lt;SmsNumber&gt;, [2] any non-null value. Returns false for a null array, and for a
        /// null or DependencyProperty.UnsetValue entry, which a binding yields when it has no value
        /// yet.
        /// </summary>
        private bool CanSend(object param)
        {
            if (param == null)
                return false;

            var values = (object[])param;

            if (values[0] == null || values[0] == DependencyProperty.UnsetValue)
                return false;

            if (values[1] == null || values[1] == DependencyProperty.UnsetValue)
                return false;

            if (values[2] == null || values[2] == DependencyProperty.UnsetValue)
                return false;

            VoiceSmsCreatorViewModel voiceSmsCreatorDataContext = (VoiceSmsCreatorViewModel)values[0];
            List<SmsNumber> smsNumbers = (List<SmsNumber>)values[1];

            #region CheckCounter
            // An empty recipient list disables sending.
            if (smsNumbers.Count == 0)
                return false;
            #endregion

            if (voiceSmsCreatorDataContext.MessageTitle == null || (string)voiceSmsCreatorDataContext.MessageTitle == "")
                return false;

            #region CheckType
            if (voiceSmsCreatorDataContext.SelTypeList == null)
                return false;

            // A SelTypeList of -1 means a new file must be uploaded, so a WAV path and a file
            // title are both required. Any other value, such as 12, skips these checks and is
            // later used directly as the voice id.
            if (Convert.ToInt32(voiceSmsCreatorDataContext.SelTypeList) == -1)
            {
                if (voiceSmsCreatorDataContext.WavFilePath == null || (string)voiceSmsCreatorDataContext.WavFilePath == "")
                    return false;

                if (voiceSmsCreatorDataContext.FileTitle == null || (string)voiceSmsCreatorDataContext.FileTitle == "")
                    return false;
            }
            #endregion

            return true;
        }
        /// <summary>
        /// Reads the same three-value array that CanSend validated. The device type must be
        /// AppVoiceSender, which is the only value the command passes.
        /// </summary>
        private void SendWithDeviceType(object param, Sms.Common.enumSendMessageDeviceType deviceType)
        {
            var values = (object[])param;
            VoiceSmsCreatorViewModel voiceSmsCreatorDataContext =(VoiceSmsCreatorViewModel)values[0];
            List<SmsNumber> sendNumber = (List<SmsNumber>)values[1];

            // An empty string form of the third value ends the send silently, with no message
            // shown.
            if (values[2].ToString() == "")
                return;

            if (deviceType != enumSendMessageDeviceType.AppVoiceSender)
                return;

            #region CheckHost

            // A non-empty result from the lock check is shown to the user, and then the
            // application shuts down with exit code 0.
            string lockResult = LockOperation.ReadAndCheckLock(false);
            if (lockResult != "")
            {
                _messageBoxService.Show(lockResult, "خط ارتباطی - سرور", GenericMessageBoxButton.Ok);
                Application.Current.Shutdown(0);
                return;
            }

            #endregion

            Sms.DAL.WebServiceCalbevan webService = new Sms.DAL.WebServiceCalbevan();
            string errorResult = "";

            // Credit is checked against the recipient count; for example, 250 numbers asks about
            // 250 sends. A false result stops the send before any upload takes place.
            bool hasCredit = webService.VoiceWebServiceCreditCheck(sendNumber.Count);
            if (hasCredit == false)
            {
                _messageBoxService.Show("شما بیش از موجودی خود مشتری در نظر گرفته اید.", "خطا", GenericMessageBoxButton.Ok);
                return;
            }

            long voiceId = 0;
            // For the new-file choice, the WAV file is uploaded first and the returned id is used
            // for the send. Failure is reported through the ref errorResult, where any non-empty
            // text aborts the send.
            if (Convert.ToInt32(voiceSmsCreatorDataContext.SelTypeList) == -1)
            {
                errorResult = "";
                voiceId = webService.UploadAndSaveVoiceFile((string)voiceSmsCreatorDataContext.WavFilePath, (string)voiceSmsCreatorDataContext.FileTitle, ref errorResult);
                if (errorResult != "")
                {
                    _messageBoxService.Show("خطایی در ذخیره پاسخگوی خودکار در وب سرور رخ داده است: " + errorResult, "خطا", GenericMessageBoxButton.Ok);
                    return;
                }
            }
            else
            {
                // An existing entry was chosen, so its selected value is itself the voice id.
                voiceId = Convert.ToInt64(voiceSmsCreatorDataContext.SelTypeList);
            }

            // Reset so that text from the upload step cannot be mistaken for a failure of the
            // send.
            errorResult = "";
            Sms.DAL.TextAndVoiceMessage.SendVoiceMessage(sendNumber, (string)voiceSmsCreatorDataContext.MessageTitle, enumSendMessageDeviceType.AppVoiceSender, (DateTime)voiceSmsCreatorDataContext.SendDate, voiceId, ref errorResult);
            if (errorResult != "")
            {
                _messageBoxService.Show("خطایی در ذخیره پاسخگوی خودکار در وب سرور رخ داده است: " + errorResult, "خطا", GenericMessageBoxButton.Ok);
                return;
            }

            _messageBoxService.Show("ارسال با موفقیت انجام شد.", "ارسال موفق", GenericMessageBoxButton.Ok);

            // After a successful send, TypeList is reloaded through
            // RefreshTypeFileListFromDatabase and SelTypeList goes back to -1, the upload-new-file
            // choice.
            voiceSmsCreatorDataContext.TypeList = voiceSmsCreatorDataContext.RefreshTypeFileListFromDatabase();
            voiceSmsCreatorDataContext.SelTypeList = -1;
        }
       


        #endregion
    }
}
