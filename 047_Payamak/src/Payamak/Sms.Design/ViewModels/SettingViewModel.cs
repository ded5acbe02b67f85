/*
 * Part of the settings view model: it exposes bindable Telegram sign-in texts and cached relay
 * commands that save web-service, modem and email settings and drive Telegram sign-in. The two
 * save paths follow one sequence: write Settings.Default, call Save, call
 * DataAccess.SaveSmsSetting, send a Reconnect IPC message, then show a dialog. Telegram sign-in
 * builds SignInTelegramPhoneNumber from the prefix and the phone text while checking whether
 * sending is allowed. Sending the code then sets SignInTelegramResendPhoneTimer, which keeps the
 * send command disabled until a background task clears it five minutes later.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Sms.Design.ViewModels;
using GalaSoft.MvvmLight.Command;
using MvvmValidation;
using Sms.Common;
using System.Windows;
using System.Text.RegularExpressions;

namespace Sms.Design.ViewModels
{
    public partial class SettingViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// The setter returns early when the value is unchanged, so bound views refresh only on a
        /// real change; the next four properties use the same pattern. StartPhoneNumberTimer's task
        /// sets this text to "Resend" when the wait ends.
        /// </summary>
        public string SignInTelegramBtnAddPhoneText
        {
            get { return Hy0OzTg594; }
            set
            {
                if (Hy0OzTg594 == value)
                    return;
                Hy0OzTg594 = value;
                RaisePropertyChanged("SignInTelegramBtnAddPhoneText");
            }
        }
        /// <summary>
        /// StartPhoneNumberTimer sets this to a wait notice as soon as a code has been sent.
        /// </summary>
        public string StringTextTelegramStatusDesc
        {
            get { return uHjO2Q0V7I; }
            set
            {
                if (uHjO2Q0V7I == value)
                    return;
                uHjO2Q0V7I = value;
                RaisePropertyChanged("StringTextTelegramStatusDesc");
            }
        }
        /// <summary>
        /// Raw phone text. CheckTelegramPhoneNumberLength extracts the digit groups from it rather
        /// than using it as typed.
        /// </summary>
        public string SignInTelegramPhoneNumberTxt
        {
            get { return VY9OQ78ZjF; }
            set
            {
                if (VY9OQ78ZjF == value)
                    return;
                VY9OQ78ZjF = value;
                RaisePropertyChanged("SignInTelegramPhoneNumberTxt");
            }
        }
        /// <summary>
        /// Prefix placed before the extracted digits when SignInTelegramPhoneNumber is built.
        /// </summary>
        public string SignInTelegramPrePhoneNumberTxt
        {
            get { return Hs5OjOq64P; }
            set
            {
                if (Hs5OjOq64P == value)
                    return;
                Hs5OjOq64P = value;
                RaisePropertyChanged("SignInTelegramPrePhoneNumberTxt");
            }
        }
        public string SignInTelegramCode
        {
            get { return fxpOtwYYU0; }
            set
            {
                if (fxpOtwYYU0 == value)
                    return;
                fxpOtwYYU0 = value;
                RaisePropertyChanged("SignInTelegramCode");
            }
        }
        /// <summary>
        /// Read from Settings.Default on every access and never raises a change notification, so
        /// bindings will not see later changes to the setting.
        /// </summary>
        public int TelegramApiID { get { return Properties.Settings.Default.TelegramApiID; } }
        public string TelegramApiHash { get { return Properties.Settings.Default.TelegramApiHash; } }
        #region Command

        /// <summary>
        /// Gets the SaveServiceCommand command.
        /// </summary>
        public RelayCommand SaveServiceCommand
        {
            get
            {
                // Built on first access and cached, so every binding shares one instance;
                // canSaveOptions decides whether bound controls are enabled.
                return QqnOngtIuR
                    ?? (QqnOngtIuR = new RelayCommand(SaveOptions, canSaveOptions));
            }
        }


        /// <summary>
        /// Requires E60OxTwMWG and EiZOAfkX3F to differ from the empty string, and a0VO1C2Xl2 to be
        /// neither null nor empty. A null in either of the first two passes this check.
        /// </summary>
        private bool canSaveOptions()
        {
            if (E60OxTwMWG == "" || EiZOAfkX3F == "" || a0VO1C2Xl2 == null || a0VO1C2Xl2 == "")
                return false;
            return true;
        }

        /// <summary>
        /// Method to invoke when the SaveServiceCommand command is executed.
        /// </summary>
        private void SaveOptions()
        {
            // WebServiceCheckConnection fills this through ref. Codes 15 to 18 each show their own
            // error dialog and stop before anything is saved, and any other value lets saving
            // continue. For example, 17 shows the database-name error and leaves the settings
            // untouched.
            int webserviceCheckResult = 0;
            try
            {
                var webservice = new Sms.DAL.WebServiceCalbevan();
                var checkConnection = webservice.WebServiceCheckConnection(ref webserviceCheckResult, E60OxTwMWG, EiZOAfkX3F, a0VO1C2Xl2, x3VOu2VMQU);
                if (webserviceCheckResult == 15)
                {
                    DialogService.IMessageBoxServiceExtension.ShowMessage(tqpOlFUU63, "امکان دسترسي به سرور محک وجود ندارد", "خطا در تنظیمات وب سرویس", Sms.Design.DialogService.GenericMessageBoxButton.Ok);
                    return;
                }
                if (webserviceCheckResult == 16)
                {
                    DialogService.IMessageBoxServiceExtension.ShowMessage(tqpOlFUU63, "خطایي در برقراری ارتباط با سرویس پایگاه داده سرور محک رخ داده است", "خطا در تنظیمات وب سرویس", Sms.Design.DialogService.GenericMessageBoxButton.Ok);
                    return;
                }
                if (webserviceCheckResult == 17)
                {
                    DialogService.IMessageBoxServiceExtension.ShowMessage(tqpOlFUU63, "نام پایگاه داده سرور محک صحیح نمی باشد", "خطا در تنظیمات وب سرویس", Sms.Design.DialogService.GenericMessageBoxButton.Ok);
                    return;
                }
                if (webserviceCheckResult == 18)
                {
                    DialogService.IMessageBoxServiceExtension.ShowMessage(tqpOlFUU63, "امکان دسترسی به سرویس پایگاه داده سرور محک وجود ندارد", "خطا در تنظیمات وب سرویس", Sms.Design.DialogService.GenericMessageBoxButton.Ok);
                    return;
                }

                // Only the value from EiZOAfkX3F is encrypted, with CommonFunc.Encrypt, before it
                // is stored as Pass. The other fields are stored as held.
                string txtServerCode = CommonFunc.Encrypt(EiZOAfkX3F, true);
                Settings.Default.User = E60OxTwMWG;
                Settings.Default.Pass = txtServerCode;
                Settings.Default.RememberMe = F9OO6m6PEu;
                Settings.Default.https = x3VOu2VMQU;
                Settings.Default.ServiceProviderName = a0VO1C2Xl2;
                Settings.Default.IsActiveWebServiceSms = aTpOyN8wuR;
                // Values are persisted before DataAccess.SaveSmsSetting and the reconnect message
                // are issued.
                Settings.Default.Save();

                Sms.DAL.DataAccess.SaveSmsSetting();
                // A failed Reconnect send is only logged, so the saved settings stay in place and
                // the success dialog still appears.
                try
                {
                    ipcserver.SendCommand(new Calbevan.Communication.IPC.IPCMessage(IpcCommandAction.Reconnect));
                }
                catch (Exception ex)
                {
                    ServiceLocator.ClassLogger.Log(Calbevan.Loger.LogMesssageType.Error, ex);
                }
                DialogService.IMessageBoxServiceExtension.ShowMessage(tqpOlFUU63, "تنظیمات وب سرویس با موفقیت ذخیره شد.", "عملیات موفق", Sms.Design.DialogService.GenericMessageBoxButton.Ok);
            }
            catch (Exception ex)
            {
                // Any other exception, whether from the connection check, encryption or saving,
                // lands here. Settings assigned before the throw remain in memory but unsaved if
                // Save was not reached.
                ServiceLocator.ClassLogger.Log(Calbevan.Loger.LogMesssageType.Error, ex);
                DialogService.IMessageBoxServiceExtension.ShowMessage(tqpOlFUU63, "عملیات افزودن تنظیمات با موفقیت عملی نسشد.", "خطا در تنظیمات وب سرویس", Sms.Design.DialogService.GenericMessageBoxButton.Ok);
            }
        }

        /// <summary>
        /// Gets the SaveModemCommand command.
        /// </summary>
        public RelayCommand SaveModemCommand
        {
            get
            {
                return VClOrdtjq1
                    ?? (VClOrdtjq1 = new RelayCommand(SaveModemSetting, canSaveModemSetting));
            }
        }

        /// <summary>
        /// Both objects are compared through ToString, so each must be non-null and render as
        /// non-empty text.
        /// </summary>
        private bool canSaveModemSetting()
        {
            if (Bn4ObhDdGy == null || Bn4ObhDdGy.ToString() == "" || rJHOY2ZLNY == null || rJHOY2ZLNY.ToString() == "")
                return false;
            return true;
        }

        /// <summary>
        /// Method to invoke when the SaveModemCommand command is executed.
        /// </summary>
        private void SaveModemSetting()
        {
            try
            {
                Settings.Default.ModemDevice = U4EOw0HxWD;
                Settings.Default.ComPort = Bn4ObhDdGy.ToString();
                // Text such as "9600" becomes 9600. Non-numeric text throws FormatException, which
                // skips Save and the reconnect and reaches the outer catch.
                Settings.Default.BaudRate = int.Parse(rJHOY2ZLNY.ToString());
                Settings.Default.Save();

                Sms.DAL.DataAccess.SaveSmsSetting();
                try
                {
                    // As in SaveOptions, a failed Reconnect send is logged without undoing the
                    // save.
                    ipcserver.SendCommand(new Calbevan.Communication.IPC.IPCMessage(IpcCommandAction.Reconnect));
                }
                catch (Exception ex)
                {
                    ServiceLocator.ClassLogger.Log(Calbevan.Loger.LogMesssageType.Error, ex);
                }
                DialogService.IMessageBoxServiceExtension.ShowMessage(tqpOlFUU63, "تنظیمات وب سرویس با موفقیت ذخیره شد.", "عملیات موفق", Sms.Design.DialogService.GenericMessageBoxButton.Ok);
            }
            catch (Exception ex)
            {
                ServiceLocator.ClassLogger.Log(Calbevan.Loger.LogMesssageType.Error, ex);
                DialogService.IMessageBoxServiceExtension.ShowMessage(tqpOlFUU63, "عملیات افزودن تنظیمات زمانبندی ارسال با موفقیت عملی نشد.", "خطا در تنظیمات وب سرویس", Sms.Design.DialogService.GenericMessageBoxButton.Ok);
            }
        }



        /// <summary>
        /// Gets the AcceptTelegramCodeCommand command.
        /// </summary>
        public RelayCommand AcceptTelegramCodeCommand
        {
            get
            {
                return EFZO5B5utE
                    ?? (EFZO5B5utE = new RelayCommand(SignInTelegramBtnOk, canSignInTelegramBtnOk));
            }
        }

        /// <summary>
        /// Gets the LogoutTelegramCommand command.
        /// </summary>
        public RelayCommand LogoutTelegramCommand
        {
            get
            {
                return Uy2O9fLuaQ
                    ?? (Uy2O9fLuaQ = new RelayCommand(LogoutTelegram, canLogoutTelegramBtnOk));
            }
        }


        /// <summary>
        /// Gets the AcceptTelegramPhoneCommand command.
        /// </summary>
        public RelayCommand AcceptTelegramPhoneCommand
        {
            get
            {
                return JxVOXXi0g6
                    ?? (JxVOXXi0g6 = new RelayCommand(SignInTelegramBtnSendCode, canSignInTelegramBtnSendCode));
            }
        }

        /// <summary>
        /// Gets the KeyDownTelegramPhoneCommand command.
        /// </summary>
        public RelayCommand<KeyEventArgs> KeyDownTelegramPhoneCommand
        {
            get
            {
                // Has no can-execute delegate, so it always runs and passes the key event to
                // TelegramPhoneInputKeyDown.
                return I8POGg2DP3
                    ?? (I8POGg2DP3 = new RelayCommand<KeyEventArgs>(TelegramPhoneInputKeyDown));
            }
        }

        /// <summary>
        /// Allows confirming only while the code field is enabled and holds non-empty text.
        /// </summary>
        private bool canSignInTelegramBtnOk()
        {
            if (!SignInTelegramCodeEnabled || SignInTelegramCode == null || SignInTelegramCode == String.Empty)
            {
                return false;
            }

            return true;
        }

        private bool canSignInTelegramBtnSendCode()
        {
            return CheckTelegramPhoneNumberLength();
        }

        /// <summary>
        /// Besides validating, this sets SignInTelegramPhoneNumber as a side effect, and as a
        /// can-execute delegate it runs whenever command state is queried. It returns false while
        /// the resend wait is active, while phone input is disabled, or when either text is null or
        /// empty.
        /// </summary>
        private bool CheckTelegramPhoneNumberLength()
        {
            string pattern;
            Regex regex;
            MatchCollection matches;
            bool result = false;

            if (SignInTelegramResendPhoneTimer || !SignInTelegramPhoneEnabled
                || SignInTelegramPhoneNumberTxt == null || SignInTelegramPhoneNumberTxt.ToString() == String.Empty
                || SignInTelegramPrePhoneNumberTxt == null || SignInTelegramPrePhoneNumberTxt.ToString() == String.Empty)
                return false;

            // Each match is a run of 3 to 14 digits, each digit optionally surrounded by
            // parentheses, dots, slashes, commas or spaces. A hyphen is not in either class, so it
            // splits matches. Text "912-345-6789" gives the matches "912", "345" and "6789".
            pattern = @"([(..\s/]*\d[/), ..\s]*){3,14}";
            regex = new Regex(pattern,
                                     RegexOptions.IgnoreCase | RegexOptions.Compiled);

            matches = regex.Matches(SignInTelegramPhoneNumberTxt);
            string allnumbers = "";
            // The digit groups are joined with whitespace removed. With prefix "+98", the
            // "912-345-6789" example yields "+989123456789", and the last assignment holds the
            // full number. With no match, the result stays false and SignInTelegramPhoneNumber
            // keeps its previous value.
            foreach (Match match in matches)
            {
                result = true;
                allnumbers += Regex.Replace(match.Value, @"\s+|-+", "");
                SignInTelegramPhoneNumber = SignInTelegramPrePhoneNumberTxt + allnumbers;
            }

            return result;
        }
        #endregion

        public RelayCommand SaveEmailCommand
        {
            get
            {
                return dFGOvThwIn ?? (dFGOvThwIn = new RelayCommand(SaveEmailSetting, canSaveEmailSetting));

            }
        }

        /// <summary>
        /// Sends the number and the SMS flag over IPC, and a send failure is only logged. Either
        /// way, the description is cleared, the flag becomes true for later resends, and the wait
        /// timer starts.
        /// </summary>
        private void SignInTelegramBtnSendCode()
        {
            try
            {
                ipcserver.SendCommand(new Calbevan.Communication.IPC.IPCMessage(IpcCommandAction.SignInSignupSendSMS, new object[] { SignInTelegramPhoneNumber, SignInTelegramSendCodeBySms }));
            }
            catch (Exception ex)
            {
                ServiceLocator.ClassLogger.Log(Calbevan.Loger.LogMesssageType.Error, ex);
            }
            SignInTelegramPhoneNumberDesc = "";
            SignInTelegramSendCodeBySms = true;
            StartPhoneNumberTimer();
        }

        private void StartPhoneNumberTimer()
        {
            // The deadline comes from DateTime.Now, while the task compares it against
            // ServiceLocator.ClassDateTimeService.Now.
            DateTime nextSendTime = DateTime.Now.AddMinutes(5);
            // Setting this makes CheckTelegramPhoneNumberLength return false, which disables the
            // send command until the task clears it.
            SignInTelegramResendPhoneTimer = true;
            new Task(() =>
            {
                // The loop re-checks the clock without pausing until the deadline passes. It then
                // re-enables sending and relabels the button, with both property setters running
                // on the task's thread.
                while (true)
                {
                    if (ServiceLocator.ClassDateTimeService.Now >= nextSendTime)
                    {
                        SignInTelegramResendPhoneTimer = false;
                        SignInTelegramBtnAddPhoneText = "Resend";
                        break;
                    }
                }
            }).Start();
            // Set right after the task starts, without waiting for it, so the notice shows during
            // the whole wait.
            StringTextTelegramStatusDesc = "Please wait 5 minutes and then after clicking the button";
        }

    }
}
