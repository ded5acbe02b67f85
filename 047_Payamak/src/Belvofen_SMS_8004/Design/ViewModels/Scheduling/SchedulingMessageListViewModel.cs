/*
 * Loads scheduled messages from DataAccess for the current Active flag, optionally narrows them by
 * search text, sorts them, and exposes the list and its selection for binding. Commands delete one
 * row, delete the checked rows, toggle a row's enabled state or check every row. Each change asks
 * for confirmation through the message box service, writes through DataAccess, then rebuilds
 * SchedulingList from a fresh query. Both SchedulingList and GetSchudelingMessage write the
 * _schedulingList field, so callers assign a copied list to make the setter see a new reference
 * and raise the change.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.DAL;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Linq.Expressions;
using Sms.Common;
using System.Windows.Controls;

namespace Sms.Design.ViewModels
{
    public class SchedulingMessageListViewModel : ViewModelBase
    {
        #region Variables and Constructors

        private readonly FrameNavigationService _navigationService;
        private readonly IMessageBoxService _messageBoxService;
        private bool _active;

        /// <summary>
        /// Seeds the search-type list with a single entry tagged 1 and selects the boxed int 1,
        /// which is the exact value GetSchudelingMessage checks before it applies the text filter.
        /// </summary>
        public SchedulingMessageListViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {
            _navigationService = navigationService;
            _messageBoxService = messageBoxService;
            _active = true;
            SearchTypeList = new ObservableCollection<ListItem>();
            ListItem item = new ListItem { Content = (string)Application.Current.FindResource(Ln.TelegramChannel), Tag = 1 };
            SearchTypeList.Add(item);
            SelSearchTypeList = 1;
        }

        #endregion

        #region Properties

        public bool Active
        {
            get { return _active; }
            set
            {
                // Changing Active does not reload the list; the new value is only used by the next
                // query from Filter or a command.
                if (_active == value)
                {
                    return;
                }
                _active = value;
                RaisePropertyChanged(Ln.Active);
            }
        }

        private ObservableCollection<ListItem> _searchTypeList;

        public ObservableCollection<ListItem> SearchTypeList
        {
            get { return _searchTypeList; }
            set
            {
                if (_searchTypeList == value)
                    return;

                _searchTypeList = value;
                RaisePropertyChanged("SearchTypeList");
            }
        }

        private object _selSearchTypeList;
        public object SelSearchTypeList
        {
            get { return _selSearchTypeList; }
            set
            {
                // With object operands this is reference equality, so assigning another boxed 1
                // still counts as a change and raises.
                if (_selSearchTypeList == value)
                    return;

                _selSearchTypeList = value;
                RaisePropertyChanged(Ln.SelSearchTypeList);
            }
        }

        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // No equality check and no reload here; the text only narrows the list when
                // FilterCommand or another command runs the query again.
                _searchText = value;
                RaisePropertyChanged(Ln.SearchText);
            }
        }

        private List<SchedulingMessage> _schedulingList;
        public List<SchedulingMessage> SchedulingList
        {
            // Loads lazily on the first get; GetSchudelingMessage fills the field itself without
            // raising a change.
            get { return _schedulingList ?? (_schedulingList = GetSchudelingMessage()); }
            set
            {
                if (_schedulingList == value)
                {
                    return;
                }
                _schedulingList = value;
                RaisePropertyChanged(() => SchedulingList);
            }
        }

        /// <summary>
        /// Holds the grid's current row as object; the single-row commands cast it to
        /// SchedulingMessage.
        /// </summary>
        private object _selSchedulingList;
        public object SelSchedulingList
        {
            get { return _selSchedulingList; }
            set
            {
                if (_selSchedulingList == value)
                {
                    return;
                }
                _selSchedulingList = value;
                RaisePropertyChanged(Ln.SelSchedulingList);
            }
        }

        #endregion

        #region Commands

        private RelayCommand _filterCommand;
        public RelayCommand FilterCommand
        {
            get { return _filterCommand ?? (_filterCommand = new RelayCommand(Filter)); }
        }
        private RelayCommand _deleteCommand;
        public RelayCommand DeleteCommand
        {
            get { return _deleteCommand ?? (_deleteCommand = new RelayCommand(DeleteSchedulingMessage)); }
        }
        private RelayCommand _enableDisableCommand;
        public RelayCommand EnableDisableCommand
        {
            get { return _enableDisableCommand ?? (_enableDisableCommand = new RelayCommand(EnableDisableSchedulingMessage)); }
        }
        private RelayCommand<bool> _selectAllCommand;
        public RelayCommand<bool> SelectAllCommand
        {
            get { return _selectAllCommand ?? (_selectAllCommand = new RelayCommand<bool>(SelectAll)); }
        }
        private RelayCommand _deleteSelCommand;

        public RelayCommand DeleteSelCommand
        {
            get { return _deleteSelCommand ?? (_deleteSelCommand = new RelayCommand(DeleteSel)); }
        }

        #endregion

        #region Command Method

        /// <summary>
        /// Ordinal, case-sensitive substring match, used only while SearchText is non-empty.
        /// </summary>
        private bool Search(SchedulingMessage s)
        {
            return s.MessageText.Contains(SearchText);
        }

        private void Filter()
        {
            // GetSchudelingMessage has already stored its result in _schedulingList, so the copy
            // is needed for the setter to see a different reference; passing the same list back
            // would return early and raise nothing.
            SchedulingList = new List<SchedulingMessage>(GetSchudelingMessage());
        }

        private void DeleteSchedulingMessage()
        {
            if (SelSchedulingList == null)
            {
                return;
            }
            SchedulingMessage scheduling = (SchedulingMessage)SelSchedulingList;
            GenericMessageBoxResult messageBoxResult = _messageBoxService.Show(Sms.Resources.Language.Strings.Are_you_sure_to_delete, Sms.Resources.Language.Strings.Confirm, GenericMessageBoxButton.OkCancel);
            if (messageBoxResult != GenericMessageBoxResult.Ok)
            {
                return;
            }
            // After the row is deleted by Schedule_ID, the list is rebuilt from a fresh query so
            // the removed row disappears from the binding.
            DataAccess.DeleteScheduling(scheduling.Schedule_ID);
            SchedulingList = new List<SchedulingMessage>(GetSchudelingMessage());
        }

        private void EnableDisableSchedulingMessage()
        {
            if (SelSchedulingList != null)
            {
                var schudeling = (SchedulingMessage)SelSchedulingList;
                string answerEnableDisable = "";
                string title;
                // Anything other than false counts as enabled, so the prompt asks whether to
                // disable it; a false row is offered enabling.
                if (schudeling.Enabled != false)
                {
                    answerEnableDisable = Sms.Resources.Language.Strings.Are_you_sure_to_disable + System.Environment.NewLine;
                }
                else
                {
                    answerEnableDisable = Sms.Resources.Language.Strings.Are_you_sure_to_enable + Environment.NewLine;
                }

                // The prompt is Are_you_sure_for, a line break, the enable or disable text with
                // its own line break, then one more line break.
                title = Sms.Resources.Language.Strings.Are_you_sure_for + Environment.NewLine + answerEnableDisable + Environment.NewLine;

                GenericMessageBoxResult messageBoxResult = _messageBoxService.Show(title,
                   Sms.Resources.Language.Strings.Confirm, GenericMessageBoxButton.OkCancel);
                if (messageBoxResult == GenericMessageBoxResult.Ok)
                {
                    // Writes the opposite of the current state: an enabled row is stored as false,
                    // a false row as true.
                    DataAccess.UpdateStatusOfScheduling(schudeling.Schedule_ID, (schudeling.Enabled != false) ? false : true);
                    SchedulingList = new List<SchedulingMessage>(GetSchudelingMessage());
                }
            }
        }

        private void SelectAll(bool selectAll)
        {
            if (SchedulingList == null)
            {
                return;
            }

            // Sets Checked on the existing row objects without querying again, so the flags
            // survive; the re-sorted new list gives the setter a new reference, so the view
            // re-reads Checked.
            List<SchedulingMessage> list = SchedulingList.ToList();
            list.ForEach(p => p.Checked = selectAll);
            // The second OrderByDescending becomes the main key, so rows run newest InsertDate
            // first; because the sort is stable, rows with equal dates keep the Enabled-descending
            // order from the first pass.
            SchedulingList = list.OrderByDescending(o => o.Enabled).OrderByDescending(t => t.InsertDate).ToList();
        }

        private void DeleteSel()
        {
            // Collects the IDs of checked rows; reading SchedulingList here loads it first if it
            // has not been loaded yet.
            List<int> schedulingListId = SchedulingList.Where(i => i.Checked == true).Select(i => i.Schedule_ID).ToList();
            // With nothing checked, only an information message is shown and nothing is deleted.
            if (schedulingListId == null || schedulingListId.Count == 0)
            {
                _messageBoxService.Show(Sms.Resources.Language.Strings.The_scheduling_message_you_chose_to_delete_will_not_be_sent, Sms.Resources.Language.Strings.Information, GenericMessageBoxButton.Ok);
                return;
            }
            GenericMessageBoxResult messageBoxResult = _messageBoxService.Show(Sms.Resources.Language.Strings.Are_you_sure_to_delete, Sms.Resources.Language.Strings.Confirm, GenericMessageBoxButton.OkCancel);
            if (messageBoxResult != GenericMessageBoxResult.Ok)
            {
                return;
            }
            // All checked IDs are deleted in one call, then the list is queried again.
            DataAccess.DeleteSelScheduling(schedulingListId);
            SchedulingList = new List<SchedulingMessage>(GetSchudelingMessage());
        }
        #endregion

        #region Method

        private List<SchedulingMessage> GetSchudelingMessage()
        {
            List<SchedulingMessage> schedulingList = DataAccess.GetSchedulingSMS(Active);
            // Filtering runs only when SearchText is non-empty and the selected search type is the
            // boxed int 1. For example, SearchText "abc" with type 1 keeps only rows whose
            // MessageText contains "abc". Any other selection, such as a non-int value, returns
            // every row.
            if (SearchText != null && SearchText != string.Empty && SelSearchTypeList != null)
            {
                if (SelSearchTypeList is int && (int)SelSearchTypeList == 1)
                {
                    schedulingList = schedulingList.Where(Search).ToList();
                }
            }
            // Stores the sorted result in the field directly, without raising, and returns that
            // same instance; callers wrap it in a new list when they need a change notification.
            _schedulingList = schedulingList.OrderByDescending(o => o.Enabled).OrderByDescending(t => t.InsertDate).ToList();
            return _schedulingList;
        }

        #endregion
    }
}
