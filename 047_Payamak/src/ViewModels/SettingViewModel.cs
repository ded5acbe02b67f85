/*
 * Settings screen view model that fills the baud-rate and email-server choice lists, loads stored
 * settings, and tracks the Telegram sign-in state. The constructor builds the lists, calls
 * LoadSettings and subscribes to navigation changes and to static KernelDesign Telegram events.
 * The kernel events all funnel into two status paths. Auth and connection changes go through
 * OnTelegramAuthorizationStateChanged, which refreshes the enabled flags and the status text. User
 * and chat count updates are cached and rendered by UpdateTelegramChatStatus.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Mail;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows;
using System.Net;

using GalaSoft.MvvmLight.Command;
using Sms.Design.Views;
using Calbevan.Loger;
using MvvmValidation;
using Sms.Common;
using Sms.DAL;
using Sms.Design.NavigationService;
using Sms.Controls;
using Calbevan.Telegram.Core;
using Sms.Design.DialogService;

using Calbevan.Analytics;

namespace Sms.Design.ViewModels
{
    public partial class SettingViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        #region Task
        private readonly FrameNavigationService _frameNavigationService;
        private readonly IMessageBoxService messageBoxService;
        /// <summary>
        /// Last user and chat counts reported by the kernel events, cached so that either event
        /// alone can format a text showing both counts.
        /// </summary>
        private int _currentUsersCount;
        private int _currentChatsCount;
        private string _text1;
        private string _text2;
        private string _text3;
        private bool _flag1;
        private bool _flag2;
        private bool _flag3;
        private bool _flag4;
        private string _text4;
        private string _text5;
        private string _text6;
        private bool _flag5;
        private bool _flag6;
        private bool _flag7;
        private string _text7;
        private string _text8;
        private bool _flag8;
        private object _value1;
        private string _text9;
        private string _text10;
        private string _text11;
        private string _text12;
        private string _text13;
        private string _text14;
        private bool _flag9;
        private string _text15;
        private string _text16;
        private string _emptyText1 = "";
        private string _text17;
        private string _emptyText2 = "";
        private bool _flag10;
        private bool _flag11;
        private bool _flag12;
        private bool _flag13;
        private WebClient _webClient;
        private int _counter = 0;
        /// <summary>
        /// Default value held for the Telegram country code before any settings are loaded.
        /// </summary>
        private string _telegramCountryCode = "+98";
        private string _text18;
        private string _text19;
        private ObservableCollection<clsServieceProvider> _lstTmpServiceProvider;
        private ObservableCollection<clsServieceProvider> _lstServiceProvider;
        private ObservableCollection<ListItem> _listItems1;
        private ObservableCollection<ListItem> _listItems2;
        private ObservableCollection<ListItem> _listItems3;
        private RelayCommand _command1;
        private RelayCommand _command2;
        private RelayCommand _command3;
        private RelayCommand _command4;
        private RelayCommand _command5;
        private RelayCommand<KeyEventArgs> _keyCommand;
        private RelayCommand _command6;
        private RelayCommand _command7;
        private RelayCommand _command8;
        private RelayCommand _command9;
        private string _text20;
        /// <summary>
        /// Cleared and acted on only in OnTelegramAuthorizationStateChanged. While true, reaching
        /// WaitPhoneNumber or LoggingOut triggers one resend of the phone number.
        /// </summary>
        private bool _resendPhoneNumberPending = false;
        private string _text21;

        #endregion

        #region Contructor
        public SettingViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {
            // Paired with the end log below to time construction. The end log is written even when
            // the try block fails.
            Log.Instance.WriteNew(LogMesssageType.Debug, "Create setting", "Time");
            // Any exception is logged and swallowed, so a failure leaves the later steps undone,
            // such as the remaining list items, LoadSettings or the kernel subscriptions.
            try
            {

                this.messageBoxService = messageBoxService;

                this._frameNavigationService = navigationService;
                navigationService.PropertyChanged += NavigationService_PropertyChanged;

                // Each baud item uses the same resource string for Content and Value, so a
                // selection yields the displayed text rather than a number.
                BoudRateList = new ObservableCollection<ListItem>();

                ListItem itm1200 = new ListItem() { Content = Res.StrB1200, Value = Res.StrB1200 };
                BoudRateList.Add(itm1200);
                ListItem itm2400 = new ListItem() { Content = Res.StrB2400, Value = Res.StrB2400 };
                BoudRateList.Add(itm2400);
                ListItem itm4800 = new ListItem() { Content = Res.StrB4800, Value = Res.StrB4800 };
                BoudRateList.Add(itm4800);
                ListItem itm9600 = new ListItem() { Content = Res.StrB9600, Value = Res.StrB9600 };
                BoudRateList.Add(itm9600);
                ListItem itm14400 = new ListItem() { Content = Res.StrB14400, Value = Res.StrB14400 };
                BoudRateList.Add(itm14400);
                ListItem itm19200 = new ListItem() { Content = Res.StrB19200, Value = Res.StrB19200 };
                BoudRateList.Add(itm19200);
                ListItem itm38400 = new ListItem() { Content = Res.StrB38400, Value = Res.StrB38400 };
                BoudRateList.Add(itm38400);
                ListItem itm43000 = new ListItem() { Content = Res.StrB43000, Value = Res.StrB43000 };
                BoudRateList.Add(itm43000);
                ListItem itm56000 = new ListItem() { Content = Res.StrB56000, Value = Res.StrB56000 };
                BoudRateList.Add(itm56000);
                ListItem itm57600 = new ListItem() { Content = Res.StrB57600, Value = Res.StrB57600 };
                BoudRateList.Add(itm57600);
                ListItem itm115200 = new ListItem() { Content = Res.StrB115200, Value = Res.StrB115200 };
                BoudRateList.Add(itm115200);
                ListItem itm128000 = new ListItem() { Content = Res.StrB128000, Value = Res.StrB128000 };
                BoudRateList.Add(itm128000);
                ListItem itm256000 = new ListItem() { Content = Res.StrB256000, Value = Res.StrB256000 };
                BoudRateList.Add(itm256000);
                ListItem itm921600 = new ListItem() { Content = Res.StrB921600, Value = Res.StrB921600 };
                BoudRateList.Add(itm921600);

                EmailServerList = new ObservableCollection<ListItem>();

                // Unlike the baud list, email server items carry integer values, 1 and 2, to
                // identify the choice.
                ListItem itm587 = new ListItem() { Content = Res.StrPort_587, Value = 1 };
                EmailServerList.Add(itm587);

                ListItem itemGmail = new ListItem() { Content = "Gmail", Value = 2 };
                EmailServerList.Add(itemGmail);

                LoadSettings();

                // These are static events, subscribed after LoadSettings has run. Their handlers
                // read KernelDesign.Instance rather than their event arguments.
                KernelDesign.OnAuthorizationStateChange += OnTelegramAuthorizationStateChanged;
                KernelDesign.OnConnectionStateChange += OnTelegramConnectionStateChanged;
                KernelDesign.OnTLUpdateChatChange += OnTelegramChatsUpdated;
                KernelDesign.OnTLUpdateUserChange += OnTelegramUsersUpdated;

            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, GetType().Name, ex);
            }
            Log.Instance.WriteNew(LogMesssageType.Debug, "Create settings end", "Time");

        }

        /// <summary>
        /// A connection change carries no auth data of its own, so it reuses the auth handler with
        /// null, which ignores its argument.
        /// </summary>
        private void OnTelegramConnectionStateChanged(EventArgTLConnectionState e) => OnTelegramAuthorizationStateChanged(null);

        private void OnTelegramUsersUpdated(EventArgTLUserUpdate e)
        {
            _currentUsersCount = e.UsersCount;
            UpdateTelegramChatStatus();
        }
        /// <summary>
        /// Writes the counts text only when the kernel is both Authorized and Connected; otherwise
        /// the counts stay cached and the text is left alone. Example: 12 users and 5 chats format
        /// StrTelegramChatStatusDesc with 12 and 5.
        /// </summary>
        private void UpdateTelegramChatStatus()
        {
            if (KernelDesign.Instance.AuthStatus == Calbevan.Telegram.Core.enTelegramAuthStatus.Authorized && KernelDesign.Instance.Status == Calbevan.Telegram.Core.enTelegramStatus.Connected)
            {
                StringTextTelegramStatusDesc = string.Format(Sms.Design.Language.Strings.StrTelegramChatStatusDesc, _currentUsersCount, _currentChatsCount);
            }
        }
        private void OnTelegramChatsUpdated(EventArgTLChatUpdate e)
        {
            _currentChatsCount = e.ChatCount;
            UpdateTelegramChatStatus();
        }


        /// <summary>
        /// Runs on any property change of the navigation service. Settings are reloaded whenever
        /// the current page is Setting, which can happen more than once per visit.
        /// </summary>
        private void NavigationService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var frame = sender as FrameNavigationService;
            if (frame?.CurrentPage == Sms.Design.NavigationService.Views.Setting)
            {
                LoadSettings();
            }
        }

        private void OnTelegramAuthorizationStateChanged(EventArgTLAuthorizationState e)
        {
            // Button states are refreshed first, so they stay current even when the disconnected
            // branch below returns early.
            UpdateTelegramSignInState();

            // While disconnected or reconnecting, only the disconnect text is shown and the auth
            // switch is skipped.
            if (KernelDesign.Instance.Status == Calbevan.Telegram.Core.enTelegramStatus.Disconnected || KernelDesign.Instance.Status == Calbevan.Telegram.Core.enTelegramStatus.Reconnect)
            {
                StringTextTelegramStatusDesc = Sms.Design.Language.Strings.StrTgStatusTextDisconnect;
                return;
            }

            // Status is read from the kernel singleton, since the event argument may be null when
            // called from the connection handler.
            var authStatus = KernelDesign.Instance.AuthStatus;

            switch (authStatus)
            {
                case Calbevan.Telegram.Core.enTelegramAuthStatus.Authorized:
                    // Shows the sent-phone-number text with the current phone number in
                    // parentheses, then runs the authorized follow-up.
                    StringTextTelegramStatusDesc = string.Format("{0}({1})", Sms.Design.Language.Strings.StrTgStatusTextSentPhonenumber, SignInTelegramPhoneNumber);
                    OnTelegramAuthorized();
                    break;
                case Calbevan.Telegram.Core.enTelegramAuthStatus.WaitPhoneNumber:
                case Calbevan.Telegram.Core.enTelegramAuthStatus.LoggingOut:
                    StringTextTelegramStatusDesc = Sms.Design.Language.Strings.StrTgStatusTextLogoutProgress;
                    // This only replaces the logout text if the kernel now reports Authorized and
                    // Connected.
                    UpdateTelegramChatStatus();
                    if (!_resendPhoneNumberPending) return;
                    // The flag is cleared before sending, so the resend happens once even if the
                    // status returns here again.
                    _resendPhoneNumberPending = false;
                    SendTelegramPhoneNumber(true);
                    break;
                case Calbevan.Telegram.Core.enTelegramAuthStatus.WaitCode:
                    StringTextTelegramStatusDesc = Sms.Design.Language.Strings.StrTgStatusTextSentCode;
                    break;
                case Calbevan.Telegram.Core.enTelegramAuthStatus.WaitOtherDeviceConfirm:
                    StringTextTelegramStatusDesc = Sms.Design.Language.Strings.StrTelegramAuthWaitOtherDeviceConfirm;
                    break;
                case Calbevan.Telegram.Core.enTelegramAuthStatus.WaitPassword:
                    StringTextTelegramStatusDesc = Sms.Design.Language.Strings.StrLoginTextStep3;
                    break;
                case Calbevan.Telegram.Core.enTelegramAuthStatus.WaitRegistration:
                    StringTextTelegramStatusDesc = Sms.Design.Language.Strings.StrTelegramAuthWaitRegistration;
                    break;
                // None clears the text. Statuses not listed leave the previous text in place.
                case Calbevan.Telegram.Core.enTelegramAuthStatus.None:
                    StringTextTelegramStatusDesc = string.Empty;
                    break;
                default:
                    break;
            }
        }

        private void UpdateTelegramSignInState()
        {
            SignInTelegramCodeEnabled = KernelDesign.Instance.AuthStatus == Calbevan.Telegram.Core.enTelegramAuthStatus.WaitCode;
            SignInTelegramLogoutEnabled = KernelDesign.Instance.AuthStatus == Calbevan.Telegram.Core.enTelegramAuthStatus.Authorized;
            // Equivalent to: enabled when the status is WaitCode and no resend timer is running,
            // or when it is WaitOtherDeviceConfirm or WaitRegistration. Example: WaitCode with the
            // timer running gives false, WaitCode without it gives true, and Authorized gives
            // false.
            SignInTelegramPhoneEnabled = !((KernelDesign.Instance.AuthStatus != Calbevan.Telegram.Core.enTelegramAuthStatus.WaitCode || SignInTelegramResendPhoneTimer) && KernelDesign.Instance.AuthStatus != Calbevan.Telegram.Core.enTelegramAuthStatus.WaitOtherDeviceConfirm) || KernelDesign.Instance.AuthStatus == Calbevan.Telegram.Core.enTelegramAuthStatus.WaitRegistration;
        }
        #endregion
    }
}
