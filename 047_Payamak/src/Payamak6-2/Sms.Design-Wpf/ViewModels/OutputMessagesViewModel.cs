/*
 * Backs a two-tab WPF screen over outgoing SMS records: a queue of pending messages and a list of
 * sent ones. Each tab has a loader that fetches rows through DataAccess and filters them in memory
 * by the current search, number range and type selections. The loader also builds a readable
 * summary of those filters for printing and sorts the rows newest first. Commands bound to the
 * view delete, resend or re-route single or checked rows, then call the loader again so the list
 * matches the database. Navigating back to this view clears the filters and reloads both lists,
 * and the print commands pass the current lists to FastReport templates.
 */
using GalaSoft.MvvmLight;
using Sms.Common;
using Sms.DAL;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System;
using GalaSoft.MvvmLight.Command;
using Sms.Design.NavigationService;
using System.IO;
using Sms.Common.Lock;
using Sms.Design.DialogService;
using System.ComponentModel;
using FastReport;
using FastReport.Data;
using Calbevan.Loger;
using System.Windows.Controls;
using Sms.Common.Converters;

namespace Sms.Design.ViewModels
{

    /// <summary>
    /// View model for the output messages screen. The two services come in through the constructor
    /// and are kept for the object's lifetime.
    /// </summary>
    public class OutputMessagesViewModel : ViewModelBase
    {
        /// <summary>
        /// Neither list is loaded here. They fill on the first read of QueueList or SentList, or
        /// when the navigation handler runs.
        /// </summary>
        public OutputMessagesViewModel(IMessageBoxService messageBoxService,
                                       FrameNavigationService navigationService)
        {
            #region string
            // Both summaries start empty, so printing before any load sends an empty UserCaption
            // to the report.
            queueReportFilter = "";
            sentReportFilter = "";
            #endregion // string

            _navigationService = navigationService;
            _messageBoxService = messageBoxService;
            // The handler fires on every property change of the navigation service and reloads
            // only when the current view key is OutputMessages.
            _navigationService.PropertyChanged += _navigationService_PropertyChanged;

            #region int
            // The sent tab (1) wins when the user has the SentMessages feature; otherwise the
            // queue tab (0) is used, and -1 selects no tab when neither feature is granted.
            if (Features.CheckAccess(enumFeatures.SentMessages))
                selectedTabIndex = 1;
            else if (Features.CheckAccess(enumFeatures.MessageQueue))
                selectedTabIndex = 0;
            else
                selectedTabIndex = -1;
            #endregion // int

            #region ObservableCollection
            // Each item's Tag is the number GetQueueRecords and GetSentRecords switch on: 1
            // searches MessageText, 2 MobileNum, 3 Name and 4 LName.
            QueueSearchTypeList = new ObservableCollection<ListItem>();
            ListItem qsti; //queue search type item
            qsti = new ListItem() { Content = (string)Application.Current.FindResource("Text"), Tag = 1 };
            QueueSearchTypeList.Add(qsti);
            qsti = new ListItem() { Content = (string)Application.Current.FindResource("MobileNumber"), Tag = 2 };
            QueueSearchTypeList.Add(qsti);
            qsti = new ListItem() { Content = (string)Application.Current.FindResource("IncreaseInventory"), Tag = 3 };
            QueueSearchTypeList.Add(qsti);
            qsti = new ListItem() { Content = (string)Application.Current.FindResource("Family"), Tag = 4 };
            QueueSearchTypeList.Add(qsti);

            // The sent tab reuses the same collection instance, so any item added to or removed
            // from one list appears in both.
            SentSearchTypeList = QueueSearchTypeList;
            // Both searches default to the boxed int 2, the mobile number search. The loaders
            // filter only when the selection is an int.
            SelQueueSearchTypeList = 2;
            SelSentSearchTypeList = 2;

            // Tags 0 to 8 match the cases in GetSentRecords. Tag 0 has no case there, so it leaves
            // every message type in the list.
            RemTypeList = new ObservableCollection<ListItem>();
            ListItem rtit;
            rtit = new ListItem() { Content = (string)Application.Current.FindResource("AllTypes"), Tag = 0 };
            RemTypeList.Add(rtit);
            rtit = new ListItem() { Content = (string)Application.Current.FindResource("PriorityAccount"), Tag = 1 };
            RemTypeList.Add(rtit);
            rtit = new ListItem() { Content = (string)Application.Current.FindResource("MimicParent"), Tag = 2 };
            RemTypeList.Add(rtit);
            rtit = new ListItem() { Content = (string)Application.Current.FindResource("MimicReminde"), Tag = 3 };
            RemTypeList.Add(rtit);
            rtit = new ListItem() { Content = (string)Application.Current.FindResource("MimicInsert"), Tag = 4 };
            RemTypeList.Add(rtit);
            rtit = new ListItem() { Content = (string)Application.Current.FindResource("ApiTitle"), Tag = 5 };
            RemTypeList.Add(rtit);
            rtit = new ListItem() { Content = (string)Application.Current.FindResource("FreeSmsAccount"), Tag = 6 };
            RemTypeList.Add(rtit);
            rtit = new ListItem() { Content = (string)Application.Current.FindResource("Manual"), Tag = 7 };
            RemTypeList.Add(rtit);
            rtit = new ListItem() { Content = (string)Application.Current.FindResource("SecurityGuard"), Tag = 8 };
            RemTypeList.Add(rtit);
            SelRemTypeList = 0;
            #endregion // ObservableCollection
        }

