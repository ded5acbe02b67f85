/*
 * Drives the Telegram and voice-service parts of the settings screen. Sign-in and sign-out talk to
 * a separate Telegram process through IPCClientManager and record the phone number in application
 * settings. Downloading the Telegram service keeps a WebClient in the shared client field:
 * progress events feed the bound progress value, and the completion handler clears the field and
 * starts UpdateSoftware on a new thread. Installing runs the same downloaded file silently and
 * turns its exit code into status text.
 */
using GalaSoft.MvvmLight;
using MvvmValidation;
using FastReport;
using Sms.BLL;
using Sms.BLL.Addition_Classes;
using Sms.BLL.Telegram;
using Sms.BLL.Templates;
using Sms.Common;
using Sms.Common.AppWide;
using Sms.Common.Naming;
using Sms.Common.Tools;
using Sms.Common.Urls;
using Sms.Controls.AppWide;
using Sms.DAL;
using Sms.Design.AppWide;
using Sms.Design.DialogService;
using Sms.Design.AppWide.AppWideProperts;
using GalaSoft.MvvmLight.Command;
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using Sms.BLL.Awards;
using Sms.BLL.HtmlEditor;
using Sms.BLL.Models.HtmlEditor;
using Sms.Design.AppWide.ViewModels.ViewModelsLogic;
using System.IO;
using System.Windows.Media.Converters;
using Application = System.Windows.Application;
using Sms.Common.AppWide.Permissions;
using Sms.Common.Dispatcher;
using Sms.Design.Services;
using Sms.Design.Views;
using System.Diagnostics;
using System.Media;
using System.Windows.Threading;
using Brushes = System.Windows.Media.Brushes;
using Button = System.Windows.Controls.Button;
using Clipboard = System.Windows.Clipboard;
using CommandManager = System.Windows.Input.CommandManager;
using Control = System.Windows.Controls.Control;
using DataFormats = System.Windows.DataFormats;
using Message = Sms.BLL.Messaging.Message;
using UserControl = System.Windows.Controls.UserControl;
using Size = System.Windows.Size;
using RelayCommand = GalaSoft.MvvmLight.Command.RelayCommand;
using Sms.Controls;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Net;
using Form = System.Windows.Forms.Form;
using Calbevan.Loger;
using System.Threading;
using Calbevan.Communication.IPC;
using System.Windows.Controls.Primitives;
using Label = System.Windows.Controls.Label;

namespace Sms.Design.ViewModels
{
    public partial class SettingViewModel : ViewModelBase
    {
        /// <summary>
        /// Sends the code in telegramSignInCode over IPC, then moves the screen into its
        /// code-entered state and disables the code input.
        /// </summary>
        private void TelegramSignInCode()
        {
            try
            {
                IPCClientManager.Send(new IPCMessage("TelegramSignInCode", telegramSignInCode));
            }
            catch (Exception exception)
            {
                // A failed send is only logged. The status and enabled flags below are still
                // updated, so the screen moves on even if the code never reached the service.
                Log.SaveDetailedLog(new Exception(), LogMesssageType.Error, exception);
            }

            StringTextTelegramStatusDesc = Resources.TelegramLoginStateCode;
            SignInTelegramCodeEnabled = false;
            isAddTelegramVisible = true;
        }

        /// <summary>
        /// Logs out through IPC, then clears the stored phone number and the status text. An IPC
        /// failure is logged and does not stop the local cleanup.
        /// </summary>
        private void TelegramSignOut()
        {
            try
            {
                IPCClientManager.Send(new IPCMessage("TelegramLogOut"));
            }
            catch (Exception exception)
            {
                Log.SaveDetailedLog(new Exception(), LogMesssageType.Error, exception);
            }

            // The view-model property must be cleared first, because SignInCodeMessage copies
            // SignInTelegramPhoneNumber into the settings and saves. Without this line, the old
            // number would be written back.
            SignInTelegramPhoneNumber = null;
            Properties.Settings.Default.TelegramPhoneNumber = null;
            // Passing true saves and reloads the settings without showing the success dialog.
            SignInCodeMessage(true);
            StringTextTelegramStatusDesc = "";
            SignInTelegramCodeEnabled = false;
        }

