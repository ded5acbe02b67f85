/*
 * Part of the settings view model that saves the voice-service settings, picks a GSM port
 * automatically and starts Telegram sign-in from the keyboard. SetSetting first calls
 * get_Creidt_cost with four field values. Only if that call succeeds does it write them to
 * Settings.Default, save, call DataAccess.SaveSmsSetting and send a reload message to the system
 * tray. Failures are logged and shown through tqpOlFUU63.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Calbevan.Communication.IPC;
using Calbevan.Loger;
using Calbevan.Telegram.Core;
using CommonServiceLocator;
using Sms.Common;
using Sms.DAL;
using Sms.DAL.FenvoBex;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;

namespace Sms.Design.ViewModels
{
    public partial class SettingViewModel : ViewModelBase
    {
        #region Properies

        public RelayCommand AutoDetectGsmCommand
        {
            // Builds the command on first access and returns the same instance afterwards.
            get { return v69ODeWrZS ?? (v69ODeWrZS = new RelayCommand(AutoDetectGsm)); }
        }

        public bool SignInTelegramResendPhoneTimer { get; private set; }
        public bool SignInTelegramSendCodeBySms { get; private set; }

        #endregion

        #region Mehods

        #region Event Method
        private void SetSetting()
        {
            try
            {
                VoiceMessage vm = new VoiceMessage();
                long credit_cost = 0;
                // credit_cost is not used here; only Result decides whether to continue.
                long Result = vm.get_Creidt_cost(qBoO4Gb2IT, se4OVqCfc9, JrHOTC0kC2, YElOoAV4OX, out credit_cost);
                // A result of -1 or lower returns before any setting is written.
                if (Result <= -1)
                {
                    tqpOlFUU63.Show(Resource1.Err_Inc_UserName_Pass, Resource1.Error,
                        GenericMessageBoxButton.Ok);
                    return;
                }

                // Only the encrypted form of se4OVqCfc9 is stored in PassVoice.
                string rnd = CommonFunc.Encrypt(se4OVqCfc9, true);

                Settings.Default.UserVoice = qBoO4Gb2IT;
                Settings.Default.PassVoice = rnd;
                Settings.Default.RememberMeVoice = uy5OOquEiN;
                Settings.Default.httpsVoice = YElOoAV4OX;
                Settings.Default.VoiceServiceProviderName = JrHOTC0kC2;
                Settings.Default.Save();
                DataAccess.SaveSmsSetting();

                // Its own try block, so a failed tray message is only logged and success is still
                // reported, since the settings are already saved.
                try
                {
                    CommonFunc.WriteToSystemTray(new IPCMessage(IPCMessageCodes.ReloadSettingTransmitterServices));
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                }

                tqpOlFUU63.Show(Resource1.Set_Set_Seccessfully, Resource1.Alert, GenericMessageBoxButton.Ok);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                tqpOlFUU63.Show(Resource1.Err_Set_SMS_prop, Resource1.Error, GenericMessageBoxButton.Ok);
            }
        }

        private void AutoDetectGsm()
        {
            // With ModemDevice set, the port list is not refreshed and SelPort keeps its value.
            if (Settings.Default.ModemDevice)
            {
                tqpOlFUU63.Show(Resource1.ListPort_Not_Refresh, Resource1.Alert, GenericMessageBoxButton.Ok);
                return;
            }

            IEnumerable<GsmDevice> availableDevices = new GsmAdapter().Devices;
            // Takes the last device whose port is not COM3 (any case); for COM1, COM3, COM5 it
            // picks COM5.
            var lastDevice = availableDevices.Where(f => !string.Equals(f.Port, "COM3",
                                 StringComparison.InvariantCultureIgnoreCase)).LastOrDefault();

            // A null device or an empty port counts as nothing detected.
            if (lastDevice != null && lastDevice.Port != "")
            {
                SelPort = lastDevice.Port;
            }
            else
            {
                tqpOlFUU63.Show(Resource1.Not_Detect_FindSomePort, Resource1.Alert,
                    GenericMessageBoxButton.Ok);
            }
        }

        private void PreviewKeyDownTelegram(KeyEventArgs e)
        {
            // Only Return starts sign-in; other keys are ignored.
            if (e.Key == Key.Return)
            {
                SignInTelegram();
            }
        }

        #endregion

        #endregion
    }
}
