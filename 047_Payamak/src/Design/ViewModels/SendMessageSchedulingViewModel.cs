/*
 * Backs a screen that schedules a message for later delivery to a list of numbers, either once at
 * a chosen date and time or by a custom schedule built in a dialog. It owns two child view models,
 * a message composer and a number list, and takes Message and SendNumber straight from them. The
 * two send commands are enabled by CanSend and run BeginSend, which builds or reuses an
 * SMSScheduling record, shows the cost, asks for confirmation, stores the schedule and resets the
 * form. objScheduling and SchedulingDesc together hold a custom schedule; changing the date or the
 * random delay clears both.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Calbevan.Loger;
using Sms.Common;
using Sms.Common.Lock;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using Sms.Design.Views;
using Sms.Design.Views.Dialogs;
using Sms.DAL;

#endregion

namespace Sms.Design.ViewModels
{
    public class SendMessageSchedulingViewModel : ViewModelBase
    {
        private readonly FrameNavigationService _navigationService;
        private readonly IMessageBoxService _messageBoxService;
        private ModalDialogService _DialogService;

        /// <summary>
        /// Holds the schedule record returned by the custom scheduling dialog, or null when sending
        /// once at SendDate; BeginSend creates one when it is null.
        /// </summary>
        private SMSScheduling objScheduling;

        /// <summary>
        /// The message type chosen at construction (Email if that feature is granted, else
        /// Telegram) and restored on each reset; it stays 0 if neither feature is granted.
        /// </summary>
        private int _DefaultMessageType;
        private DateTime _SendDate;
        private string _RandomDelay;
        private bool _Active;
        private ObservableCollection<ListItem> _MessageTypeList;
        private object _SelMessageTypeList;
        private string _SchedulingDesc;
        private SmsCreatorViewModel _SmsCreatorDataContext;
        private ShowNumberViewModel _ShowNumberDataContext;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SendMessageSchedulingViewModel(IMessageBoxService messageBoxService,
            FrameNavigationService navigationService)
        {
            _messageBoxService = messageBoxService;
            _navigationService = navigationService;

            navigationService.PropertyChanged += NavigationService_PropertyChanged;

            // The composer must exist before SelMessageTypeList is assigned below, because that
            // setter calls SetPatternList on it.
            _SmsCreatorDataContext = new SmsCreatorViewModel(_messageBoxService, _navigationService);
            _SmsCreatorDataContext.PatternClick += SmsCreator_PatternClick;

            _ShowNumberDataContext = new ShowNumberViewModel(_messageBoxService, _navigationService);
            _ShowNumberDataContext.AddNumber += ShowNumber_AddNumber;

            SendDate = DateTime.Now;
            RandomDelay = "";
            Active = true;

            _MessageTypeList = new ObservableCollection<ListItem>();

            // The type list only holds entries for features the user may access, each tagged with
            // its enumMessagePatternsType value.
            if (Features.CheckAccess(enumFeatures.SendEmail))
            {
                ListItem objListItem = new ListItem() {Content = Application.Current.FindResource("txtEM").ToString(), Tag = (int) enumMessagePatternsType.Email};

                _MessageTypeList.Add(objListItem);
            }

            if (Features.CheckAccess(enumFeatures.SendTelegram))
            {
                ListItem objListItem = new ListItem() {Content = Application.Current.FindResource("txtTelegram").ToString(), Tag = (int) enumMessagePatternsType.Telegram};

                _MessageTypeList.Add(objListItem);
            }

            // Set Pattern
            if (Features.CheckAccess(enumFeatures.SendEmail))
            {
                _DefaultMessageType = (int) enumMessagePatternsType.Email;
            }
            else if (Features.CheckAccess(enumFeatures.SendTelegram))
            {
                _DefaultMessageType = (int) enumMessagePatternsType.Telegram;
            }

            SelMessageTypeList = _DefaultMessageType;
        }

        /// <summary>
        /// Handles every property change of the navigation service; while the current view is this
        /// screen, it rebuilds both child view models and clears the form to its defaults.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NavigationService_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            var HasView = _navigationService.CurrentViewKey == NavigationService.Views.SendMessageScheduling;

            if (!HasView)
            {
                return;
            }

            // The new child view models are assigned to the backing fields, not through the
            // properties, and get the same event handlers as in the constructor.
            _SmsCreatorDataContext = new SmsCreatorViewModel(_messageBoxService, _navigationService);
            _SmsCreatorDataContext.PatternClick += SmsCreator_PatternClick;

            _ShowNumberDataContext = new ShowNumberViewModel(_messageBoxService, _navigationService);
            _ShowNumberDataContext.AddNumber += ShowNumber_AddNumber;

            objScheduling = null;

            SchedulingDesc = "";

            SendDate = DateTime.Now;

            RandomDelay = "";

            // Assigned after the new composer exists so its pattern list matches the default type.
            SelMessageTypeList = _DefaultMessageType;
        }

        /// <summary>
        /// Called when a pattern is picked in the composer; it shows a warning and returns true if
        /// any number has PersonId -1, and returns false otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SmsCreator_PatternClick()
        {
            if (SendNumber.Where(n => n.PersonId == -1).Count() > 0)
            {
                _messageBoxService.Show("Patterns cannot be used with numbers that are not saved as contacts.",
                    "Send Message", GenericMessageBoxButton.Ok);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Called when numbers are added; it shows a warning and returns true if the current
        /// message holds the [Name] field, and returns false otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ShowNumber_AddNumber()
        {
            if (Message.Contains("[Name]"))
            {
                _messageBoxService.Show("This message contains fields that cannot be filled for the added numbers.",
                    "Send Message", GenericMessageBoxButton.Ok);
                return true;
            }

            return false;
        }

        public DateTime SendDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (_SendDate.Year == 1) ? DateTime.Now : _SendDate; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _SendDate = value;
                // Any change of date discards a custom schedule and its description, so the next
                // send falls back to a one-time schedule.
                objScheduling = null;
                SchedulingDesc = "";

                RaisePropertyChanged("SendDate");
            }
        }

        public string RandomDelay
        {
            get { return _RandomDelay; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Changing the delay also discards a custom schedule; assigning the same text
                // keeps it.
                if (_RandomDelay == value) return;

                _RandomDelay = value; 
                objScheduling = null;
                SchedulingDesc = string.Empty;

                RaisePropertyChanged("RandomDelay");
            }
        }

        public bool Active
        {
            get { return _Active; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_Active == value) return;

                _Active = value;

                RaisePropertyChanged("Active");
            }
        }

        public ObservableCollection<ListItem> MessageTypeList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _MessageTypeList; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_MessageTypeList == value) return;
                _MessageTypeList = value;

                RaisePropertyChanged("MessageTypeList");
            }
        }

        public Object SelMessageTypeList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _SelMessageTypeList; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _SelMessageTypeList = value;

                // The selected value is converted to a byte and compared with the Email value;
                // every other value gives the Telegram pattern list.
                if (Convert.ToByte(_SelMessageTypeList) == (int) enumMessagePatternsType.Email)
                {
                    SmsCreatorDataContext.SetPatternList(enumPatternMode.Email);
                }
                else
                {
                    SmsCreatorDataContext.SetPatternList(enumPatternMode.Telegram);
                }

                RaisePropertyChanged("SelMessageTypeList");
            }
        }

        public string SchedulingDesc
        {
            get { return _SchedulingDesc; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_SchedulingDesc == value) return;

                _SchedulingDesc = value;

                RaisePropertyChanged("SchedulingDesc");
            }
        }

        public SmsCreatorViewModel SmsCreatorDataContext
        {
            get { return _SmsCreatorDataContext; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_SmsCreatorDataContext == value)
                {
                    return;
                }

                _SmsCreatorDataContext = value;

                RaisePropertyChanged("SmsCreatorDataContext");
            }
        }

        public ShowNumberViewModel ShowNumberDataContext
        {
            get { return _ShowNumberDataContext; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_ShowNumberDataContext == value)
                {
                    return;
                }

                _ShowNumberDataContext = value;

                RaisePropertyChanged("ShowNumberDataContext");
            }
        }

        public string Message
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return SmsCreatorDataContext.Message; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Reads and writes the composer's text, so this view model stores no message of
                // its own.
                if (SmsCreatorDataContext.Message == value) return;

                SmsCreatorDataContext.Message = value;
            }
        }

        public List<SmsNumber> SendNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ShowNumberDataContext.SendNumber; }
        }

        private RelayCommand<object> _SendCommandWithWeb;

        public RelayCommand<object> SendCommandWithWeb
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Created on first access and cached; the command runs BeginSend with the Web
                // device type.
                return _SendCommandWithWeb ??
                       (_SendCommandWithWeb = new RelayCommand<object>(para => BeginSend(para, enumSendMessageDeviceType.Web)
                           ,
                           para => CanSend(para)));
            }
        }

        private RelayCommand<object> _SendCommandWithModem;

        public RelayCommand<object> SendCommandWithModem
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Same as the web command but with the Modem device type.
                return _SendCommandWithModem ??
                       (_SendCommandWithModem = new RelayCommand<object>(para => BeginSend(para, enumSendMessageDeviceType.Modem)
                           ,
                           para => CanSend(para)));
            }
        }

        /// <summary>
        /// Expects param as an object array whose first element is the device or connection state;
        /// null or an unresolved binding value disables sending.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanSend(object param)
        {
            if (param == null)
                return false;

            var prm = (object[]) param;

            if (prm[0] == null || prm[0] == DependencyProperty.UnsetValue)
                return false;

            // Sending also needs a non-empty message and at least one number.
            if (Message == string.Empty
                || Convert.ToInt32(SendNumber.Count()) == 0)
                return false;

            // With no custom description, the send time must not be in the past. Times are
            // compared as minutes since midnight: 14:30 gives 870 and a current time of 14:45
            // gives 885, so a send set for today at 14:30 is refused while any later date is
            // accepted.
            if (SchedulingDesc == "")
            {
                DateTime date = SendDate;

                if (date.Date.Date < DateTime.Now.Date)
                    return false;

                int time = date.Hour*60 + SendDate.Minute,
                    min = DateTime.Now.Hour*60 + DateTime.Now.Minute;

                bool temp = date.Date != DateTime.Now.Date || time >= min;

                if (!temp)
                    return false;
            }
            else if (objScheduling == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads only the first element of param; it returns without doing anything when that
        /// element matches the modem error text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BeginSend(object param, enumSendMessageDeviceType deviceType)
        {
            var prm = (object[]) param;

            // Modem ERROR
            if (prm[0].ToString() == Controls.ConnectionModem.ERROR_GSM_MODEM)
                return;

            // Without a custom schedule, builds a one-time SMS-type record from SendDate. For
            // example, 09:05 gives SendTime 545. RandomDelay must be empty, which is stored as 0,
            // or a whole number from 0 to 255, because Convert.ToByte throws for other text.
            if (objScheduling == null)
            {
                objScheduling = new SMSScheduling
                {
                    SendDate = SendDate.Date,
                    SendStatus = (byte) (enumSendStatus.NotSend),
                    SendTime = SendDate.Hour*60 + SendDate.Minute,
                    RandomDelay = RandomDelay == string.Empty ? Convert.ToByte(0) : Convert.ToByte(RandomDelay),
                    Type = (byte) enumMessagePatternsType.SMS
                };
            }

            // Enabled and MessageType are applied on every send, to a custom record as well as a
            // new one.
            objScheduling.Enabled = Active;

            objScheduling.MessageType = Convert.ToByte(SelMessageTypeList);

            int cost = 0;

            int parts = CommonFunc.PartOfSMS(Message);

            // The web route asks the web service for the cost of the message; if that call throws,
            // the error is logged and cost stays 0. The modem route multiplies the offline unit
            // cost by the part count.
            if (deviceType == enumSendMessageDeviceType.Web)
            {
                try
                {
                    WebServiceCalbevan obj = new WebServiceCalbevan();
                    cost = obj.WebServiceGetSmsCost(Message);
                }
                catch (Exception e)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, e);
                }
            }
            else
            {
                cost = CommonFunc.GetCostOfUnitMessageOffline()*parts;
            }

            // Only a record of SMS type counts as a one-time send, and every other type is
            // described as periodic.
            string sendType = objScheduling.Type == (byte) enumMessagePatternsType.SMS ? "once" : "periodically";

            // The total is the cost per recipient times the number count, shown with en-US
            // grouping, so 12500 is shown as 12,500.
            string confirmText = "The message has " + parts + " part(s) and will be sent " + sendType +
                                 ". Total cost: " +
                                 (cost*SendNumber.Count).ToString("#,##0", CultureInfo.CreateSpecificCulture("en-US")) +
                                 ". Do you want to continue?";

            // Any answer other than Ok cancels the send with the form unchanged.
            if (_messageBoxService.Show(confirmText, "Send Message", GenericMessageBoxButton.OkCancel) !=
                GenericMessageBoxResult.Ok)
                return;

            CursorService.SetBusyState();

            // Stores the message, numbers, schedule record and device type together.
            DataAccess.InsertScheduling(Message, SendNumber, objScheduling, deviceType);

            CursorService.SetBusyState();

            _messageBoxService.Show("The message was scheduled successfully.", "Send Message",
                GenericMessageBoxButton.Ok);

            // Reset Params
            Message = "";

            ShowNumberDataContext.ClearNumberList();

            objScheduling = null;

            SchedulingDesc = "";
            SendDate = DateTime.Now;
            RandomDelay = "";
        }

        private RelayCommand _ShowSchedulingMessageListCommand;

        public RelayCommand ShowSchedulingMessageListCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ShowSchedulingMessageListCommand ?? (_ShowSchedulingMessageListCommand = new RelayCommand(ShowSchedulingMessageListList)); }
        }

        /// <summary>
        /// Opens the list of scheduled messages in a 900 by 623 modal dialog; its callback does
        /// nothing, so closing it leaves this form as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowSchedulingMessageListList()
        {
            SchedulingMessageList list = new SchedulingMessageList();

            list.Height = 623;
            list.Width = 900;

            list.HeaderBar1.DialogWindow = true;

            DialogViewBase viewbase = new DialogViewBase(list);

            SchedulingMessageListViewModel viewmodel = new SchedulingMessageListViewModel(_messageBoxService, _navigationService);

            _DialogService = new ModalDialogService();

            _DialogService.ShowDialog(viewbase,
                viewmodel, delegate(SchedulingMessageListViewModel vm) { }, true);
        }

        private RelayCommand _ShowSchedulingCustomCommand;

        public RelayCommand ShowSchedulingCustomCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ShowSchedulingCustomCommand ?? (_ShowSchedulingCustomCommand = new RelayCommand(ShowSchedulingCustom)); }
        }

        /// <summary>
        /// Opens the custom scheduling dialog with the current schedule record, date and delay so
        /// an existing custom schedule can be edited.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowSchedulingCustom()
        {
            CustomScheduling list = new CustomScheduling();

            list.Height = 500;
            list.Width = 600;
            list.HeaderBar1.DialogWindow = true;

            var viewmodel = new CustomSchedulingViewModel(objScheduling, SendDate, RandomDelay);

            var viewbase = new DialogViewBase(list);

            _DialogService = new ModalDialogService();

            _DialogService.ShowDialog<CustomSchedulingViewModel>(viewbase,
                viewmodel, delegate(CustomSchedulingViewModel vm)
                {
                    var result = viewbase.DialogResult;

                    // A dialog closed without a positive result leaves the form unchanged.
                    if (!result) return;

                    // SendTime is expected as hours and minutes separated by a colon, so "08:30"
                    // is added to the chosen day as 8 hours and 30 minutes.
                    string[] time = vm.SendTime.Split(':');

                    // Date and delay are assigned first because their setters clear objScheduling
                    // and SchedulingDesc. The record and description are set after them so they
                    // are kept.
                    SendDate = vm.SendDate.Date + new TimeSpan(Convert.ToInt16(time[0]), Convert.ToInt16(time[1]), 0);

                    RandomDelay = (string) vm.RandomDelay;

                    objScheduling = (SMSScheduling) vm.objScheduling;

                    SchedulingDesc = (string) vm.Description;
                }, true);
        }
    }
}