        /// <summary>
        /// Runs for any property change while OutputMessages is the current view, so several
        /// changes in a row cause several reloads.
        /// </summary>
        void _navigationService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (((Sms.Design.NavigationService.FrameNavigationService)sender).CurrentViewKey == Sms.Design.NavigationService.Views.OutputMessages)
            {
                // The filters must be cleared before each loader runs, because the loaders read
                // these properties; in the other order the lists would reload with the old search.
                QueueSearchText = "";
                // The loader stores its result in queueList and returns that same list. Passing
                // the result straight to the setter would hit its same-reference check and raise
                // no change, so a copy is passed.
                QueueList = new List<TextAndVoiceMessage>(GetQueueRecords());
                SentSearchText = "";
                SelRemTypeList = 0;
                FromMobileSent = "";
                ToMobileSent = "";
                // Both ends of the date range are set to the current time, so right after
                // navigation the sent list holds only what DataAccess returns for that range.
                FromSentDate = DateTime.Now;
                ToSentDate = DateTime.Now;
                SentList = new List<TextAndVoiceMessage>(GetSentRecords());
            }
        }

        #region Variable
        /// <summary>
        /// Built as a side effect of GetQueueRecords and sent to the queue report as its
        /// UserCaption parameter; sentReportFilter plays the same role for the sent report.
        /// </summary>
        string queueReportFilter;
        string sentReportFilter;
        #endregion

        #region String Property
        /// <summary>
        /// متن گزارش صف ارسال
        /// </summary>
        string queueMessage;
        public string QueueMessage
        {
            get { return queueMessage; }
            set { queueMessage = value; RaisePropertyChanged(() => QueueMessage); }
        }
        /// <summary>
        /// Text typed into the queue tab's search box. It is read only when the queue is reloaded,
        /// not on each keystroke.
        /// </summary>
        string searchTextQueueCvs;
        public string QueueSearchText
        {
            get { return searchTextQueueCvs; }
            set
            {
                searchTextQueueCvs = value;
                RaisePropertyChanged(() => QueueSearchText);
            }
        }

        /// <summary>
        /// متن گزارش ارسال شده ها
        /// </summary>
        string sentMessage;
        public string SentMessage
        {
            get { return sentMessage; }
            set
            {
                sentMessage = value;
                RaisePropertyChanged(() => SentMessage);
            }
        }
        string searchTextSentCvs;
        public string SentSearchText
        {
            get { return searchTextSentCvs; }
            set { searchTextSentCvs = value; RaisePropertyChanged(() => SentSearchText); }
        }

        string fromMobileSent;
        public string FromMobileSent
        {
            get { return fromMobileSent; }
            set { fromMobileSent = value; RaisePropertyChanged(() => FromMobileSent); }
        }

        string toMobileSent;
        public string ToMobileSent
        {
            get { return toMobileSent; }
            set { toMobileSent = value; RaisePropertyChanged(() => ToMobileSent); }
        }

        #endregion // String Property

        #region Int Property

