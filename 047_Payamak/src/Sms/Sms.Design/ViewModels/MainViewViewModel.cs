/*
 * Backs the main page with user details, account and charge texts, SMS status and type
 * percentages, and four reminder lists (birthday, loan, cheque, factor). The constructor loads the
 * profile and the first reminder tab, subscribes MainPageRefresh to
 * CommonEvents.OnMainPageRefreshNeed and runs a full refresh. The Get* methods compute values into
 * backing fields without raising change notifications. The matching Show* methods then copy those
 * fields through the public properties so bindings are told. The reminder commands reload lists
 * from DataAccess, check that a text pattern is configured, ask for confirmation and queue
 * messages through TextAndVoiceMessage.SaveMessageInQueue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Calbevan.Loger;
using Sms.Common;
using Sms.Common.Lock;
using Sms.DAL;
using Sms.DAL.DordeLio;
using Sms.DAL.FenvoBex;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using Sms.Design.Helper;
using CommonEvents = Sms.Common.CommonEvents;

namespace Sms.Design.ViewModels
{
    using Views = Sms.Design.NavigationService.Views;
    /// <summary>
    /// View model for the main window; it inherits RaisePropertyChanged from MvvmLight's
    /// ViewModelBase, which every notifying setter below uses.
    /// </summary>
    public class MainViewViewModel : ViewModelBase
    {
        #region Private Field

        private BackgroundWorker bgwGetInfo;
        /// <summary>
        /// Created in the constructor and used by GetServiceText and GetSmsStatus to query the SMS
        /// account with the stored User, Pass and provider settings.
        /// </summary>
        private CalbevanService CalbevanService;
        /// <summary>
        /// VoiceMessage instance, read only in GetServiceText to fetch the voice credit into
        /// chargeVoice.
        /// </summary>
        private VoiceMessage FenvoBex;

        private readonly FrameNavigationService _navigationService;
        private readonly IMessageBoxService _messageBoxService;

      


        /// <summary>
        /// UserAvatar and UserName are set once in the constructor; their properties raise no
        /// change notification.
        /// </summary>
        private ImageSource _UserAvatar;
        private string _UserName;
        private string _AppVersion;
        /// <summary>
        /// Display strings for the account panel; GetServiceText and GetSimcardCharge write them
        /// directly, and ShowServiceText republishes them through the properties or blanks them.
        /// </summary>
        private string _RemainOfChargeTextService;
        private string _TimeOfLicenceTextService;
        private string _LineNumTextService;
        private string _SumOfChargeToNowTextService;
        private string _RemainOfChargeVoiceService;
        private string _RemainOfChargeSimcard;
        private string _LineNumSimcard;

        /// <summary>
        /// Percentages as strings, filled by GetSmsStatus and GetSmsTypes and pushed to the view by
        /// ShowSmsStatus and ShowSmsTypes.
        /// </summary>
        private string _SmsStatusMokhaberat;
        private string _SmsStatusSend;
        private string _SmsStatusNotSend;
        private string _SmsStatusUnknown;
        private string _SmsTypeNormal;
        private string _SmsTypeMatch;
        private string _SmsTypeOperationAndAutoAnswer;
        private string _SmsTypeScheduling;

        /// <summary>
        /// One visibility flag and one list per reminder tab; ShowReminders sets the tab's four
        /// flags so that exactly one is Visible, and ShowReminderList publishes all eight fields.
        /// </summary>
        private Visibility _ShowBirthDayReminderList;
        private List<spGetBirthdayReminderList_Result> _BirthDayReminderList;

        private Visibility _ShowLoanReminderList;
        private List<spGetLoanReminderList_Result> _LoanReminderList;

        private Visibility _ShowChequeReminderList;
        private List<spGetChequeReminderList_Result> _ChequeReminderList;

        private Visibility _ShowFactorReminderList;
        private List<spGetFactorReminderList_Result> _FactorReminderList;

        #endregion

        #region Commands


        private RelayCommand<Views> _navigateToCommand;
        /// <summary>
        /// Navigates to the view passed as the command parameter; SendMessage needs the SendMessage
        /// feature, all other views are always allowed.
        /// </summary>
        public RelayCommand<Views> NavigateToCommand
        {
            get
            {
                return _navigateToCommand
                       ?? (_navigateToCommand = new RelayCommand<Views>(
                           e =>
                           {
                               // The execute body repeats the CanExecute check, so a call that
                               // bypasses CanExecute still cannot open SendMessage without access.
                               if (e == Views.SendMessage && (!Features.CheckAccess(enumFeatures.SendMessage)))
                               {
                                   return;
                               }
                               _navigationService.NavigateTo(e);
                           }, page => page != Views.SendMessage || (page == Views.SendMessage && Features.CheckAccess(enumFeatures.SendMessage))));
            }
        }


        private RelayCommand _ShutDownCommand;
        /// <summary>
        /// Asks for confirmation; on Ok it calls DataAccess.UpdateSmsService first and then ends
        /// the process with exit code 0, so the update runs before shutdown.
        /// </summary>
        public RelayCommand ShutDownCommand
        {
            get
            {
                return _ShutDownCommand
                       ?? (_ShutDownCommand = new RelayCommand(
                           () =>
                           {
                               // Any result other than Ok, including a closed box, leaves the
                               // application running.
                               var result = _messageBoxService.Show(Design.Helper.Language.TextDictionary.ShutDown, "",
                                   GenericMessageBoxButton.OkCancel);
                               if (result == GenericMessageBoxResult.Ok)
                               {
                                   DataAccess.UpdateSmsService();
                                   Application.Current.Shutdown(0);
                               }
                               else
                               {
                                   return;
                               }
                           }));
            }
        }



        private RelayCommand<int> _ShowReminderCommand;
        /// <summary>
        /// The int parameter is the reminder tab number; 1 birthday, 2 loan, 3 cheque, 4 factor, as
        /// handled in ShowReminders.
        /// </summary>
        public RelayCommand<int> ShowReminderCommand
        {
            get
            {
                return _ShowReminderCommand
                       ?? (_ShowReminderCommand = new RelayCommand<int>(
                           e =>
                           {
                               // Order matters: ShowReminders loads the tab's list and flags into
                               // the backing fields, and ShowReminderList then raises
                               // notifications for them; reversing the calls would publish the
                               // previous state.
                               ShowReminders(e);
                               
                               ShowReminderList(e);
                           }));
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Both services are injected; the two web-service clients are created here and reused by
        /// every later refresh.
        /// </summary>
        public MainViewViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {
            CalbevanService = new CalbevanService();
            FenvoBex = new VoiceMessage();
            _navigationService = navigationService;
            _messageBoxService = messageBoxService;
            // Read from the WinForms Application class, which reports the assembly's product
            // version; set on the field, so no notification is raised.
            _AppVersion = System.Windows.Forms.Application.ProductVersion;

            // Called outside the try block, so an exception from this call is not caught here; a
            // null user, however, fails on user.Name inside the try and is only logged, leaving
            // the name and avatar unset.
            var user = DataAccess.GetUserProfile(Settings.Default.UserId);

            try
            {
                UserName = user.Name;
                // The stored picture is cast to a byte array and decoded through a MemoryStream;
                // without one, the composite_avatarGreen application resource is used, and a
                // missing resource throws and is logged.
                var hasPicture = user.Picture != null;

                if (hasPicture)
                {
                    var image = new BitmapImage();
                    // BitmapImage reads the image from StreamSource between BeginInit and EndInit.
                    var ms = new MemoryStream((Byte[])user.Picture);
                    image.BeginInit();
                    image.StreamSource = ms;
                    image.EndInit();
                    UserAvatar = image;
                }
                else
                {
                    UserAvatar = (ImageSource)Application.Current.FindResource("composite_avatarGreen");
                }
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, exception);
            }

            // Birthday starts visible and the others hidden, matching tab 1 loaded just below.
            ShowBirthDayReminderList = Visibility.Visible;
            ShowLoanReminderList = Visibility.Hidden;
            ShowChequeReminderList = Visibility.Hidden;
            ShowFactorReminderList = Visibility.Hidden;
            // جهت نمایش یاداورهای مشترکین در صفحه اصلی
            ShowReminders(1);
            // جهت نمایش لیست یاداورهای مشترکین در صفحه اصلی
            ShowReminderList(1);


            // Subscribing before the first refresh means later refresh requests reach
            // MainPageRefresh with an enumRefreshMainPageType naming what to reload.
            CommonEvents.OnMainPageRefreshNeed += MainPageRefresh;
            // Initial full load: All satisfies both branches of MainPageRefresh, so account texts,
            // simcard charge, status and type percentages are all fetched.
            MainPageRefresh(enumRefreshMainPageType.All);
        }

        #endregion
        #region Private Method

        /// <summary>
        /// Chooses what to reload from the refresh kind; each Get* call runs here, and its Show*
        /// partner is queued with Dispatcher.BeginInvoke so property notifications are raised on
        /// the application's dispatcher.
        /// </summary>
        private void MainPageRefresh(enumRefreshMainPageType e)
        {
            try
            {
                // Simcard-related kinds and All reload only the simcard charge; ShowServiceText
                // republishes every account text, not just that one.
                if (e == enumRefreshMainPageType.SimcardCharge || e == enumRefreshMainPageType.All ||
                    e == enumRefreshMainPageType.SimcardChanged || e == enumRefreshMainPageType.SettingsChanged)
                {
                    GetSimcardCharge();
                    // BeginInvoke posts and returns at once; GetSimcardCharge has already
                    // finished, so the queued ShowServiceText sees the new value.
                    Application.Current.Dispatcher.BeginInvoke(new Action(ShowServiceText));
                }

                // For All, both blocks run, so ShowServiceText is queued twice; the second run
                // publishes the texts after GetServiceText has refreshed them.
                if (e == enumRefreshMainPageType.GetServiceText || e == enumRefreshMainPageType.All ||
                    e == enumRefreshMainPageType.SendMessage)
                {
                    GetServiceText();
                    Application.Current.Dispatcher.BeginInvoke(new Action(ShowServiceText));
                    GetSmsStatus();
                    Application.Current.Dispatcher.BeginInvoke(new Action(ShowSmsStatus));
                    GetSmsTypes();
                    Application.Current.Dispatcher.BeginInvoke(new Action(ShowSmsTypes));
                }
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, exception);
            }
        }

        /// <summary>
        /// Gathers SMS and voice account figures in three separate try blocks, so a failure in one
        /// lookup still lets the others and the formatting run with their default values.
        /// </summary>
        private void GetServiceText()
        {
            // Without ShowAccountInfo nothing is fetched and the fields keep their old values;
            // ShowServiceText blanks the display in that case anyway.
            if (!Features.CheckAccess(enumFeatures.ShowAccountInfo))
                return;

            string RemianChargeSms = null;
            // result starts at -6000, so when no SMS credentials are set or GetInfo throws, the -2
            // check below fails and the remaining-charge text is left as it was.
            long result = -6000, Charge = 0, chargeVoice = 0, creditA = 0, creditB = 0, chargeSimcard = 0;
            string lineNumber = "", infoA = "", infoB = "", infoC = "";
            int countA = 0, countB = 0, leaseRemain = 0;

            try
            {
                // Both the user name and the stored password must be non-empty; the password is
                // kept encrypted in settings and decrypted only for this call.
                if ((Settings.Default.User != "") && (Settings.Default.Pass != ""))
                {
                    string pass = Settings.Default.Pass;

                    pass = CommonFunc.Decrypt(pass, true);

                    result = CalbevanService.GetInfo(Settings.Default.User, pass,
                        Settings.Default.ServiceProviderName, Settings.Default.https, out Charge, out creditA, out creditB, out chargeSimcard,
                        out lineNumber, out countA, out infoA, out countB, out infoB, out infoC, out leaseRemain);
                    // Despite its name, RemianChargeSms carries the lineNumber out value; it stays
                    // null unless GetInfo returned normally.
                    RemianChargeSms = lineNumber;
                }
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, exception);
            }

            // The voice lookup has its own credentials and provider; httpsVoice is passed through
            // Convert.ToBoolean, so a value that cannot convert throws and is logged, leaving
            // chargeVoice at 0.
            try
            {
                if ((Settings.Default.UserVoice != "") && (Settings.Default.PassVoice != ""))
                {
                    FenvoBex.get_Creidt_cost(Settings.Default.UserVoice,
                        CommonFunc.Decrypt(Settings.Default.PassVoice, true), 
                        Settings.Default.VoiceServiceProviderName, Convert.ToBoolean(Settings.Default.httpsVoice),
                        out chargeVoice);
                }
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, exception);
            }

            try
            {
                // The line number is replaced only when GetInfo returned; otherwise the previous
                // text stays.
                if (RemianChargeSms != null)
                    _LineNumTextService = RemianChargeSms;

                // Charge is formatted only when GetInfo returned -2. The all-# pattern groups
                // thousands, e.g. 1234567 gives "1,234,567", while 0 gives an empty number so only
                // the currency word appears.
                if (result == -2)
                    _RemainOfChargeTextService = string.Format("{0:###,###,###,###}", Convert.ToDouble(Charge.ToString())) + " " + Helper.Language.TextDictionary.RealToman;

                // leaseRemain defaults to 0, so a failed or skipped lookup shows "0" followed by
                // the day word.
                _TimeOfLicenceTextService = leaseRemain.ToString() + " " + Helper.Language.TextDictionary.Day;

                // The sum-to-now text uses the chargeSimcard out value, formatted with the same
                // thousands pattern as the other charges.
                _SumOfChargeToNowTextService = string.Format("{0:###,###,###,###}", Convert.ToDouble(chargeSimcard.ToString())) + " " + Helper.Language.TextDictionary.RealToman;

                _RemainOfChargeVoiceService = string.Format("{0:###,###,###,###}", Convert.ToDouble(chargeVoice.ToString())) + " " + Helper.Language.TextDictionary.RealToman;
            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, e);
            }
        }

        /// <summary>
        /// Formats the simcard charge stored in settings rather than asking a service; the same
        /// feature check as GetServiceText applies.
        /// </summary>
        private void GetSimcardCharge()
        {
            if (!Features.CheckAccess(enumFeatures.ShowAccountInfo))
                return;

            try
            {
                _RemainOfChargeSimcard = string.Format("{0:###,###,###,###}", Convert.ToDouble(Settings.Default.ChargeOfSimcard)) + " " + Helper.Language.TextDictionary.RealToman;
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, exception);
            }
        }

        /// <summary>
        /// Runs on the dispatcher; assigning each backing field to its own property raises
        /// PropertyChanged so the view refreshes.
        /// </summary>
        private void ShowServiceText()
        {
            // With ShowAccountInfo every account text is published; without it all seven are set
            // to empty strings, so hidden data is also cleared from the backing fields.
            if (Features.CheckAccess(enumFeatures.ShowAccountInfo))
            {
                LineNumTextService = _LineNumTextService;
                RemainOfChargeTextService = _RemainOfChargeTextService;
                TimeOfLicenceTextService = _TimeOfLicenceTextService;
                SumOfChargeToNowTextService = _SumOfChargeToNowTextService;
                RemainOfChargeVoiceService = _RemainOfChargeVoiceService;
                LineNumSimcard = _LineNumSimcard;
                RemainOfChargeSimcard = _RemainOfChargeSimcard;
            }
            else
            {
                LineNumTextService = "";
                RemainOfChargeTextService = "";
                TimeOfLicenceTextService = "";
                SumOfChargeToNowTextService = "";
                RemainOfChargeVoiceService = "";
                LineNumSimcard = "";
                RemainOfChargeSimcard = "";
            }
        }

        /// <summary>
        /// Turns per-status message counts for the last month into percentages of the total, using
        /// indexes 1, 2, 0 and 8 of the returned array.
        /// </summary>
        private void GetSmsStatus()
        {
            try
            {
                DateTime now = DateTime.Now;
                // The window runs from one month before the first DateTime.Now read to a second
                // DateTime.Now read.
                DateTime fromDate = now.AddMonths(-1);
                DateTime toDate = DateTime.Now;
                int[] statusCounts = null;

                // statusCounts is passed by ref and must come back with at least nine entries; a
                // null or shorter array throws on indexing, is logged, and the old percentages
                // stay.
                CalbevanService.GetStauseMessage(Settings.Default.User, CommonFunc.Decrypt(Settings.Default.Pass, true),
                    Settings.Default.ServiceProviderName, Settings.Default.https, fromDate, toDate, ref statusCounts);

                // All nine counts form the total, but only four are shown, so the shown values can
                // add up to less than 100; e.g. counts 10, 60, 10 at indexes 0-2, 20 at index 5
                // and 0 elsewhere give total 100, Send 60, NotSend 10, Unknown 10, Mokhaberat 0.
                double total = statusCounts[0] + statusCounts[1] + statusCounts[2] + statusCounts[3] + statusCounts[4] +
                               statusCounts[5] + statusCounts[6] + statusCounts[7] + statusCounts[8];
                double Temp;
                // A zero total sets the factor to 0 so every percentage is 0 instead of a division
                // by zero; otherwise the factor is 100/total, e.g. total 200 gives 0.5.
                if (total != 0)
                {
                    Temp = 100 / total;
                }
                else
                {
                    Temp = 0;
                }

                // Mapping: index 1 to Send, 2 to NotSend, 0 to Unknown, 8 to Mokhaberat.
                double[] ArrSmsStatus = new double[]
                {
                    statusCounts[1] * Temp,
                    statusCounts[2] * Temp,
                    statusCounts[0] * Temp,
                    statusCounts[8] * Temp
                };

                // The {0} format uses the current culture and full double precision, so 1 out of 3
                // prints as 33.333333333333336, not a rounded value.
                _SmsStatusSend = string.Format("{0}", Convert.ToDouble(ArrSmsStatus[0]));
                _SmsStatusNotSend = string.Format("{0}", Convert.ToDouble(ArrSmsStatus[1]));
                _SmsStatusUnknown = string.Format("{0}", Convert.ToDouble(ArrSmsStatus[2]));
                _SmsStatusMokhaberat = string.Format("{0}", Convert.ToDouble(ArrSmsStatus[3]));
            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, e);
            }
        }

        /// <summary>
        /// Publishes the status percentages through the properties; queued from MainPageRefresh
        /// right after GetSmsStatus.
        /// </summary>
        private void ShowSmsStatus()
        {
            SmsStatusSend = _SmsStatusSend;
            SmsStatusNotSend = _SmsStatusNotSend;
            SmsStatusUnknown = _SmsStatusUnknown;
            SmsStatusMokhaberat = _SmsStatusMokhaberat;
        }

        /// <summary>
        /// Computes each SMS type's share of this month's messages from four DataAccess counts.
        /// </summary>
        private void GetSmsTypes()
        {
            try
            {
                double[] ArrSmsType;
                double Temp;                    

                // Each count is fetched here for the total and fetched again for the array, so
                // every type hits DataAccess twice per refresh.
                double sp = DataAccess.GetNormalSmsTypeInMonth() + DataAccess.GetMatchSmsTypeInMonth() + DataAccess.GetOperationAndAutoAnswerSmsTypeInMonth() + DataAccess.GetSchedulingSmsTypeInMonth();
                if (sp != 0)
                {
                    Temp = 100/sp;
                }
                else
                {
                    Temp = 0;
                }
                // Example: normal 30, match 10, operation 0, scheduling 10 gives sp 50, factor 2,
                // so 60, 20, 0 and 20; sp 0 gives all zeros.
                ArrSmsType = new double[]
                {
                    DataAccess.GetNormalSmsTypeInMonth()*Temp,
                    DataAccess.GetMatchSmsTypeInMonth()*Temp,
                    DataAccess.GetOperationAndAutoAnswerSmsTypeInMonth()*Temp,
                    DataAccess.GetSchedulingSmsTypeInMonth()*Temp
                };

                // Formatted with {0} like the status values, so fractions are printed unrounded in
                // the current culture.
                _SmsTypeNormal = string.Format("{0}", Convert.ToDouble(ArrSmsType[0]));
                _SmsTypeMatch = string.Format("{0}", Convert.ToDouble(ArrSmsType[1]));
                _SmsTypeOperationAndAutoAnswer = string.Format("{0}", Convert.ToDouble(ArrSmsType[2]));
                _SmsTypeScheduling = string.Format("{0}", Convert.ToDouble(ArrSmsType[3]));
            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, e);
            }
        }

        /// <summary>
        /// Publishes the type percentages; queued from MainPageRefresh after GetSmsTypes.
        /// </summary>
        private void ShowSmsTypes()
        {
            SmsTypeNormal = _SmsTypeNormal;
            SmsTypeMatch = _SmsTypeMatch;
            SmsTypeOperationAndAutoAnswer = _SmsTypeOperationAndAutoAnswer;
            SmsTypeScheduling = _SmsTypeScheduling;
        }

        /// <summary>
        /// Loads only the selected tab's list for today and sets the four visibility fields so that
        /// tab alone is Visible; writes backing fields only, leaving notification to
        /// ShowReminderList.
        /// </summary>
        private void ShowReminders(int SelectedTab)
        {
            try
            {
                // The date key is today's date passed through CommonFunc.MiladiToShamsi and turned
                // into a string; a tab number outside 1 to 4 changes nothing, and a DataAccess
                // failure is logged with the fields unchanged.
                if (SelectedTab == 1)
                {
                    _BirthDayReminderList = DataAccess.GetBirtDayReminderList(CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString());
                    _ShowBirthDayReminderList = Visibility.Visible;
                    _ShowLoanReminderList = Visibility.Hidden;
                    _ShowChequeReminderList = Visibility.Hidden;
                    _ShowFactorReminderList = Visibility.Hidden;
                }
                else if (SelectedTab == 2)
                {
                    _LoanReminderList = DataAccess.GetLoanReminderList(CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString());
                    _ShowBirthDayReminderList = Visibility.Hidden;
                    _ShowLoanReminderList = Visibility.Visible;
                    _ShowChequeReminderList = Visibility.Hidden;
                    _ShowFactorReminderList = Visibility.Hidden;
                }
                else if (SelectedTab == 3)
                {
                    _ChequeReminderList = DataAccess.GetChequeReminderList(CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString());
                    _ShowBirthDayReminderList = Visibility.Hidden;
                    _ShowLoanReminderList = Visibility.Hidden;
                    _ShowChequeReminderList = Visibility.Visible;
                    _ShowFactorReminderList = Visibility.Hidden;
                }
                else if (SelectedTab == 4)
                {
                    _FactorReminderList = DataAccess.GetFactorReminderList(CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString());
                    _ShowBirthDayReminderList = Visibility.Hidden;
                    _ShowLoanReminderList = Visibility.Hidden;
                    _ShowChequeReminderList = Visibility.Hidden;
                    _ShowFactorReminderList = Visibility.Visible;
                }
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, exception);
            }
        }


        /// <summary>
        /// Republishes all four lists and all four flags, including lists of tabs not reloaded,
        /// which keep their last loaded contents.
        /// </summary>
        private void ShowReminderList(int SelectedTab)
        {
            BirthDayReminderList = _BirthDayReminderList;
            LoanReminderList = _LoanReminderList;
            ChequeReminderList = _ChequeReminderList;
            FactorReminderList = _FactorReminderList;
            ShowBirthDayReminderList = _ShowBirthDayReminderList;
            ShowLoanReminderList = _ShowLoanReminderList;
            ShowChequeReminderList = _ShowChequeReminderList;
            ShowFactorReminderList = _ShowFactorReminderList;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Plain property with no PropertyChanged; a new avatar assigned after construction is not
        /// announced to bindings.
        /// </summary>
        public ImageSource UserAvatar
        {
            get { return _UserAvatar; }
            set { _UserAvatar = value; }
        }

        /// <summary>
        /// Like UserAvatar, this setter raises no notification.
        /// </summary>
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        /// <summary>
        /// The notifying properties below all pass a literal name to RaisePropertyChanged; renaming
        /// one requires changing its string to match, or bindings stop updating.
        /// </summary>
        public string AppVersion
        {
            get => _AppVersion;
            set
            {
                _AppVersion = value;
                RaisePropertyChanged("AppVersion");
            }
        }

        /// <summary>
        /// Setters always raise the event, even when the new value equals the old one, which is
        /// what lets the Show* self-assignments force a refresh.
        /// </summary>
        public string RemainOfChargeTextService
        {
            get { return _RemainOfChargeTextService; }
            set
            {
                _RemainOfChargeTextService = value;
                RaisePropertyChanged("RemainOfChargeTextService");
            }
        }

        public string TimeOfLicenceTextService
        {
            get { return _TimeOfLicenceTextService; }
            set
            {
                _TimeOfLicenceTextService = value;
                RaisePropertyChanged("TimeOfLicenceTextService");
            }
        }

        public string LineNumTextService
        {
            get { return _LineNumTextService; }
            set
            {
                _LineNumTextService = value;
                RaisePropertyChanged("LineNumTextService");
            }
        }

        public string SumOfChargeToNowTextService
        {
            get { return _SumOfChargeToNowTextService; }
            set
            {
                _SumOfChargeToNowTextService = value;
                RaisePropertyChanged("SumOfChargeToNowTextService");
            }
        }

        public string RemainOfChargeVoiceService
        {
            get { return _RemainOfChargeVoiceService; }
            set
            {
                _RemainOfChargeVoiceService = value;
                RaisePropertyChanged("RemainOfChargeVoiceService");
            }
        }

        public string RemainOfChargeSimcard
        {
            get { return _RemainOfChargeSimcard; }
            set
            {
                _RemainOfChargeSimcard = value;
                RaisePropertyChanged("RemainOfChargeSimcard");
            }
        }

        public string LineNumSimcard
        {
            get { return _LineNumSimcard; }
            set
            {
                _LineNumSimcard = value;
                RaisePropertyChanged("LineNumSimcard");
            }
        }

        public string SmsStatusMokhaberat
        {
            get { return _SmsStatusMokhaberat; }
            set
            {
                _SmsStatusMokhaberat = value;
                RaisePropertyChanged("SmsStatusMokhaberat");
            }
        }

        public string SmsStatusSend
        {
            get { return _SmsStatusSend; }
            set
            {
                _SmsStatusSend = value;
                RaisePropertyChanged("SmsStatusSend");
            }
        }

        public string SmsStatusNotSend
        {
            get { return _SmsStatusNotSend; }
            set
            {
                _SmsStatusNotSend = value;
                RaisePropertyChanged("SmsStatusNotSend");
            }
        }

        public string SmsStatusUnknown
        {
            get { return _SmsStatusUnknown; }
            set
            {
                _SmsStatusUnknown = value;
                RaisePropertyChanged("SmsStatusUnknown");
            }
        }

        public string SmsTypeNormal
        {
            get { return _SmsTypeNormal; }
            set
            {
                _SmsTypeNormal = value;
                RaisePropertyChanged("SmsTypeNormal");
            }
        }

        public string SmsTypeMatch
        {
            get { return _SmsTypeMatch; }
            set
            {
                _SmsTypeMatch = value;
                RaisePropertyChanged("SmsTypeMatch");
            }
        }

        public string SmsTypeOperationAndAutoAnswer
        {
            get { return _SmsTypeOperationAndAutoAnswer; }
            set
            {
                _SmsTypeOperationAndAutoAnswer = value;
                RaisePropertyChanged("SmsTypeOperationAndAutoAnswer");
            }
        }

        public string SmsTypeScheduling
        {
            get { return _SmsTypeScheduling; }
            set
            {
                _SmsTypeScheduling = value;
                RaisePropertyChanged("SmsTypeScheduling");
            }
        }

        /// <summary>
        /// The four Show*ReminderList flags use Hidden rather than Collapsed, so hidden lists keep
        /// their layout space.
        /// </summary>
        public Visibility ShowBirthDayReminderList
        {
            get { return _ShowBirthDayReminderList; }
            set
            {
                _ShowBirthDayReminderList = value;
                RaisePropertyChanged("ShowBirthDayReminderList");
            }
        }

        /// <summary>
        /// Assigning a new list raises the notification; the list is replaced rather than updated
        /// in place.
        /// </summary>
        public List<spGetBirthdayReminderList_Result> BirthDayReminderList
        {
            get { return _BirthDayReminderList; }
            set
            {
                _BirthDayReminderList = value;
                RaisePropertyChanged("BirthDayReminderList");
            }
        }

        public Visibility ShowLoanReminderList
        {
            get { return _ShowLoanReminderList; }
            set
            {
                _ShowLoanReminderList = value;
                RaisePropertyChanged("ShowLoanReminderList");
            }
        }

        public List<spGetLoanReminderList_Result> LoanReminderList
        {
            get { return _LoanReminderList; }
            set
            {
                _LoanReminderList = value;
                RaisePropertyChanged("LoanReminderList");
            }
        }

        public Visibility ShowChequeReminderList
        {
            get { return _ShowChequeReminderList; }
            set
            {
                _ShowChequeReminderList = value;
                RaisePropertyChanged("ShowChequeReminderList");
            }
        }

        public List<spGetChequeReminderList_Result> ChequeReminderList
        {
            get { return _ChequeReminderList; }
            set
            {
                _ChequeReminderList = value;
                RaisePropertyChanged("ChequeReminderList");
            }
        }

        public Visibility ShowFactorReminderList
        {
            get { return _ShowFactorReminderList; }
            set
            {
                _ShowFactorReminderList = value;
                RaisePropertyChanged("ShowFactorReminderList");
            }
        }

        public List<spGetFactorReminderList_Result> FactorReminderList
        {
            get { return _FactorReminderList; }
            set
            {
                _FactorReminderList = value;
                RaisePropertyChanged("FactorReminderList");
            }
        }

        private RelayCommand _SendAllReminderListCommand;
        /// <summary>
        /// Queues reminder messages for every record in all four lists after reloading them,
        /// checking patterns and confirming once.
        /// </summary>
        public RelayCommand SendAllReminderListCommand
        {
            get
            {
                return _SendAllReminderListCommand
                       ?? (_SendAllReminderListCommand = new RelayCommand(
                           () =>
                           {
                               // Each list is reloaded through its property, so the grids show the
                               // fresh data even if the command stops at a later check.
                               BirthDayReminderList = DataAccess.GetBirtDayReminderList(CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString());
                               LoanReminderList = DataAccess.GetLoanReminderList(CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString());
                               ChequeReminderList = DataAccess.GetChequeReminderList(CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString());
                               FactorReminderList = DataAccess.GetFactorReminderList(CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString());

                               // When all four lists are empty the command stops silently with no
                               // message.
                               if (BirthDayReminderList.Count == 0 && LoanReminderList.Count == 0 &&
                                   FactorReminderList.Count == 0 && ChequeReminderList.Count == 0)
                                   return;

                               // Pattern checks run in the order birthday, loan, factor, cheque,
                               // and only for non-empty lists; the first missing pattern shows its
                               // message and stops the whole batch, so nothing at all is queued.
                               if (Settings.Default.BirthDayText == "" && BirthDayReminderList.Count > 0)
                               {
                                   _messageBoxService.Show(Design.Helper.Language.TextDictionary.NoBirthdayPatternFound, "", GenericMessageBoxButton.Ok);
                                   return;
                               }

                               if (Settings.Default.LoanText == "" && LoanReminderList.Count > 0)
                               {
                                   _messageBoxService.Show(Design.Helper.Language.TextDictionary.NoLoanPatternFound, "", GenericMessageBoxButton.Ok);
                                   return;
                               }

                               if (Settings.Default.FactorReciveText == "" && FactorReminderList.Count > 0)
                               {
                                   _messageBoxService.Show(Design.Helper.Language.TextDictionary.NoFactorPatternFound, "", GenericMessageBoxButton.Ok);
                                   return;
                               }

                               if (Settings.Default.ChequeText == "" && ChequeReminderList.Count > 0)
                               {
                                   _messageBoxService.Show(Design.Helper.Language.TextDictionary.NoChequePatternFound, "", GenericMessageBoxButton.Ok);
                                   return;
                               }

                               // A single Ok/Cancel confirmation covers all four lists; anything
                               // but Ok queues nothing.
                               var x = _messageBoxService.Show(Design.Helper.Language.TextDictionary.SendAllReminders, "", GenericMessageBoxButton.OkCancel);
                               bool IsOkSelected = x == GenericMessageBoxResult.Ok;
                               if (!IsOkSelected)
                                   return;

                               // Birthday records supply their person id from code, while the
                               // other three lists use PerInfCode.
                               foreach (var Birthday in BirthDayReminderList)
                               {
                                   SmsNumber Number = new SmsNumber();
                                   Number.Number = Birthday.Mobile;
                                   Number.PersonId = Birthday.code;
                                   // A null or empty DeviceType selects WebService and any other
                                   // value selects Owner; ToUpper does not change emptiness, so
                                   // e.g. "abc" yields Owner and "" yields WebService.
                                   var deviceType = Birthday.DeviceType == null || Birthday.DeviceType.ToUpper() == ""
                                       ? enumSendMessageDeviceType.WebService
                                       : enumSendMessageDeviceType.Owner;
                                   // The message text comes from the record's own BirthDayText;
                                   // the settings pattern is only checked for presence above.
                                   TextAndVoiceMessage.SaveMessageInQueue(Number, Birthday.BirthDayText, deviceType, enumSendMessageMode.SendBirtDayMessages, 0);
                               }

                               // Loan records are queued with mode GetEndMonthForLoan and their
                               // LoanText.
                               foreach (var Loan in LoanReminderList)
                               {
                                   SmsNumber Number = new SmsNumber();
                                   Number.Number = Loan.Mobile;
                                   Number.PersonId = Loan.PerInfCode;
                                   var deviceType = Loan.DeviceType == null || Loan.DeviceType.ToUpper() == ""
                                       ? enumSendMessageDeviceType.WebService
                                       : enumSendMessageDeviceType.Owner;
                                   TextAndVoiceMessage.SaveMessageInQueue(Number, Loan.LoanText, deviceType, enumSendMessageMode.GetEndMonthForLoan, 0);
                               }

                               // Cheque records are queued with mode GetEndMonthForcheck and their
                               // ChequeText.
                               foreach (var Cheque in ChequeReminderList)
                               {
                                   SmsNumber Number = new SmsNumber();
                                   Number.Number = Cheque.Mobile;
                                   Number.PersonId = Cheque.PerInfCode;
                                   var deviceType = Cheque.DeviceType == null || Cheque.DeviceType.ToUpper() == ""
                                       ? enumSendMessageDeviceType.WebService
                                       : enumSendMessageDeviceType.Owner;
                                   TextAndVoiceMessage.SaveMessageInQueue(Number, Cheque.ChequeText, deviceType, enumSendMessageMode.GetEndMonthForcheck, 0);
                               }

                               // Factor records are queued with mode GetEndMonthForChargeMessage
                               // and their FactorText.
                               foreach (var Factor in FactorReminderList)
                               {
                                   SmsNumber Number = new SmsNumber();
                                   Number.Number = Factor.Mobile;
                                   Number.PersonId = Factor.PerInfCode;
                                   var deviceType = Factor.DeviceType == null || Factor.DeviceType.ToUpper() == ""
                                       ? enumSendMessageDeviceType.WebService
                                       : enumSendMessageDeviceType.Owner;
                                   TextAndVoiceMessage.SaveMessageInQueue(Number, Factor.FactorText, deviceType, enumSendMessageMode.GetEndMonthForChargeMessage, 0);
                               }

                               // Only lists that had records are reloaded, so the grids show what
                               // each stored procedure returns after queuing.
                               if (BirthDayReminderList.Count > 0)
                                   BirthDayReminderList = DataAccess.GetBirtDayReminderList(CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString());

                               if (LoanReminderList.Count > 0)
                                   LoanReminderList = DataAccess.GetLoanReminderList(CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString());

                               if (ChequeReminderList.Count > 0)
                                   ChequeReminderList = DataAccess.GetChequeReminderList(CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString());

                               if (FactorReminderList.Count > 0)
                                   FactorReminderList = DataAccess.GetFactorReminderList(CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString());
                           }));
            }
        }

        private RelayCommand<DataGrid> _SendBirthdayReminderCommand;
        /// <summary>
        /// Queues one birthday message for the row selected in the DataGrid passed as parameter.
        /// </summary>
        public RelayCommand<DataGrid> SendBirthdayReminderCommand
        {
            get
            {
                return _SendBirthdayReminderCommand
                       ?? (_SendBirthdayReminderCommand = new RelayCommand<DataGrid>(
                           e =>
                           {
                               // A null grid or a grid with no selected row ends the command
                               // silently.
                               bool Selects = e == null;

                               if (Selects)
                               {
                                   return;
                               }

                               if (e.SelectedItem == null)
                               {
                                   return;
                               }

                               // Unlike the send-all command, the missing-pattern message appears
                               // whenever BirthDayText is empty, without looking at the list.
                               bool ItemHasNoBrithdayText = Settings.Default.BirthDayText == "";
                               if (ItemHasNoBrithdayText)
                               {
                                   _messageBoxService.Show(Design.Helper.Language.TextDictionary.NoBirthdayPatternFound,
                                       "", GenericMessageBoxButton.Ok);
                                   return;
                               }

                               // The grid must be the one bound to the birthday list; a selected
                               // item of another type throws InvalidCastException from this cast.
                               var Birthdays = (spGetBirthdayReminderList_Result)e.SelectedItem;

                               // Confirmation uses an Ok/Cancel box; any result other than Ok
                               // stops before anything is queued.
                               var result = _messageBoxService.Show("", "", GenericMessageBoxButton.OkCancel);
                               if (result != GenericMessageBoxResult.Ok)
                                   return;

                               var Number = new SmsNumber();
                               Number.Number = Birthdays.Mobile;
                               Number.PersonId = Birthdays.code;
                               // Same device rule as the batch: null or empty DeviceType means
                               // WebService, otherwise Owner.
                               var deviceType = Birthdays.DeviceType == null || Birthdays.DeviceType.ToUpper() == ""
                                   ? enumSendMessageDeviceType.WebService
                                   : enumSendMessageDeviceType.Owner;

                               TextAndVoiceMessage.SaveMessageInQueue(Number, Birthdays.BirthDayText, deviceType, enumSendMessageMode.SendBirtDayMessages, 0);

                               // Only the birthday list is reloaded; the other lists and the
                               // visibility flags are untouched.
                               BirthDayReminderList = DataAccess.GetBirtDayReminderList(CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString());
                           }));
            }
        }


        private RelayCommand<DataGrid> _SendLoanReminderCommand;
        /// <summary>
        /// Queues one loan message for the selected row, following the same steps as the birthday
        /// command with PerInfCode as the person id.
        /// </summary>
        public RelayCommand<DataGrid> SendLoanReminderCommand
        {
            get
            {
                return _SendLoanReminderCommand
                       ?? (_SendLoanReminderCommand = new RelayCommand<DataGrid>(
                           e =>
                           {
                               bool Selects = e == null;

                               if (Selects)
                               {
                                   return;
                               }

                               if (e.SelectedItem == null)
                               {
                                   return;
                               }

                               // An empty LoanText always blocks sending, regardless of how many
                               // loan records are listed.
                               bool ItemHasNoLoanText = Settings.Default.LoanText == "";
                               if (ItemHasNoLoanText)
                               {
                                   _messageBoxService.Show(Design.Helper.Language.TextDictionary.NoLoanPatternFound, "", GenericMessageBoxButton.Ok);
                                   return;
                               }

                               // The grid's selected item must be a loan reminder record, or this
                               // cast throws.
                               var loan = (spGetLoanReminderList_Result)e.SelectedItem;

                               var result = _messageBoxService.Show("", "", GenericMessageBoxButton.OkCancel);
                               if (result != GenericMessageBoxResult.Ok)
                                   return;

                               SmsNumber Number = new SmsNumber();
                               Number.Number = loan.Mobile;
                               Number.PersonId = loan.PerInfCode;
                               var deviceType = loan.DeviceType == null || loan.DeviceType.ToUpper() == ""
                                   ? enumSendMessageDeviceType.WebService
                                   : enumSendMessageDeviceType.Owner;
                               TextAndVoiceMessage.SaveMessageInQueue(Number, loan.LoanText, deviceType, enumSendMessageMode.GetEndMonthForLoan, 0);
                               // Reloads the loan list so the grid reflects the queue operation.
                               LoanReminderList = DataAccess.GetLoanReminderList(CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString());
                           }));
            }
        }

        private RelayCommand<DataGrid> _SendChequeReminderCommand;
        /// <summary>
        /// Queues one cheque message for the selected row with mode GetEndMonthForcheck.
        /// </summary>
        public RelayCommand<DataGrid> SendChequeReminderCommand
        {
            get
            {
                return _SendChequeReminderCommand
                       ?? (_SendChequeReminderCommand = new RelayCommand<DataGrid>(
                           e =>
                           {
                               bool Selects = e == null;

                               if (Selects)
                               {
                                   return;
                               }

                               if (e.SelectedItem == null)
                               {
                                   return;
                               }

                               // Here the missing-pattern message requires both an empty
                               // ChequeText and a non-empty ChequeReminderList; with an empty list
                               // and no pattern the command goes on to the cast and confirmation.
                               bool ItemHasNoChequeText = Settings.Default.ChequeText == "" && ChequeReminderList.Count > 0;
                               if (ItemHasNoChequeText)
                               {
                                   _messageBoxService.Show(Design.Helper.Language.TextDictionary.NoChequePatternFound, "", GenericMessageBoxButton.Ok);
                                   return;
                               }

                               // The selected item must be a cheque reminder record, or the cast
                               // throws.
                               var cheque = (spGetChequeReminderList_Result)e.SelectedItem;

                               var result = _messageBoxService.Show("", "", GenericMessageBoxButton.OkCancel);
                               if (result != GenericMessageBoxResult.Ok)
                                   return;

                               SmsNumber Number = new SmsNumber();
                               Number.Number = cheque.Mobile;
                               Number.PersonId = cheque.PerInfCode;
                               var deviceType = cheque.DeviceType == null || cheque.DeviceType.ToUpper() == ""
                                   ? enumSendMessageDeviceType.WebService
                                   : enumSendMessageDeviceType.Owner;
                               TextAndVoiceMessage.SaveMessageInQueue(Number, cheque.ChequeText, deviceType, enumSendMessageMode.GetEndMonthForcheck, 0);
                               ChequeReminderList = DataAccess.GetChequeReminderList(CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString());
                           }));
            }
        }



        private RelayCommand<DataGrid> _SendFactorReminderCommand;
        /// <summary>
        /// Queues one factor message for the selected row with mode GetEndMonthForChargeMessage.
        /// </summary>
        public RelayCommand<DataGrid> SendFactorReminderCommand
        {
            get
            {
                return _SendFactorReminderCommand
                       ?? (_SendFactorReminderCommand = new RelayCommand<DataGrid>(
                           e =>
                           {
                               bool Selects = e == null;

                               if (Selects)
                               {
                                   return;
                               }

                               if (e.SelectedItem == null)
                               {
                                   return;
                               }

                               // The factor pattern lives in the FactorReciveText setting; an
                               // empty value always shows NoFactorPatternFound and stops.
                               bool ItemHasNoFactorText = Settings.Default.FactorReciveText == "";
                               if (ItemHasNoFactorText)
                               {
                                   _messageBoxService.Show(Design.Helper.Language.TextDictionary.NoFactorPatternFound, "", GenericMessageBoxButton.Ok);
                                   return;
                               }

                               var factor = (spGetFactorReminderList_Result)e.SelectedItem;

                               var result = _messageBoxService.Show("", "", GenericMessageBoxButton.OkCancel);
                               if (result != GenericMessageBoxResult.Ok)
                                   return;

                               SmsNumber Number = new SmsNumber();
                               Number.Number = factor.Mobile;
                               Number.PersonId = factor.PerInfCode;
                               // Device rule as in the other commands: null or empty DeviceType
                               // gives WebService, anything else Owner.
                               var deviceType = factor.DeviceType == null || factor.DeviceType.ToUpper() == ""
                                   ? enumSendMessageDeviceType.WebService
                                   : enumSendMessageDeviceType.Owner;
                               TextAndVoiceMessage.SaveMessageInQueue(Number, factor.FactorText, deviceType, enumSendMessageMode.GetEndMonthForChargeMessage, 0);
                               // Only the factor list is reloaded after queuing; visibility flags
                               // stay as they were.
                               FactorReminderList = DataAccess.GetFactorReminderList(CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString());
                           }));
            }
        }
        #endregion
    }
}
