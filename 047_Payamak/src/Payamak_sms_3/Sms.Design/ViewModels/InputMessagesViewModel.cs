/*
 * Backs the screen that lists received SMS messages: it loads them from DataAccess, narrows them
 * by date, search text and sender-number range, and exposes them for binding along with a set of
 * commands. Each time the navigation service changes property while the current view is the inbox,
 * the filters are reset and the list is reloaded. GetRecievedMessages is the central path: Filter,
 * Delete and DeleteSelected call it, and so does the lazy list getter. It also rebuilds the filter
 * summary that Print passes to the report. Forward and Reply hand data to the SendMessage view
 * model found through the "Locator" resource, then navigate to the send view.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Common;
using Sms.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sms.DAL;
using Sms.Design.DialogService;
using System.ComponentModel;
using Sms.Design.NavigationService;
using FastReport;
using System.Windows;
using Calbevan.Loger;

namespace Sms.Design.ViewModels
{
    using Views = Sms.Design.NavigationService.Views;
    public class InputMessagesViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Kept so the constructor can subscribe to its PropertyChanged event and so Forward and
        /// Reply can navigate to the send view.
        /// </summary>
        private readonly FrameNavigationService _navigationService;
        private readonly IMessageBoxService _messageBoxService;
        /// <summary>
        /// Readable summary of the active filters. GetRecievedMessages clears and rebuilds it on
        /// every call, and Print passes it to the report as the From_To parameter.
        /// </summary>
        private string _lblCountResult;
        string _message;
        #endregion

        #region  Constructor
        public InputMessagesViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {
            _messageBoxService = messageBoxService;

            _lblCountResult = "";

            // The options' Tag values 1 to 4 are the same integers that GetRecievedMessages
            // switches on, so their order and numbers must stay in step with that switch.
            SearchTypeList = new ObservableCollection<ListItem>();

            ListItem li = new ListItem();
            li.Content = (string)Application.Current.FindResource(CaptionResources.MessageText);
            li.Tag = 1;

            SearchTypeList.Add(li);

            li = new ListItem();
            li.Content = (string)Application.Current.FindResource(CaptionResources.MobileNumber);
            li.Tag = 2;

            SearchTypeList.Add(li);

            li = new ListItem();
            li.Content = (string)Application.Current.FindResource(CaptionResources.Name);
            li.Tag = 3;
            SearchTypeList.Add(li);

            li = new ListItem();
            li.Content = (string)Application.Current.FindResource(CaptionResources.AllSearch);
            li.Tag = 4;

            SearchTypeList.Add(li);

            // Starts on Tag 2, the mobile-number option. SelSearchTypeList has to hold the int Tag
            // value, because the filter runs only when it is a boxed int.
            SelSearchTypeList = 2;

            _navigationService = navigationService;
            // This runs on every property change the navigation service raises. The reset happens
            // only when CurrentViewKey is the inbox view, so the screen opens with cleared filters
            // each time it is shown.
            _navigationService.PropertyChanged += ((object sender, PropertyChangedEventArgs e) =>
            {
                Views view = (sender as FrameNavigationService).CurrentViewKey;
                if (view == Views.InputMessages)
                {
                    // All filter values are reset before the reload, so GetRecievedMessages reads
                    // the cleared values rather than the ones left from the last visit.
                    SearchText = "";
                    Message = "";
                    FromMobile = "";
                    ToMobile = "";
                    FromDate = DateTime.Now;
                    ToDate = DateTime.Now;
                    RecievedMessageList = new List<TextAndVoiceMessage>(GetRecievedMessages());
                }
            });
        }
        #endregion

        #region Methods

        /// <summary>
        /// Builds the visible list in stages. It fetches by date range, then applies the text
        /// filter, then the lower and upper sender-number bounds, and finally sorts. Each applied
        /// filter also adds a fragment to _lblCountResult. The result is stored directly in
        /// _recievedMessageList without raising a change notification, so callers that need the
        /// view to refresh assign it to RecievedMessageList.
        /// </summary>
        private List<TextAndVoiceMessage> GetRecievedMessages()
        {
            _lblCountResult = "";

            //فیلتر بر اساس تاریخ
            List<TextAndVoiceMessage> list = DataAccess.GetRecivedSMS(FromDate, ToDate);

            // Both dates are shown through CommonFunc.MiladiToShamsi, so the printed summary uses
            // that converted form rather than the raw DateTime.
            _lblCountResult += "تاریخ : از " + CommonFunc.MiladiToShamsi(FromDate) + "  ";
            _lblCountResult += "تا " + CommonFunc.MiladiToShamsi(ToDate) + "  ";

            //اعمال فیلتر در نتیجه مشاهده پیام ورودی 
            if (SearchText != null && SearchText != string.Empty && SelSearchTypeList is int)
            {
                // This case is reached only when SearchText is non-empty and the selected type is
                // an int. A value outside 1 to 4 matches no case, so the list stays unfiltered and
                // no label is added.
                switch ((int)SelSearchTypeList)
                {
                    case 1:
                        // MessageText is checked for null here because received messages may have
                        // no text. The other cases call Contains on their field directly.
                        list = list.Where(x => x.MessageText != null && x.MessageText.Contains(SearchText)).ToList();
                        _lblCountResult += (string)System.Windows.Application.Current.FindResource(CaptionResources.MessageText) + ": " + SearchText + "  ";
                        break;
                    case 2:
                        list = list.Where(x => x.MobileNum.Contains(SearchText)).ToList();
                        _lblCountResult += (string)System.Windows.Application.Current.FindResource(CaptionResources.MobileNumber) + ": " + SearchText + "  ";
                        break;
                    case 3:
                        list = list.Where(x => x.Name.Contains(SearchText)).ToList();
                        _lblCountResult += (string)System.Windows.Application.Current.FindResource(CaptionResources.Name) + ": " + SearchText + "  ";
                        break;
                    case 4:
                        list = list.Where(x => x.LName.Contains(SearchText)).ToList();
                        _lblCountResult += (string)System.Windows.Application.Current.FindResource(CaptionResources.AllSearch) + ": " + SearchText + "  ";
                        break;
                }
            }

            //اعمال فیلتر بازه شماره موبایل فرستنده پیام ورودی
            if (FromMobile != null && FromMobile != string.Empty)
            {
                // This is a numeric lower bound, not a text match. Rows are kept only if both the
                // message's number and FromMobile pass CommonFunc.IsNumber. For example,
                // FromMobile "9120000000" keeps 9121234567 and drops 9110000000, and a non-numeric
                // FromMobile empties the list.
                list = list.Where(x => CommonFunc.IsNumber(x.MobileNum) &&
                                       CommonFunc.IsNumber(FromMobile) &&
                    long.Parse(x.MobileNum) >= long.Parse(FromMobile)).ToList();
                _lblCountResult += "از بازه شماره فرستنده: " + FromMobile + "  ";
            }

            //اعمال فیلتر بازه شماره موبایل فرستنده پیام ورودی
            if (ToMobile != null && ToMobile != string.Empty)
            {
                // This is the matching upper bound. Combined with FromMobile it keeps numbers that
                // lie in the inclusive range between the two values.
                list = list.Where(x => CommonFunc.IsNumber(x.MobileNum) &&
                                       CommonFunc.IsNumber(ToMobile) &&
                    long.Parse(x.MobileNum) <= long.Parse(ToMobile)).ToList();
                _lblCountResult += "از بازه شماره فرستنده: " + ToMobile + "  ";
            }

            // The second OrderByDescending re-sorts the whole list, and LINQ ordering is stable.
            // The result is newest date first, and within the same date the earlier
            // time-descending order is kept.
            _recievedMessageList = list.OrderByDescending(x => x.SendOrRecieveTime).OrderByDescending(x => x.SendOrRecieveDate).ToList();

            return _recievedMessageList;
        }

       
        #endregion

        #region ICommand Implementation
        private void Filter()
        {
            // A new list instance is assigned so the property setter raises a change notification.
            // Message is cleared because the previously selected row may no longer be shown.
            RecievedMessageList = new List<TextAndVoiceMessage>(GetRecievedMessages());
            Message = "";
        }

        private void SetTextMessageBox()
        {
            // With no current row there is nothing to show or mark as read.
            if (SelRecievedMessageList == null) return;

            TextAndVoiceMessage ttab = (TextAndVoiceMessage)SelRecievedMessageList;
            // The text box shows an empty string rather than null for messages without text.
            Message = ttab.MessageText == null ? "" : ttab.MessageText.ToString();
            if (ttab.Status == true)
                return;

            // The read flag is written only when Status is not already true, which avoids a
            // database update each time an already-read row is selected.
            DataAccess.UpdateRecivedSMSReadStatus(ttab.ID);
            // Assigning a re-sorted copy to RecievedMessageList raises its change notification so
            // bound controls refresh after the status update.
            List<TextAndVoiceMessage> list = RecievedMessageList.ToList();
            RecievedMessageList = list.OrderByDescending(x => x.SendOrRecieveTime).OrderByDescending(x => x.SendOrRecieveDate).ToList();
        }

        /// <summary>
        /// p is the checkbox state from the view. Every row's Checked flag is set to it, and a new
        /// list is assigned so the grid picks up the change.
        /// </summary>
        private void SelectAll(bool p)
        {
            if (RecievedMessageList == null) return;
            CursorService.SetBusyState();
            List<TextAndVoiceMessage> list = RecievedMessageList.ToList();
            foreach (TextAndVoiceMessage li in list)
            {
                li.Checked = p;
            }
            // The same newest-first ordering as GetRecievedMessages is applied, so the row order
            // does not change after toggling.
            RecievedMessageList = list.OrderByDescending(x => x.SendOrRecieveTime).OrderByDescending(x => x.SendOrRecieveDate).ToList();
            CursorService.SetBusyState();
        }

        /// <summary>
        /// روال پاک کردن پیام ورودی 
        /// </summary>
        /// <param name="p">پیام ورودی جاری</param>
        private void Delete(object p)
        {
            // p is the row passed from the view. A null argument does nothing and shows no prompt.
            if (p == null)
                return;

            TextAndVoiceMessage recivedsms = (TextAndVoiceMessage)p;
            var result = _messageBoxService.Show(
                               CaptionResources.Delete,
                               CaptionResources.ConfirmationNotification,
                                GenericMessageBoxButton.OkCancel);

            // Any answer other than Ok, including closing the box, leaves the message in place.
            if (result != GenericMessageBoxResult.Ok)
                return;

            // After the delete the list is rebuilt with the current filters and sorting, so the
            // removed row disappears without clearing the search.
            DataAccess.DeleteRecivedSMS(recivedsms.ID);
            RecievedMessageList = new List<TextAndVoiceMessage>(GetRecievedMessages());


            Message = "";
        }

        /// <summary>
        /// روال پاک کردن پیامهای ورودی انتخاب شده
        /// </summary>
        private void DeleteSelected()
        {
            // Nothing is read or deleted unless the user confirms with Ok.
            bool delete = false;
            var result = _messageBoxService.Show(
                        CaptionResources.DeleteSelectedRecords,
                       CaptionResources.ConfirmationNotification,
                        GenericMessageBoxButton.OkCancel);

            if (result == GenericMessageBoxResult.Ok)
                delete = true;
            if (!delete)
                return;

            CursorService.SetBusyState();
            // The IDs are taken from the rows whose Checked flag is true. If none are checked, an
            // empty list is passed to DeleteSelRecivedSMS.
            List<int> li = (from r in RecievedMessageList where r.Checked == true select r.ID).ToList();

            DataAccess.DeleteSelRecivedSMS(li);
            CursorService.SetBusyState();
            RecievedMessageList = new List<TextAndVoiceMessage>(GetRecievedMessages());
            Message = "";
        }


        /// <summary>
        /// روال فوروارد پیام ورودی به ارسال پیام
        /// </summary>
        private void Forward()
        {
            // Forward acts only on the current row and ignores checked rows. It copies the message
            // text into the composer of the SendMessage view model before navigating.
            if (SelRecievedMessageList == null)
                return;

            Views view = Views.SendMessage;
            TextAndVoiceMessage ttab = (TextAndVoiceMessage)SelRecievedMessageList;
            ((ViewModelLocator)Application.Current.FindResource("Locator")).SendMessage.SmsCreatorDataContext.Message = ttab.MessageText;

            // Forward passes "1" to NavigateTo and Reply passes "2", so the send view receives a
            // different parameter for each path.
            _navigationService.NavigateTo(view, "1");
        }

        /// <summary>
        /// روال پاسخ به پیام ورودی
        /// </summary>
        private void Reply()
        {
            Views view = Views.SendMessage;

            // Checked rows take priority as reply targets. Each becomes a Person, with Code set to
            // -1 when PersonID is null, and FullName built as Name plus space plus LName.
            List<Person> personlist = (from r in RecievedMessageList where r.Checked == true select r).
                                      Select(x => new Person()
                                      {
                                          Code = x.PersonID == null ? -1 : Convert.ToInt32(x.PersonID),
                                          Mobile = x.MobileNum,
                                          FullName = x.Name + " " + x.LName
                                      }).ToList();

            // The current row is used only when no row is checked. Its number gets a "98" prefix
            // unless it already starts with "98", so "9121234567" becomes "989121234567". Checked
            // rows keep MobileNum unchanged.
            if (personlist.Count == 0 && SelRecievedMessageList != null)
            {
                TextAndVoiceMessage ttab = (TextAndVoiceMessage)SelRecievedMessageList;
                personlist.Add(new Person()
                {
                    Code = ttab.PersonID == null ? -1 : Convert.ToInt32(ttab.PersonID),
                    Mobile = ttab.MobileNum.StartsWith("98") ? ttab.MobileNum : "98" + ttab.MobileNum,
                    FullName = ttab.Name + " " + ttab.LName
                });
            }

            int peopleCount = 0;
            int totalCount = 0;
            int extraCount = 0;


            // This is reached when nothing is checked and no row is selected. The user is told to
            // pick at least one record, and navigation does not happen.
            if (personlist.Count <= 0)
            {
                _messageBoxService.Show(CaptionResources.Error,
                                        CaptionResources.AtLeast1Record,
                                        GenericMessageBoxButton.Ok);
                return;
            }

            ((ShowNumberViewModel)((ViewModelLocator)Application.Current.FindResource("Locator")).SendMessage.ShowNumberDataContext).
                ClearAndAddNumberRange(personlist, ref peopleCount, ref totalCount, ref extraCount);


            // Navigation comes after the number list has been filled, so the send view opens with
            // the recipients already loaded.
            _navigationService.NavigateTo(view, "2");
        }

        /// <summary>
        /// روال چاپ پیام ورودی
        /// </summary>
        private void Print()
        {
            try
            {
                CursorService.SetBusyState();
                // The report definition is loaded from a Reports folder next to the executable.
                // For example, "C:\App\Sms.exe" becomes "C:\App\Reports\RecivedSMS.frx".
                Report report = new Report();

                string executablePath = System.Windows.Forms.Application.ExecutablePath;
                report.Load(executablePath.Substring(0, executablePath.LastIndexOf("\\")) + "\\Reports\\RecivedSMS.frx");

                // The report header shows the same filter summary that the last
                // GetRecievedMessages call built.
                report.SetParameterValue("From_To", _lblCountResult);

                // The list as currently filtered and sorted is the report's data, under the name
                // "RecivedSMS" that the .frx file refers to.
                report.RegisterData(RecievedMessageList.AsEnumerable(), "RecivedSMS", 3);

                report.GetDataSource("RecivedSMS").Enabled = true;

                report.Dictionary.RegisterData(RecievedMessageList.AsEnumerable(), "RecivedSMS", true);

                report.Show();

                report.Dispose();

                CursorService.SetBusyState();
            }
            catch (Exception exp)
            {
                // Any failure while loading, binding or showing the report is written to the log
                // rather than shown to the user.
                Log.Instance.WriteNew(LogMesssageType.Error, new object[] { exp });
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// String containing text of the message to be send 
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                // The setter raises a notification on every assignment, even when the value is
                // unchanged, so clearing Message always refreshes the bound text box.
                _message = value;
                RaisePropertyChanged("Message");
            }
        }

        /// <summary>
        /// ObservableCollection of ListItems
        /// </summary>
        private ObservableCollection<ListItem> _searchTypeList;
        public ObservableCollection<ListItem> SearchTypeList
        {
            get
            {
                return _searchTypeList;
            }
            set
            {
                // A notification is raised only when a different collection instance is assigned.
                if (_searchTypeList != value)
                {
                    _searchTypeList = value;
                    RaisePropertyChanged("SearchTypeList");
                }
            }
        }


        /// <summary>
        /// Choosed ListItem
        /// </summary>
        object _selSearchTypeList;
        public object SelSearchTypeList
        {
            get
            {
                return _selSearchTypeList;
            }
            set
            {
                // This is a reference comparison on object. A boxed int equal in value but in a
                // separate box counts as a change and raises a notification.
                if (_selSearchTypeList == value)
                {
                    return;
                }
                _selSearchTypeList = value;
                RaisePropertyChanged("SelSearchTypeList");
            }
        }

        /// <summary>
        /// متن جستجوی پیام
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                _searchText = value;
                RaisePropertyChanged("SearchText");
            }
        }
        string _searchText;


        /// <summary>
        /// شماره فرستنده پیام ورودی از
        /// </summary>
        public string FromMobile
        {
            get
            {
                return _fromMobile;
            }
            set
            {
                _fromMobile = value;
                RaisePropertyChanged("FromMobile");
            }
        }
        string _fromMobile;


        /// <summary>
        /// شماره فرستنده پیام ورودی تا
        /// </summary>
        public string ToMobile
        {
            get
            {
                return _toMobile;
            }
            set
            {
                _toMobile = value;
                RaisePropertyChanged("ToMobile");
            }
        }

        string _toMobile;


        /// <summary>
        /// تاریخ آغاز جستجوی پیام وردی
        /// </summary>
        public DateTime FromDate
        {
            // Year 1 means the field still holds default(DateTime), so the getter reports the
            // current time instead. The first load therefore filters on today until a date is set.
            get { return _fromDate.Year == 1 ? DateTime.Now : _fromDate; }
            set { _fromDate = value; RaisePropertyChanged("FromDate"); }
        }
        DateTime _fromDate;


        /// <summary>
        /// تاریخ پایان جستجوی پیام ورودی
        /// </summary>
        DateTime _toDate;
        public DateTime ToDate
        {
            // Same default rule as FromDate. An unset end date reads as DateTime.Now.
            get { return _toDate.Year == 1 ? DateTime.Now : _toDate; }
            set { _toDate = value; RaisePropertyChanged("ToDate"); }
        }

        /// <summary>
        /// لیست پیامهای ورودی
        /// </summary>
        List<TextAndVoiceMessage> _recievedMessageList;
        public List<TextAndVoiceMessage> RecievedMessageList
        {
            get
            {
                // On first access the list is loaded lazily. GetRecievedMessages fills the field
                // directly, so this read raises no notification.
                if (_recievedMessageList == null)
                    GetRecievedMessages();
                return _recievedMessageList;
            }
            set
            {
                _recievedMessageList = value;
                // Every assignment notifies the view, which is why the methods assign new or
                // re-sorted list instances instead of changing the existing one.
                RaisePropertyChanged(() => RecievedMessageList);
            }
        }

        /// <summary>
        /// پیام ورودی جاری
        /// </summary>
        object _selRecievedMessageList;
        public object SelRecievedMessageList
        {
            get
            {
                return _selRecievedMessageList;
            }
            set
            {
                // Reassigning the same row is ignored, which prevents repeated notifications from
                // the grid's selection binding.
                if (_selRecievedMessageList == value)
                {
                    return;
                }
                _selRecievedMessageList = value;
                RaisePropertyChanged("SelRecievedMessageList");
            }
        }
        #endregion

        #region ICommands Getter
        RelayCommand _filtercommand;
        public RelayCommand FilterCommand
        {
            get
            {
                // Each command is created on first access and cached, so bindings always receive
                // the same instance.
                _filtercommand = _filtercommand == null ? new RelayCommand(() => Filter()) : _filtercommand;
                return _filtercommand;
            }
        }

        RelayCommand _setTextMessageBoxCommand;
        public RelayCommand SetTextMessageBoxCommand
        {
            get
            {
                _setTextMessageBoxCommand = _setTextMessageBoxCommand == null ? new RelayCommand(() => SetTextMessageBox()) : _setTextMessageBoxCommand;
                return _setTextMessageBoxCommand;
            }
        }

        RelayCommand<bool> _selectAllCommand;
        public RelayCommand<bool> SelectAllCommand
        {
            get
            {
                _selectAllCommand = _selectAllCommand == null ? new RelayCommand<bool>((p) => SelectAll(p)) : _selectAllCommand;
                return _selectAllCommand;
            }
        }

        RelayCommand<object> _deleteCommand;

        /// <summary>
        /// فراخوانی متد روال پاک کردن پیام ورودی
        /// </summary>
        public RelayCommand<object> DeleteCommand
        {
            get
            {
                _deleteCommand = _deleteCommand == null ? new RelayCommand<object>((p) => Delete(p)) : _deleteCommand;
                return _deleteCommand;
            }
        }

        RelayCommand _deleteSelCommand;

        /// <summary>
        /// فراخوانی متد روال پاک کردن پیام ورودی انتخاب شده
        /// </summary>
        public RelayCommand DeleteSelCommand
        {
            get
            {
                _deleteSelCommand = _deleteSelCommand == null ? new RelayCommand(() => DeleteSelected()) : _deleteSelCommand;
                return _deleteSelCommand;
            }
        }

        RelayCommand _forwardSelCommand;
        /// <summary>
        /// فراخوانی متد روال فورواردپیام 
        /// </summary>
        public RelayCommand ForwardSelCommand
        {
            get
            {
                _forwardSelCommand = _forwardSelCommand == null ? new RelayCommand(() => Forward()) : _forwardSelCommand;
                return _forwardSelCommand;
            }
        }

        RelayCommand _replyTab;
        /// <summary>
        /// فراخوانی متد روال پاسخ به پیام ورودی
        /// </summary>
        public RelayCommand ReplyCommand
        {
            get
            {
                _replyTab = _replyTab == null ? new RelayCommand(() => Reply()) : _replyTab;
                return _replyTab;
            }
        }

        RelayCommand _printCommand;
        /// <summary>
        /// فراخوانی متد روال چاپ پیام
        /// </summary>
        public RelayCommand PrintCommand
        {
            get
            {
                _printCommand = _printCommand == null ? new RelayCommand(() => Print()) : _printCommand;
                return _printCommand;
            }
        }
        #endregion
    }
}