        int selectedTabIndex;
        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set { selectedTabIndex = value; RaisePropertyChanged(() => SelectedTabIndex); }
        }
        #endregion // Int Property

        #region DateTime Property
        DateTime fromSentDate;
        public DateTime FromSentDate
        {
            // An unset DateTime has year 1 (0001-01-01), so before any assignment this getter
            // returns the current time instead.
            get { return fromSentDate.Year == 1 ? DateTime.Now : fromSentDate; }
            set { fromSentDate = value; RaisePropertyChanged(() => FromSentDate); }
        }
        DateTime toSentDate;
        public DateTime ToSentDate
        {
            // Same substitution as FromSentDate; an unset upper bound reads as the current time.
            get { return toSentDate.Year == 1 ? DateTime.Now : toSentDate; }
            set { toSentDate = value; RaisePropertyChanged(() => ToSentDate); }
        }
        #endregion // DateTime Property

        #region List Property
        /// <summary>
        /// GetQueueRecords writes this field directly without notification. The setter is used when
        /// the view must be told about a new list.
        /// </summary>
        List<TextAndVoiceMessage> queueList;
        public List<TextAndVoiceMessage> QueueList
        {
            get
            {
                // Lazy first load: the loader fills the field, and the getter then returns it
                // without raising a change.
                if (queueList == null)
                    GetQueueRecords();
                return queueList;
            }
            set
            {
                // Reference comparison, so reassigning the same instance does nothing. This is why
                // callers pass a new list.
                if (queueList == value) return;
                queueList = value;
                RaisePropertyChanged(() => QueueList);
            }
        }
        List<TextAndVoiceMessage> sentList;
        public List<TextAndVoiceMessage> SentList
        {
            get {
                // Lazy first load for the sent tab. It uses whatever date range and filters are
                // set at that moment.
                if (sentList == null)
                    GetSentRecords();
                return sentList;
            }
            set
            {
                if (sentList == value) return;
                sentList = value;
                RaisePropertyChanged(() => SentList);
            }
        }
        #endregion // List Property

        #region Object Property

        /// <summary>
        /// The row selected in the queue grid, held as object. QueueMessageLoad casts it to
        /// TextAndVoiceMessage.
        /// </summary>
        object selQueueList;
        public object SelQueueList
        {
            get { return selQueueList; }
            set { if (selQueueList == value) return; selQueueList = value; RaisePropertyChanged(() => SelQueueList); }
        }
        object selSentList;
        public object SelSentList
        {
            get { return selSentList; }
            set { if (selSentList == value) return; selSentList = value; RaisePropertyChanged(() => SelSentList); }
        }
        #endregion // Object Property

        #region ObservableCollection Property

        ObservableCollection<ListItem> remTypeList;
        public ObservableCollection<ListItem> RemTypeList
        {
            get { return remTypeList; }
            set
            {
                if (remTypeList == value) return;
                remTypeList = value;
                RaisePropertyChanged(() => RemTypeList);
            }
        }

        ObservableCollection<ListItem> queueSearchTypeList;
        public ObservableCollection<ListItem> QueueSearchTypeList
        {
            get { return queueSearchTypeList; }
            set { if (queueSearchTypeList == value) return; queueSearchTypeList = value; RaisePropertyChanged(() => QueueSearchTypeList); }
        }
        /// <summary>
        /// Expected to hold a boxed int Tag from QueueSearchTypeList. Any other type turns the text
        /// search off in GetQueueRecords.
        /// </summary>
        object selQueueSearchTypeList;
        public object SelQueueSearchTypeList
        {

            get { return selQueueSearchTypeList; }
            set { if (selQueueSearchTypeList == value) return; selQueueSearchTypeList = value; RaisePropertyChanged(() => SelQueueSearchTypeList); }
        }
        ObservableCollection<ListItem> sentSearchTypeList;
        public ObservableCollection<ListItem> SentSearchTypeList
        {
            get { return sentSearchTypeList; }
            set { if (sentSearchTypeList == value) return; sentSearchTypeList = value; RaisePropertyChanged(() => SentSearchTypeList); }
        }
        object selSentSearchTypeList;
        public object SelSentSearchTypeList
        {

            get { return selSentSearchTypeList; }
            set { if (selSentSearchTypeList == value) return; selSentSearchTypeList = value; RaisePropertyChanged(() => SelSentSearchTypeList); }
        }
        #endregion // ObservableCollection Property


        object selRemTypeList;
        /// <summary>
        /// Selected message type Tag for the sent tab. GetSentRecords filters only for int values 1
        /// to 8.
        /// </summary>
        public object SelRemTypeList
        {
            get { return selRemTypeList; }
            set
            {
                if (selRemTypeList == value) return;
                selRemTypeList = value;
                RaisePropertyChanged(() => SelRemTypeList);
            }
        }

        #region Service
        /// <summary>
        /// Shows the confirmation and notice dialogs. Each destructive command acts only when this
        /// returns Ok.
        /// </summary>
        private readonly IMessageBoxService _messageBoxService;
        private readonly FrameNavigationService _navigationService;
        #endregion // Service

        #region Command


        #region Command Property


        /// <summary>
        /// Each command is created on its first read and the same instance is returned afterwards,
        /// so bindings always see one object.
        /// </summary>
        RelayCommand _FilterQueueCommand;
        public RelayCommand FilterQueueCommand
        {
            get
            {
                return _FilterQueueCommand ??
                    (_FilterQueueCommand = new RelayCommand(FilterQueue));
            }
        }
        /// <summary>
        /// Reruns the loader with the current settings and clears the preview, since the previously
        /// shown message may no longer be in the list.
        /// </summary>
        private void FilterQueue()
        {
            QueueList = new List<TextAndVoiceMessage>(GetQueueRecords());
            QueueMessage = "";
        }
        /// <summary>
        /// Fetches all queued rows, optionally narrows them by one search field, rebuilds
        /// queueReportFilter, then sorts and stores the result in queueList.
        /// </summary>
        private List<TextAndVoiceMessage> GetQueueRecords()
        {
            var msgList = DataAccess.GetMessageQueueList();
            queueReportFilter = "";
            // The search applies only when the text is non-empty and a search type is selected.
            // Otherwise every row is kept and the summary stays empty.
            if (QueueSearchText != null && QueueSearchText != string.Empty && SelQueueSearchTypeList != null)
            {
                if (SelQueueSearchTypeList is int)
                {
                    switch ((int)SelQueueSearchTypeList)
                    {
                        case 1: //Text
                            // MessageText must be non-null. string.Contains is ordinal and
                            // case-sensitive, so searching "Ali" does not match "ali".
                            msgList = msgList.Where(e => e.MessageText != null && e.MessageText.ToString().Contains(QueueSearchText)).ToList();
                            queueReportFilter += (string)Application.Current.FindResource("Text") + "=" + QueueSearchText + " ";
                            break;
                        case 2: //MobileNumber
                            // Substring match on the number, so "912" matches "09121234567" as
                            // well as numbers with 912 anywhere else in them.
                            msgList = msgList.Where(e => e.MobileNum.ToString().Contains(QueueSearchText)).ToList();
                            queueReportFilter += (string)Application.Current.FindResource("MobileNumber") + "=" + QueueSearchText + " ";
                            break;
                        case 3: //IncreaseInventory
                            // Tag 3 matches against Name, though its label comes from the
                            // IncreaseInventory resource.
                            msgList = msgList.Where(e => e.Name.ToString().Contains(QueueSearchText)).ToList();
                            queueReportFilter += (string)Application.Current.FindResource("IncreaseInventory") + "=" + QueueSearchText + " ";
                            break;
                        case 4: //Family
                            msgList = msgList.Where(e => e.LName.ToString().Contains(QueueSearchText)).ToList();
                            queueReportFilter += (string)Application.Current.FindResource("Family") + "=" + QueueSearchText + " ";
                            break;
                    }
                }
            }
            // The second OrderByDescending is the primary key. LINQ sorting is stable, so rows
            // with the same date keep the time-descending order from the first sort. For example,
            // (d2 10:00, d1 12:00, d2 09:00) becomes d2 10:00, d2 09:00, d1 12:00.
            queueList = msgList.OrderByDescending(e => e.SendOrRecieveTime).OrderByDescending(e => e.SendOrRecieveDate).ToList();
            return queueList;
        }

        RelayCommand setQueueTextMessage;
        public RelayCommand SetQueueTextMessageCommand
        {
            get { return setQueueTextMessage ?? (setQueueTextMessage = new RelayCommand(QueueMessageLoad)); }
        }
        /// <summary>
        /// Copies the selected row's text into the preview box; a row with null MessageText shows
        /// an empty preview.
        /// </summary>
        private void QueueMessageLoad()
        {
            if (SelQueueList == null)
                return;

            TextAndVoiceMessage tv = (TextAndVoiceMessage)SelQueueList;
            QueueMessage = tv.MessageText == null ? "" : tv.MessageText.ToString();
        }

        RelayCommand<object> _deleteQueueCommand;
        public RelayCommand<object> DeleteQueueCommand
        {
            get
            {
                return _deleteQueueCommand ?? (_deleteQueueCommand = new RelayCommand<object>(RemovequeueMsg));
            }
        }
        /// <summary>
        /// The parameter is the row itself. It is deleted by ID only after the user confirms, and
        /// the queue is then reloaded with the current filters.
        /// </summary>
        private void RemovequeueMsg(object parameter)
        {
            if (parameter == null)
                return;
            TextAndVoiceMessage m = (TextAndVoiceMessage)parameter;
            if (_messageBoxService.Show(GeneralLangResource.ConfirmDeletion, GeneralLangResource.DeletePopupHeader, GenericMessageBoxButton.OkCancel) == GenericMessageBoxResult.Ok)
            {
                DataAccess.DeleteSmsQueue(m.ID);
                QueueList = new List<TextAndVoiceMessage>(GetQueueRecords());
                QueueMessage = "";
            }
        }

        RelayCommand<object> _deleteSentCommand;
        public RelayCommand<object> DeleteSentCommand
        {
            get
            {
                return _deleteSentCommand ?? (_deleteSentCommand = new RelayCommand<object>(RemoveSentMsg));
            }
        }
        /// <summary>
        /// Sent rows are removed through DeleteFreeSms, and the sent list is then reloaded with the
        /// current date range and filters.
        /// </summary>
        private void RemoveSentMsg(object parameter)
        {
            if (parameter == null)
                return;
            TextAndVoiceMessage m = (TextAndVoiceMessage)parameter;
            if (_messageBoxService.Show(GeneralLangResource.ConfirmDeletion, GeneralLangResource.DeletePopupHeader, GenericMessageBoxButton.OkCancel) == GenericMessageBoxResult.Ok)
            {
                DataAccess.DeleteFreeSms(m.ID);
                SentList = new List<TextAndVoiceMessage>(GetSentRecords());
                SentMessage = "";
            }
        }

        RelayCommand<object> _sendAgainQueueCommand;
        public RelayCommand<object> SendAgainQueueCommand
        {
            get
            {
                return _sendAgainQueueCommand ?? (_sendAgainQueueCommand = new RelayCommand<object>(SendAgainQueueMsg, CanSendAgainQueueMsg));
            }
        }
        /// <summary>
        /// Delegates to CanModifyCommand, which returns true, so this command is never disabled.
        /// </summary>
        private bool CanSendAgainQueueMsg(object parameter)
        {
            return CanModifyCommand();
        }
        /// <summary>
        /// After confirmation, the row's error bit is cleared by calling
        /// UpdateSmsQueueErrorBitOrSendAgain with false, and the queue is reloaded.
        /// </summary>
        private void SendAgainQueueMsg(object parameter)
        {
            if (parameter == null)
                return;
            TextAndVoiceMessage m = (TextAndVoiceMessage)parameter;
            if (_messageBoxService.Show(GeneralLangResource.DeleteMsg, GeneralLangResource.DeletePopupHeader, GenericMessageBoxButton.OkCancel) == GenericMessageBoxResult.Ok)
            {
                DataAccess.UpdateSmsQueueErrorBitOrSendAgain(m.ID, false);
                QueueList = new List<TextAndVoiceMessage>(GetQueueRecords());
                QueueMessage = "";
            }
        }

        RelayCommand<object> _changeSendDeviceQueueCommand;
        public RelayCommand<object> ChangeSendDeviceQueueCommand
        {
            get
            {
                return _changeSendDeviceQueueCommand ?? (_changeSendDeviceQueueCommand = new RelayCommand<object>(ChangeSendDeviceQueueMsg, CanChangeSendDeviceQueueMsg));
            }
        }
        /// <summary>
        /// Enabled only for a non-null row whose Status equals false; the view can use this to show
        /// the option only on those rows.
        /// </summary>
        private bool CanChangeSendDeviceQueueMsg(object parameter)
        {
            bool result;
            if (parameter == null)
                result = false;
            else
            {
                TextAndVoiceMessage m = (TextAndVoiceMessage)parameter;
                if (m.Status == false)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }
        /// <summary>
        /// The row's SendDeviceType picks the wording of the prompt and the new device type. "OK"
        /// moves the row to PerDevice; any other value moves it to KhSend.
        /// </summary>
        private void ChangeSendDeviceQueueMsg(object parameter)
        {
            if (parameter == null)
                return;
            TextAndVoiceMessage m = (TextAndVoiceMessage)parameter;
            string KhSend;
            // Label of the target method shown in the prompt: PerDeviceSend when the value is
            // "OK", KhSend otherwise.
            if (m.SendDeviceType.ToUpper() == "OK")
                KhSend = Application.Current.FindResource("PerDeviceSend").ToString();
            else
                KhSend = Application.Current.FindResource("KhSend").ToString();
            string SendCostDeviceText;
            // Label of the current method: "OK" shows KhSend, "1" shows Telegram, and anything
            // else shows PerDeviceSend.
            if (m.SendDeviceType.ToUpper() == "OK")
                SendCostDeviceText = Application.Current.FindResource("KhSend").ToString();
            else if (m.SendDeviceType.ToUpper() == "1")
                SendCostDeviceText = Application.Current.FindResource("Telegram").ToString();
            else
                SendCostDeviceText = Application.Current.FindResource("PerDeviceSend").ToString();
            enumSendMessageDeviceType sendDeviceType;
            if (m.SendDeviceType.ToUpper() == "OK")
                sendDeviceType = enumSendMessageDeviceType.PerDevice;
            else
                sendDeviceType = enumSendMessageDeviceType.KhSend;
            // The prompt is built as ShouldChangeSendMethodToThis, then the current label, then
            // Should, then the target label and a final period.
            if (_messageBoxService.Show(string.Concat(new[] { Application.Current.FindResource("ShouldChangeSendMethodToThis").ToString(), SendCostDeviceText, Application.Current.FindResource("Should").ToString(), KhSend, "." }), GeneralLangResource.DeletePopupHeader, GenericMessageBoxButton.OkCancel) == GenericMessageBoxResult.Ok)
            {
                // Writes the new device type by ID, then reloads so the grid shows the changed
                // method.
                DataAccess.UpdateSmsQueueSendDevice(m.ID, sendDeviceType);
                QueueList = new List<TextAndVoiceMessage>(GetQueueRecords());
                QueueMessage = "";
            }
        }

        RelayCommand _FilterSentCommand;
        public RelayCommand FilterSentCommand
        {
            get
            {
                return _FilterSentCommand ??
                    (_FilterSentCommand = new RelayCommand(FilterSent));
            }
        }
        /// <summary>
        /// Reruns the sent loader with the current filters and clears the preview text.
        /// </summary>
        private void FilterSent()
        {
            SentList = new List<TextAndVoiceMessage>(GetSentRecords());
            SentMessage = "";
        }

        /// <summary>
        /// DataAccess applies the date range. The search, the lower and upper number bounds and the
        /// message type are then applied in memory in that order, each adding to sentReportFilter.
        /// </summary>
        private List<TextAndVoiceMessage> GetSentRecords()
        {
            var msgList = DataAccess.GetMessageSentList(FromSentDate, ToSentDate);
            sentReportFilter = "";

            // The summary always begins with both dates, converted by CommonFunc.MiladiToShamsi
            // and each preceded by fixed text, even when no other filter is set.
            sentReportFilter += "از تاریخ " + CommonFunc.MiladiToShamsi(FromSentDate) + " ";
            sentReportFilter += "تا تاریخ " + CommonFunc.MiladiToShamsi(ToSentDate) + " ";

            if (SentSearchText != null && SentSearchText != string.Empty && SelSentSearchTypeList != null)
            {
                if (SelSentSearchTypeList is int)
                {
                    switch ((int)SelSentSearchTypeList)
                    {
                        case 1: //Text
                            msgList = msgList.Where(e => e.MessageText != null && e.MessageText.ToString().Contains(SentSearchText)).ToList();
                            sentReportFilter += (string)Application.Current.FindResource("Text") + "=" + SentSearchText + " ";
                            break;
                        case 2: //MobileNumber
                            msgList = msgList.Where(e => e.MobileNum.ToString().Contains(SentSearchText)).ToList();
                            sentReportFilter += (string)Application.Current.FindResource("MobileNumber") + "=" + SentSearchText + " ";
                            break;
                        case 3: //IncreaseInventory
                            msgList = msgList.Where(e => e.Name.ToString().Contains(SentSearchText)).ToList();
                            sentReportFilter += (string)Application.Current.FindResource("IncreaseInventory") + "=" + SentSearchText + " ";
                            break;
                        case 4: //Family
                            msgList = msgList.Where(e => e.LName.ToString().Contains(SentSearchText)).ToList();
                            sentReportFilter += (string)Application.Current.FindResource("Family") + "=" + SentSearchText + " ";
                            break;
                    }
                }
            }
            // Inclusive numeric lower bound. A row is kept only if IsNumber accepts both its
            // number and the bound, so a non-numeric bound removes every row. Parsed as long,
            // "09120000000" becomes 9120000000, and 09125550000 stays.
            if (FromMobileSent != null && FromMobileSent != string.Empty)
            {
                msgList = msgList.Where(e => CommonFunc.IsNumber(e.MobileNum) && CommonFunc.IsNumber(FromMobileSent)
                            && long.Parse(e.MobileNum) >= long.Parse(FromMobileSent)).ToList();
                sentReportFilter += Application.Current.FindResource("FromMobileNumber") + "=" + FromMobileSent + " ";
            }
            // Inclusive upper bound built the same way. Together with FromMobileSent it selects a
            // closed range of numbers.
            if (ToMobileSent != null && ToMobileSent != string.Empty)
            {
                msgList = msgList.Where(e => CommonFunc.IsNumber(e.MobileNum) && CommonFunc.IsNumber(ToMobileSent)
                            && long.Parse(e.MobileNum) <= long.Parse(ToMobileSent)).ToList();
                sentReportFilter += Application.Current.FindResource("ToMobileNumber") + "=" + ToMobileSent + " ";
            }

            if (SelRemTypeList is int)
            {
                // Each Tag maps to fixed Type codes: 1 to 0 and 4; 2 to 1, 2, 3 and 11; 3 to 5; 4
                // to 8; 5 to 7; 6 to 10, 201, 204, 206, 207 and 208; 7 to 240; 8 to 241.
                switch ((int)SelRemTypeList)
                {
                    case 1:
                        msgList = msgList.Where(e => e.Type == 0 || e.Type == 4).ToList();
                        sentReportFilter += Application.Current.FindResource("MessageType") + "=" + (string)Application.Current.FindResource("PriorityAccount") + " ";
                        break;
                    case 2:
                        msgList = msgList.Where(e => e.Type == 1 || e.Type == 2 || e.Type == 3 || e.Type == 11).ToList();
                        sentReportFilter += Application.Current.FindResource("MessageType") + "=" + (string)Application.Current.FindResource("MimicParent") + " ";
                        break;
                    case 3:
                        msgList = msgList.Where(e => e.Type == 5).ToList();
                        sentReportFilter += Application.Current.FindResource("MessageType") + "=" + (string)Application.Current.FindResource("MimicReminde") + " ";
                        break;
                    case 4:
                        msgList = msgList.Where(e => e.Type == 8).ToList();
                        sentReportFilter += Application.Current.FindResource("MessageType") + "=" + (string)Application.Current.FindResource("MimicInsert") + " ";
                        break;
                    case 5:
                        msgList = msgList.Where(e => e.Type == 7).ToList();
                        sentReportFilter += Application.Current.FindResource("MessageType") + "=" + (string)Application.Current.FindResource("ApiTitle") + " ";
                        break;
                    case 6:
                        msgList = msgList.Where(e => e.Type == 10 || e.Type == 201 || e.Type == 204 || e.Type == 206 || e.Type == 207 || e.Type == 208).ToList();
                        sentReportFilter += Application.Current.FindResource("MessageType") + "=" + (string)Application.Current.FindResource("FreeSmsAccount") + " ";
                        break;
                    case 7:
                        msgList = msgList.Where(e => e.Type == 240).ToList();
                        sentReportFilter += Application.Current.FindResource("MessageType") + "=" + (string)Application.Current.FindResource("Manual") + " ";
                        break;
                    case 8:
                        msgList = msgList.Where(e => e.Type == 241).ToList();
                        sentReportFilter += Application.Current.FindResource("MessageType") + "=" + (string)Application.Current.FindResource("SecurityGuard") + " ";
                        break;
                }
            }
            // Same stable two-step sort as the queue: date descending, then time descending within
            // each date.
            sentList = msgList.OrderByDescending(e => e.SendOrRecieveTime).OrderByDescending(e => e.SendOrRecieveDate).ToList();
            return sentList;
        }

        RelayCommand _SetSentTextMessage;
        public RelayCommand SetSentTextMessageCommand
        {
            get { return _SetSentTextMessage ?? (_SetSentTextMessage = new RelayCommand(SentMessageLoad)); }
        }
        /// <summary>
        /// Copies the selected sent row's text into the sent preview; a row with null MessageText
        /// shows an empty preview.
        /// </summary>
        private void SentMessageLoad()
        {
            if (SelSentList == null)
                return;

            TextAndVoiceMessage tv = (TextAndVoiceMessage)SelSentList;
            SentMessage = tv.MessageText == null ? "" : tv.MessageText.ToString();
        }

        /// <summary>
        /// Returns true, so any command that relies on it is always enabled.
        /// </summary>
        private bool CanModifyCommand()
        {
            return true;
        }

        RelayCommand _DeleteSelQueueCommand;
        public RelayCommand DeleteSelQueueCommand
        {
            get
            {
                return _DeleteSelQueueCommand ??
                    (_DeleteSelQueueCommand = new RelayCommand(DeleteSelQueue));
            }
        }

        /// <summary>
        /// Collects the IDs of checked rows in the current, possibly filtered, QueueList. Only
        /// visible rows can be deleted, and an empty selection shows a notice and stops.
        /// </summary>
        private void DeleteSelQueue()
        {
            List<int> Ids;
            Ids = QueueList.Where(er => er.Checked == true).Select(en => en.ID).ToList();
            if (Ids.Count == 0)
            {
                _messageBoxService.Show(GeneralLangResource.SelectYourMsgsMsg, GeneralLangResource.DeletePopupHeader, GenericMessageBoxButton.Ok);
                return;
            }
            if (_messageBoxService.Show(GeneralLangResource.DeleteConfirmCheckMsg, GeneralLangResource.DeletePopupHeader, GenericMessageBoxButton.OkCancel) == GenericMessageBoxResult.Ok)
            {
                CursorService.SetBusyState();
                // All checked IDs go to DataAccess in one call, and the queue is then reloaded
                // with the current filters.
                DataAccess.DeleteSelSmsQueue(Ids);
                QueueList = new List<TextAndVoiceMessage>(GetQueueRecords());
                QueueMessage = "";
                CursorService.SetBusyState();
            }
        }

        RelayCommand _SendAgainSelQueueCommand;
        public RelayCommand SendAgainSelQueueCommand
        {
            get
            {
                return _SendAgainSelQueueCommand ?? (_SendAgainSelQueueCommand = new RelayCommand(SendAgainSelQueueMsg));
            }
        }
        /// <summary>
        /// Resends every checked queue row. The wording of the confirmation depends on whether any
        /// of them have Status false.
        /// </summary>
        private void SendAgainSelQueueMsg()
        {
            List<TextAndVoiceMessage> checkedList;
            checkedList = QueueList.Where(er => er.Checked == true).ToList();
            if (checkedList.Count == 0)
            {
                _messageBoxService.Show(GeneralLangResource.SelectYourMsgsMsg, GeneralLangResource.DeletePopupHeader, GenericMessageBoxButton.Ok);
                return;
            }
            // With three such rows the prompt reads "Failed messages in selection: 3. Continue?";
            // with none, the SendAgainConfirmCheckMsg resource text is shown.
            int failedCount = checkedList.Where(er => er.Status == false).Count();
            if (failedCount > 0)
            {
                if (_messageBoxService.Show("Failed messages in selection: " + failedCount.ToString() + ". Continue?", GeneralLangResource.DeletePopupHeader, GenericMessageBoxButton.OkCancel) != GenericMessageBoxResult.Ok)
                    return;
            }
            else
            {
                if (_messageBoxService.Show(GeneralLangResource.SendAgainConfirmCheckMsg, GeneralLangResource.DeletePopupHeader, GenericMessageBoxButton.OkCancel) != GenericMessageBoxResult.Ok)
                    return;
            }
            CursorService.SetBusyState();
            // The error bit is cleared for every checked row, whatever its Status, in one call.
            DataAccess.UpdateSmsQueueErrorBit(checkedList.Select(en => en.ID).ToList(), false);
            QueueList = new List<TextAndVoiceMessage>(GetQueueRecords());
            QueueMessage = "";
            CursorService.SetBusyState();
        }
        RelayCommand _DeleteSelSentCommand;
        public RelayCommand DeleteSelSentCommand
        {
            get
            {
                return _DeleteSelSentCommand ?? (_DeleteSelSentCommand = new RelayCommand(DeleteSelSentMsg));
            }
        }
        /// <summary>
        /// Deletes the checked rows of the current SentList through DeleteSelFreeSms after a
        /// confirmation; an empty selection shows a notice and stops.
        /// </summary>
        private void DeleteSelSentMsg()
        {
            List<int> Ids;
            Ids = SentList.Where(er => er.Checked == true).Select(en => en.ID).ToList();
            if (Ids.Count == 0)
            {
                _messageBoxService.Show(GeneralLangResource.SelectYourMsgsMsg, GeneralLangResource.DeletePopupHeader, GenericMessageBoxButton.Ok);
                return;
            }
            if (_messageBoxService.Show(GeneralLangResource.DeleteConfirmCheckMsg, GeneralLangResource.DeletePopupHeader, GenericMessageBoxButton.OkCancel) == GenericMessageBoxResult.Ok)
            {
                CursorService.SetBusyState();
                DataAccess.DeleteSelFreeSms(Ids);
                SentList = new List<TextAndVoiceMessage>(GetSentRecords());
                SentMessage = "";
                CursorService.SetBusyState();
            }
        }

        private RelayCommand<int> _selectTabCommand;
        public RelayCommand<int> SelectTabCommand
        {
            get
            {
                return _selectTabCommand ?? (_selectTabCommand =
                    new RelayCommand<int>(SelectTab));
            }
        }
        /// <summary>
        /// Lets the view switch tabs through a command; the new index reaches the view through
        /// SelectedTabIndex's change notification.
        /// </summary>
        private void SelectTab(int index)
        {
            SelectedTabIndex = index;
        }

        private RelayCommand _queueprintCommand;

        public RelayCommand QueuePrintCommand
        {
            get
            {
                return _queueprintCommand ?? (_queueprintCommand =
                    new RelayCommand(OpenReportQueue));
            }
        }

        /// <summary>
        /// Loads Queue.frx from the ReportsApp folder next to the executable, so C:\App\Sms.exe
        /// gives C:\App\ReportsApp\Queue.frx.
        /// </summary>
        private void OpenReportQueue()
        {
            try
            {
                CursorService.SetBusyState();
                Report r = new Report();
                string Path = System.Windows.Forms.Application.ExecutablePath;
                Path = Path.Substring(0, Path.LastIndexOf(@"\"));
                Path += @"\ReportsApp\Queue.frx";
                r.Load(Path);
                ErrorBitConverter ec = new ErrorBitConverter();
                RemTypeConverter remc = new RemTypeConverter();
                SendDeviceConverter sendc = new SendDeviceConverter();
                // The converters write description text into the rows of QueueList itself, so the
                // report can print readable status, type and device columns.
                QueueList.ForEach(e => e.StatusDesc = ec.Convert(e.Status, null, null, null).ToString());
                QueueList.ForEach(e => e.TypeDesc = remc.Convert(e.Type, null, null, null).ToString());
                QueueList.ForEach(e => e.SendDeviceTypeDesc = sendc.Convert(e.SendDeviceType, null, null, null).ToString());
                r.SetParameterValue("UserCaption", queueReportFilter);
                // The list is registered under the name dt_Queue, its data source is enabled, and
                // it is registered again through the report dictionary.
                r.RegisterData(QueueList.AsEnumerable(), "dt_Queue", 3);
                r.GetDataSource("dt_Queue").Enabled = true;
                r.Dictionary.RegisterData(QueueList.AsEnumerable(), "dt_Queue", true);
                // Show is called before Dispose, so the report object is released only after Show
                // returns.
                r.Show();
                r.Dispose();
                CursorService.SetBusyState();
            }
            catch (Exception ex)
            {
                // Any failure while loading, filling or showing the report is only logged; the
                // user sees no message.
                Calbevan.Loger.Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        private RelayCommand _sentprintCommand;

        public RelayCommand SendPrintCommand
        {
            get
            {
                return _sentprintCommand ?? (_sentprintCommand =
                    new RelayCommand(OpenReportSend));
            }
        }

        /// <summary>
        /// Works like the queue report but loads Sent.frx, fills only the type and device
        /// descriptions, and uses sentReportFilter as the caption.
        /// </summary>
        private void OpenReportSend()
        {
            try
            {
                CursorService.SetBusyState();
                Report r = new Report();
                string Path = System.Windows.Forms.Application.ExecutablePath;
                Path = Path.Substring(0, Path.LastIndexOf(@"\"));
                Path += @"\ReportsApp\Sent.frx";
                r.Load(Path);
                RemTypeConverter remc = new RemTypeConverter();
                SendDeviceConverter sendc = new SendDeviceConverter();
                SentList.ForEach(e => e.TypeDesc = remc.Convert(e.Type, null, null, null).ToString());
                SentList.ForEach(e => e.SendDeviceTypeDesc = sendc.Convert(e.SendDeviceType, null, null, null).ToString());
                r.SetParameterValue("UserCaption", sentReportFilter);
                // The sent rows are registered under the same data source name, dt_Queue, that the
                // queue report uses.
                r.RegisterData(SentList.AsEnumerable(), "dt_Queue", 3);
                r.GetDataSource("dt_Queue").Enabled = true;
                r.Dictionary.RegisterData(SentList.AsEnumerable(), "dt_Queue", true);
                r.Show();
                r.Dispose();
                CursorService.SetBusyState();
            }
            catch (Exception ex)
            {
                Calbevan.Loger.Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        RelayCommand<bool> _selectallcommand;
        public RelayCommand<bool> SelectAllQueueCommand
        {
            get
            {
                return _selectallcommand ?? (_selectallcommand =
                    new RelayCommand<bool>(SelectAllQueueMsg));
            }
        }
        /// <summary>
        /// Sets Checked on every row of the current QueueList; a null list is left as is.
        /// </summary>
        private void SelectAllQueueMsg(bool value)
        {
            bool SelectAll = value;
            if (QueueList == null)
            {
                return;
            }
            CursorService.SetBusyState();
            // A copy is sorted and assigned so the setter sees a new reference and raises a
            // change; the sort keys match the loader's, so the row order stays the same.
            List<TextAndVoiceMessage> list = QueueList.ToList();
            list.ForEach(p => p.Checked = SelectAll);
            QueueList = list.OrderByDescending(e => e.SendOrRecieveTime).OrderByDescending(e => e.SendOrRecieveDate).ToList();
            CursorService.SetBusyState();
        }

        RelayCommand<object> _selectallsentcommand;
        public RelayCommand<object> SelectAllSentCommand
        {
            get
            {
                return _selectallsentcommand ?? (_selectallsentcommand =
                    new RelayCommand<object>(SelectAllSentMsg));
            }
        }
        /// <summary>
        /// The parameter is converted with Convert.ToBoolean, so both true and "True" check every
        /// row; a null parameter or null list does nothing.
        /// </summary>
        private void SelectAllSentMsg(object e)
        {
            if (e == null || SentList == null)
            {
                return;
            }
            CursorService.SetBusyState();
            List<TextAndVoiceMessage> list = SentList.ToList();
            bool sel = Convert.ToBoolean(e);
            list.ForEach(p => p.Checked = sel);
            // Assigning a new sorted list makes the setter raise a change, so the grid redraws the
            // updated check marks.
            SentList = list.OrderByDescending(e1 => e1.SendOrRecieveTime).OrderByDescending(e1 => e1.SendOrRecieveDate).ToList();
            CursorService.SetBusyState();
        }

        #endregion // Command Property
        #endregion
    }
}
