// Missing from the first commit: what joins the pieces of SettingViewModel into one class (the obfuscator's backing
// fields, the message box under its other name, the methods its commands name), the Telegram state as the program sees
// it through the SMS tray, and the GSM modems of the auto-detect. The SMS tray (053) runs Telegram and the modem: the
// screen talks to it over its pipe (CommonFunc.WriteToSystemTray) and hears its states in Settings.Default
// (CommonFunc.StartIpcClient).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Linq;
using System.Windows.Input;
using Calbevan.Communication.IPC;
using Calbevan.Loger;
using Calbevan.Telegram.Core;
using GalaSoft.MvvmLight.Command;
using Sms.Common;
using Sms.DAL;
using Sms.Design.DialogService;

namespace Sms.Design.ViewModels
{
    public partial class SettingViewModel
    {
        private ObservableCollection<ListItem> LyROsl3mtc, isLOh3LnFv;
        private object aRfOZZW6li;
        private string Bn4ObhDdGy, rJHOY2ZLNY, ryeO0ATZse, doLOFaUlOI, P6vOCIjVS4, KJjOcj0tcX, F1tOPRKGou, NF8OULmOdT, Kd8OWjqPd9, HfZOJxnbTl, SstOMk5Tri;
        private bool U4EOw0HxWD, gp4OqwgtfM, UKDO72TKgm, XrSOk9Ak52, PkWOpHodBl, tPsOmZ96Dk, zQrOgA4ZaQ;
        private string E60OxTwMWG, EiZOAfkX3F, a0VO1C2Xl2, qBoO4Gb2IT, se4OVqCfc9, JrHOTC0kC2;
        private bool F9OO6m6PEu, x3VOu2VMQU, aTpOyN8wuR, VQLOauDsfj, uy5OOquEiN, YElOoAV4OX;
        private string Hy0OzTg594, uHjO2Q0V7I, VY9OQ78ZjF, Hs5OjOq64P, fxpOtwYYU0;
        private RelayCommand v69ODeWrZS, QqnOngtIuR, VClOrdtjq1, EFZO5B5utE, Uy2O9fLuaQ, JxVOXXi0g6, dFGOvThwIn, saveVoiceServiceCommand;
        private RelayCommand<KeyEventArgs> I8POGg2DP3;

        private IMessageBoxService tqpOlFUU63 => messageBoxService;

        /// <summary>The voice service tab's OK: checks the account with the voice service and saves it (SetSetting).</summary>
        public RelayCommand SaveVoiceServiceCommand => saveVoiceServiceCommand ?? (saveVoiceServiceCommand = new RelayCommand(SetSetting));

        private bool canSaveEmailSetting()
        {
            return !string.IsNullOrEmpty(ryeO0ATZse) && CommonFunc.ValidEmail(doLOFaUlOI) && int.TryParse(KJjOcj0tcX, out _);
        }

        private void SaveEmailSetting()
        {
            try
            {
                Settings.Default.OutGoingServer = ryeO0ATZse;
                Settings.Default.EmailAddress = doLOFaUlOI;
                Settings.Default.EmailPass = CommonFunc.Encrypt(P6vOCIjVS4 ?? "", true);
                Settings.Default.EmailPort = int.Parse(KJjOcj0tcX);
                Settings.Default.EmailSubject = F1tOPRKGou;
                Settings.Default.EmailDisplayName = NF8OULmOdT;
                Settings.Default.EmailSSL = UKDO72TKgm;
                Settings.Default.Save();
                DataAccess.SaveSmsSetting();
                ipcserver.SendCommand(new IPCMessage(IPCMessageCodes.ReloadSettingTransmitterServices));
                tqpOlFUU63.Show(Resource1.Set_Set_Seccessfully, Resource1.Alert, GenericMessageBoxButton.Ok);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                tqpOlFUU63.Show(Resource1.Err_Set_SMS_prop, Resource1.Error, GenericMessageBoxButton.Ok);
            }
        }

        private void TelegramPhoneInputKeyDown(KeyEventArgs e) => PreviewKeyDownTelegram(e);

        private void SignInTelegram() => AcceptTelegramPhoneCommand.Execute(null);