        /// <summary>
        /// Copies the current phone number into application settings, saves them and reloads the
        /// BLL Telegram settings. hideMessage only suppresses the success dialog. The error dialog
        /// is shown whenever any of these steps throws.
        /// </summary>
        private void SignInCodeMessage(bool hideMessage)
        {
            try
            {
                Properties.Settings.Default.TelegramPhoneNumber = SignInTelegramPhoneNumber;
                Properties.Settings.Default.Save();
                SettingBll.ReloadTelegramSetting();
                if (!hideMessage)
                {
                    messageBoxService.ShowMessage(Resources.WasSuccessfullyAdded, Resources.TelegramRegister, GenericMessageBoxButton.Ok);
                }
            }
            catch (Exception exception)
            {
                Log.SaveDetailedLog(new Exception(), LogMesssageType.Error, exception);
                messageBoxService.ShowMessage(Resources.WasNotAddedSuccessfull, Resources.Error, GenericMessageBoxButton.Ok);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DownloadTelegramService()
        {
            // A non-null client is the signal IsDownloadNotRunning uses for a download in
            // progress. The handlers are attached before DownloadFileAsync so no event is missed.
            client = new WebClient();
            client.DownloadProgressChanged += OnDownloadProgressChanged;
            client.DownloadFileCompleted += OnDownloadFileCompleted;

            DirectoryInfo directoryInfo = Directory.GetParent(SettingBll.GetApplicationSetupDirectory);
            // The target folder comes from a setting in which %SetupParent% is replaced by the
            // parent of the setup directory. For example, a setup directory of C:\App\Setup and a
            // setting of %SetupParent%\Tg give C:\App\Tg.
            string directoryPath = Properties.Settings.Default.TelegramServiceDirectory.Replace("%SetupParent%", directoryInfo.FullName);
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            // DownloadFileAsync returns at once. Progress and completion then arrive through the
            // two handlers. The file name matches the one InstallTelegramService starts.
            client.DownloadFileAsync(new Uri(Properties.Settings.Default.TelegramServiceUrl), directoryPath + @"\Telegram.net6.0.exe");
            StringTelegramDownloadDesc = Resources.DownloadStarting;
        }

        /// <summary>
        /// True once OnDownloadFileCompleted has cleared client, or before any download has
        /// started.
        /// </summary>
        private bool IsDownloadNotRunning()
        {
            return client == null;
        }

        /// <summary>
        /// Created lazily on first access and cached. It is enabled only while
        /// IsTelegramServiceFileExists returns true.
        /// </summary>
        public RelayCommand DownloadDotNetCommand =>
            _downloadDotNetCommand ?? (_downloadDotNetCommand = new RelayCommand(DownloadDotNet, IsTelegramServiceFileExists));

        /// <summary>
        /// An error is checked first, so a failed download reports its message even if it was also
        /// cancelled. UpdateSoftware runs on its own thread, so this handler returns without
        /// waiting for it.
        /// </summary>
        private void OnDownloadFileCompleted(object e, AsyncCompletedEventArgs result)
        {
            if (result.Error != null)
            {
                StringTelegramDownloadDesc = Resources.SomeProblemsSeeTheLogs + result.Error.Message;
            }
            else if (result.Cancelled)
            {
                StringTelegramDownloadDesc = Resources.DownloadCanceled;
            }
            else
            {
                StringTelegramDownloadDesc = Resources.TelegramDownloadedSuccessfully;
                new Thread(UpdateSoftware).Start();
            }

            // Cleared on every outcome, which re-enables anything guarded by IsDownloadNotRunning.
            client = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InstallTelegramService()
        {
            // Builds the same folder path as DownloadTelegramService, so it starts the file that
            // method saved.
            DirectoryInfo directoryInfo = Directory.GetParent(SettingBll.GetApplicationSetupDirectory);
            string directoryPath = Properties.Settings.Default.TelegramServiceDirectory.Replace("%SetupParent%", directoryInfo.FullName);
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            Process setupProcess;

            // Runs the installer with /verysilent, without the shell and with no window. Output is
            // not captured, so the exit code is the only result read.
            setupProcess = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = directoryPath + @"\Telegram.net6.0.exe",
                    Arguments = "/verysilent",
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardOutput = false
                }
            };

            if (setupProcess != null)
            {
                StringTelegramDownloadDesc = Resources.InstallingTelegramService;
                setupProcess.Start();
                // WaitForExit blocks the calling thread until the installer ends, so the status
                // text below changes only after installation.
                setupProcess.WaitForExit();
                StringTelegramDownloadDesc = Resources.TelegramServiceInstallFinished;
                setupProcess.WaitForExit();
                int exitCode = setupProcess.ExitCode;

                // Exit code 0 gives the success text. 1641 and 3010 share one message, and 1603
                // and 5101 share another. Any code not listed leaves the
                // TelegramServiceInstallFinished text in place.
                switch (exitCode)
                {
                    case 0:
                        StringTelegramDownloadDesc = Resources.UpdateCompletedSuccessfully;
                        break;
                    case 1641:
                    case 3010:
                        StringTelegramDownloadDesc = Resources.SoftwareUpdateHasBeen;
                        break;
                    case 5100:
                        StringTelegramDownloadDesc = Resources.SoftwareRequirementsUpdate;
                        break;
                    case 1602:
                        StringTelegramDownloadDesc = Resources.UpdateWasCancelledByUser;
                        break;
                    case 1603:
                    case 5101:
                        StringTelegramDownloadDesc = Resources.ThereWasAProblemDuringTheSoftwareUpdate;
                        break;
                    case 1642:
                        StringTelegramDownloadDesc = Resources.UpdateCouldNotBeApplied;
                        break;
                }
            }
            else
            {
                StringTelegramDownloadDesc = Resources.FailedUpdateTelegramReport;
            }
        }

        /// <summary>
        /// Bound to the download progress bar. Each set raises change notification, even when the
        /// value is unchanged.
        /// </summary>
        public int TelegramDownloadProgressValue
        {
            get
            {
                return _telegramDownloadProgressValue;
            }
            set
            {
                _telegramDownloadProgressValue = value;
                RaisePropertyChanged("TelegramDownloadProgressValue");
            }
        }

        public string StringTelegramDownloadPercent
        {
            get => stringTextProgress;
            set
            {
                // The setter appends the percent sign, so assigning "45" stores "45%". Assigning
                // the getter's value back would give "45%%".
                stringTextProgress = value + "%";
                RaisePropertyChanged("StringTelegramDownloadPercent");
            }
        }
        public string StringTelegramDownloadDesc
        {
            get => stringDownloadNet;
            set
            {
                stringDownloadNet = value;
                RaisePropertyChanged("StringTelegramDownloadDesc");
            }
        }

        /// <summary>
        /// Only the numeric progress value is updated here. StringTelegramDownloadPercent is not
        /// set by this handler.
        /// </summary>
        private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            TelegramDownloadProgressValue = e.ProgressPercentage;
        }

