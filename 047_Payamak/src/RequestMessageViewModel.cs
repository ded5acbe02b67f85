/*
 * Keeps a list of request messages loaded between two dates, optionally narrowed by a
 * case-insensitive search on the received text, for a bound screen. RequestList loads itself
 * through Filter on its first read, and FilterCommand runs Filter again and assigns the result so
 * bindings refresh. Choosing a row through SetTextMessageBoxCommand copies that row's received and
 * sent text into two bound properties. ShowRequestMessageWizardCommand opens a modal wizard whose
 * own view model gets the same message box service.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using Sms.Common;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Sms.Design.Views.Dialogs;
using Sms.Design.Views.RequestMessageWizard;
using Sms.DAL;
using Sms.Design.ViewModels.RequestMessageWizard;

namespace Sms.Design.ViewModels
{
    public class RequestMessageViewModel : ViewModelBase
    {

        private readonly FrameNavigationService _navigationService;
        private readonly IMessageBoxService _messageBoxService;
        private ModalDialogService _dialogService;

        private string _recivedMessage;
        private string _sentMessage;

        private ObservableCollection<ListItem> _searchTypeList;
        private object _selSearchTypeList;

        private string _searchText;
        private DateTime _fromDate;
        private DateTime _toDate;
        /// <summary>
        /// Backing list filled by Filter; it stays null until RequestList is first read or
        /// FilterCommand runs.
        /// </summary>
        private System.Collections.Generic.List<RequestMessage> _requestMessageList;
        #region Constructor
        public RequestMessageViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {
            _messageBoxService = messageBoxService;
            _navigationService = navigationService;

            // The search type list gets a single entry tagged 1, and the selection starts as the
            // int 1, which is the only case Filter's switch handles.
            SearchTypeList = new ObservableCollection<ListItem>();
            var item = new ListItem();
            item.Content = (string)Application.Current.FindResource("SearchTypeMenu");
            item.Tag = 1;
            SearchTypeList.Add(item);
            _selSearchTypeList = 1;
        }
        #endregion

        #region Propertyies

        public string RecivedMessage
        {
            get
            {
                return _recivedMessage;
            }
            set
            {
                _recivedMessage = value;
                RaisePropertyChanged("RecivedMessage");
            }
        }
        public string SentMessage
        {
            get
            {
                return _sentMessage;
            }
            set
            {
                _sentMessage = value;
                RaisePropertyChanged("SentMessage");
            }
        }
        public ObservableCollection<ListItem> SearchTypeList
        {
            get
            {
                return _searchTypeList;
            }
            set
            {
                if (_searchTypeList == value)
                    return;

                _searchTypeList = value;
                RaisePropertyChanged("SearchTypeList");
            }
        }
        public object SelSearchTypeList
        {
            get
            {
                return _selSearchTypeList;
            }
            set
            {
                if (_selSearchTypeList == value)
                    return;

                _selSearchTypeList = value;
                RaisePropertyChanged("SelSearchTypeList");
            }
        }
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
        public DateTime FromDate
        {
            get
            {
                // An unset DateTime is default(DateTime), whose Year is 1, so until a date is
                // assigned the getter returns the current moment, and that value changes on every
                // read.
                if (_fromDate.Year == 1)
                    return DateTime.Now;
                else
                    return _fromDate;
            }
            set
            {
                _fromDate = value;
                RaisePropertyChanged("FromDate");
            }
        }
        public DateTime ToDate
        {
            get
            {
                if (_toDate.Year == 1)
                    return DateTime.Now;
                else
                    return _toDate;
            }
            set
            {
                _toDate = value;
                RaisePropertyChanged("ToDate");
            }
        }

        public System.Collections.Generic.List<RequestMessage> RequestList
        {
            get
            {
                // The first read fills the field through Filter, which writes the backing field
                // directly, so this load raises no change notification.
                if (_requestMessageList == null)
                    Filter();
                return _requestMessageList;
            }
            set
            {
                if (_requestMessageList == value)
                    return;

                _requestMessageList = value;
                RaisePropertyChanged(() => RequestList);
            }
        }
        #endregion

        #region Commands

        private RelayCommand _FilterCommand;
        public RelayCommand FilterCommand
        {
            get
            {
                // Filter returns the same instance it stores in the backing field, so the result
                // is copied into a new List; otherwise the setter's reference check would see an
                // equal value and return without raising the notification.
                return _FilterCommand ?? (_FilterCommand = new RelayCommand(() => RequestList = new System.Collections.Generic.List<RequestMessage>(Filter())));
            }
        }

        private RelayCommand<object> _SetTextMessageBoxCommand;
        public RelayCommand<object> SetTextMessageBoxCommand
        {
            get
            {
                return _SetTextMessageBoxCommand ?? (_SetTextMessageBoxCommand = new RelayCommand<object>((r) => SetTextMessageBoxMethod(r)));
            }
        }

        private RelayCommand _ShowRequestMessageWizardCommand;
        public RelayCommand ShowRequestMessageWizardCommand
        {
            get
            {
                return _ShowRequestMessageWizardCommand ?? (_ShowRequestMessageWizardCommand = new RelayCommand(() => ShowRequestMessageWizardMethod()));
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Loads rows for the FromDate..ToDate range from the data layer. Search is applied only
        /// when SearchText is non-empty and the selection is a boxed int. Case 1 keeps rows whose
        /// received message, upper-cased, contains the upper-cased search text, so "abc" matches
        /// "xABCy" and rows with a null message are dropped.
        /// </summary>
        private System.Collections.Generic.List<RequestMessage> Filter()
        {
            CursorService.SetBusyState();
            var requestMessageList = DataAccess.GetRequestMessageList(FromDate, ToDate);
            if (SearchText != null && SearchText != string.Empty && SelSearchTypeList is int)
            {
                switch ((int)SelSearchTypeList)
                {
                    case 1:
                        {
                            requestMessageList = requestMessageList.Where(
                            x => x.RecivedMessage != null && (x.RecivedMessage).ToUpper().ToString().Contains(SearchText.ToUpper())).ToList();

                            break;
                        }
                }
            }
            // The second OrderByDescending sorts again by date, and because LINQ ordering is
            // stable the earlier time ordering stays as the tie-breaker: newest date first, and
            // within one date the latest time first.
            _requestMessageList = requestMessageList.OrderByDescending(x => x.Recivedtime).OrderByDescending(x => x.Reciveddate).ToList();
            CursorService.SetBusyState();
            return _requestMessageList;
        }
        private void SetTextMessageBoxMethod(object obj)
        {
            // A null argument passes the cast and returns here, while a non-null object that is
            // not a RequestMessage makes the cast throw.
            RequestMessage row = (RequestMessage)obj;
            if (row == null)
                return;
            // Null message texts are shown as empty strings so the bound text boxes clear instead
            // of keeping the previous row's text.
            RecivedMessage = (row.RecivedMessage == null) ? "" : row.RecivedMessage.ToString();
            SentMessage = (row.SentMessage == null) ? "" : row.SentMessage.ToString();

        }
        private void ShowRequestMessageWizardMethod()
        {
            var requestWizardView = new RequestWizard()
            {

            };
            requestWizardView.HeadeBar1.DialogWindow = true;
            // Each call builds a fresh view, view model and dialog wrapper, so the wizard does not
            // keep its state between openings.
            var requestWizardViewModel = new RequestWizardViewModel(_messageBoxService);
            requestWizardView.DataContext = requestWizardViewModel;
            var viewbase = new DialogViewBase(requestWizardView);
            // A new dialog service replaces the stored one on each opening; the field keeps only
            // the one most recently created.
            _dialogService = new ModalDialogService();
            _dialogService.ShowDialog<RequestWizardViewModel>(viewbase, requestWizardViewModel, (vm) =>
            {
                if (viewbase.DialogResult.Equals(true))
                {
                }
            }, true);
        }
        #endregion

    }
}