        private void SendTelegramPhoneNumber(bool currentPhoneNumber) =>
            ipcserver.SendCommand(new IPCMessage(IpcCommandAction.SignInSignupSendSMS, SignInTelegramPhoneNumber, currentPhoneNumber));

        private void SignInTelegramBtnOk()
        {
            ipcserver.SendCommand(new IPCMessage(IpcCommandAction.SignInSendCode, SignInTelegramCode));
            SignInTelegramCode = "";
        }

        private bool canLogoutTelegramBtnOk() => SignInTelegramLogoutEnabled;

        private void LogoutTelegram()
        {
            ipcserver.SendCommand(new IPCMessage(IpcCommandAction.TelegramLogOut));
            SignInTelegramPhoneNumber = null;
            OnTelegramAuthorized();
        }

        /// <summary>The number Telegram signed in with (none after a log-out) is kept for the next start.</summary>
        private void OnTelegramAuthorized()
        {
            Properties.Settings.Default.TelegramPhoneNumber = SignInTelegramPhoneNumber;
            Properties.Settings.Default.Save();
        }

        /// <summary>The pipe to the SMS tray, under the name Payamak/Sms.Design's piece uses.</summary>
        private static class ipcserver
        {
            public static void SendCommand(IPCMessage message) => CommonFunc.WriteToSystemTray(message);
        }

        /// <summary>The logger and the clock Payamak/Sms.Design's piece reaches through its service locator.</summary>
        private static class ServiceLocator
        {
            public static class ClassLogger
            {
                public static void Log(LogMesssageType type, Exception ex) => Calbevan.Loger.Log.Instance.WriteNew(type, ex);
            }

            public static class ClassDateTimeService
            {
                public static DateTime Now => DateTime.Now;
            }
        }
    }

    /// <summary>Telegram as this program sees it: the SMS tray reports its connection and sign-in states over the pipe
    /// into Settings.Default (again after each of its checks); a state other than the last one seen (at first: none)
    /// raises the events. The tray reports no user or chat counts.</summary>
    public class KernelDesign
    {
        public static KernelDesign Instance { get; } = new KernelDesign();

        public static event Action<EventArgTLAuthorizationState> OnAuthorizationStateChange;
        public static event Action<EventArgTLConnectionState> OnConnectionStateChange;
        public static event Action<EventArgTLUserUpdate> OnTLUpdateUserChange;
        public static event Action<EventArgTLChatUpdate> OnTLUpdateChatChange;

        public enTelegramAuthStatus AuthStatus { get; private set; } = enTelegramAuthStatus.None;
        public enTelegramStatus Status { get; private set; } = enTelegramStatus.Disabled;

        private KernelDesign()
        {
            Settings.Default.PropertyChanged += (sender, e) =>
            {
                if (AuthStatus != Settings.Default.CurrentAuthTelegram)
                {
                    AuthStatus = Settings.Default.CurrentAuthTelegram;
                    OnAuthorizationStateChange?.Invoke(new EventArgTLAuthorizationState { AuthorizationStatus = AuthStatus });
                }
                if (Status != Settings.Default.CurrentConnectionTelegram)
                {
                    Status = Settings.Default.CurrentConnectionTelegram;
                    OnConnectionStateChange?.Invoke(new EventArgTLConnectionState { Status = Status });
                }
            };
        }
    }

    public class EventArgTLUserUpdate : EventArgs
    {
        public int UsersCount { get; set; }
    }

    public class EventArgTLChatUpdate : EventArgs
    {
        public int ChatCount { get; set; }
    }

    /// <summary>The GSM modems on this machine's serial ports: a port whose device answers "AT" with "OK".</summary>
    public class GsmAdapter
    {
        public IEnumerable<GsmDevice> Devices => SerialPort.GetPortNames().Where(Answers).Select(port => new GsmDevice { Port = port }).ToList();

        private static bool Answers(string port)
        {
            try
            {
                using (var serial = new SerialPort(port, 9600) { ReadTimeout = 1000, WriteTimeout = 1000 })
                {
                    serial.Open();
                    serial.Write("AT\r");
                    string reply = "";
                    while (!reply.Contains("OK") && reply.Length < 256)
                        reply += (char)serial.ReadChar();
                    return reply.Contains("OK");
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class GsmDevice
    {
        public string Port { get; set; }
    }
}