        /// <summary>
        /// Returns false when signInCodeMessage is null, or when it or any of the user, last name,
        /// user id, API id or user name fields is an empty string. Otherwise it returns true.
        /// </summary>
        private bool IsTelegramSettingValid()
        {
            if (signInCodeMessage == null || signInCodeMessage.ToString() == "" || telegramUser.ToString() == "" ||
                telegramUserLastName == "" || telegramUserId == "" || telegramApiId == "" || telegramUserName == "")
            {
                return false;
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveTelegramSetting()
        {
            try
            {
                Properties.Settings.Default.TelegramUser = telegramUser;
                Properties.Settings.Default.TelegramUserLastName = telegramUserLastName;
                // The user id is passed through NumberTools.ToEnglishDigits before it is stored.
                Properties.Settings.Default.TelegramUserId = NumberTools.ToEnglishDigits(telegramUserId, true);
                Properties.Settings.Default.TelegramApiHash = telegramApiHash;
                Properties.Settings.Default.TelegramUserName = telegramUserName;
                // int.Parse throws on a non-numeric value or one outside Int32 range. The catch
                // below then reports failure before Save runs, but the settings already assigned
                // above stay changed in memory.
                Properties.Settings.Default.TelegramApiId = int.Parse(telegramApiId);
                Properties.Settings.Default.TelegramUserAuthorized = telegramUserAuthorized;
                Properties.Settings.Default.Save();
                // Reloading after Save lets SettingBll see the new Telegram values.
                SettingBll.ReloadTelegramSetting();
                messageBoxService.ShowMessage(Resources.WasSuccessfullyAdded, Resources.TelegramRegister, GenericMessageBoxButton.Ok);
            }
            catch (Exception exception)
            {
                Log.SaveDetailedLog(new Exception(), LogMesssageType.Error, exception);
                messageBoxService.ShowMessage(Resources.WasNotAddedSuccessfull, Resources.Error, GenericMessageBoxButton.Ok);
            }
        }

        /// <summary>
        /// Created lazily and cached. It runs setVoiceSettingToDB and is enabled according to
        /// IsValid.
        /// </summary>
        public RelayCommand SaveVoiceServiceCommand => _saveVoiceServiceCommand ?? (_saveVoiceServiceCommand = new RelayCommand(setVoiceSettingToDB, IsValid));

        /// <summary>
        /// Returns false when toleranceTime or callinterval equals an empty string, or productcode
        /// is null or empty. Every other case returns dataisValid, which is always true.
        /// </summary>
        private bool IsVoiceServiceValid()
        {
            bool dataisValid = true;
            if (toleranceTime == "" || callinterval == "" || productcode == null || productcode == "")
            {
                return false;
            }
            else
            {
                return dataisValid;
            }
        }
    }
}
