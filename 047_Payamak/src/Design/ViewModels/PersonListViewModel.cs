/*
 * A WPF view model for a person list, which loads people from DataAccess for one group and narrows
 * them with filters read from the view. The constructor builds the search-type and account-status
 * option lists and sets default selections. It loads the first group returned by
 * DataAccess.GetPersonGroup for the mode, then loads that group's people. FilterCommand passes the
 * PersonList view to Filter. Filter reads the view's controls, reloads from DataAccess, applies
 * each filter in turn to the in-memory list, and publishes the result through PersonList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Common;
using Sms.DAL;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using Sms.Design.Views;

namespace Sms.Design.ViewModels
{
    /// <summary>
    /// Exposes bindable lists and selections, and rebuilds PersonList when the filter command runs.
    /// </summary>
    public class PersonListViewModel : ViewModelBase
    {
        /// <summary>
        /// Fixed at construction and passed to every DataAccess group and person query.
        /// </summary>
        private enumPersonListMode _mode;
        #region Properties

        private readonly FrameNavigationService _navigationService;
        private readonly IMessageBoxService _messageBoxService;
        private string _headerTitle;
        //------------------------------------------------
        private ObservableCollection<SelectedList> _selPersonList;
        public string HeaderTitle
        {
            get => _headerTitle;
            set { _headerTitle = value; RaisePropertyChanged(nameof(HeaderTitle)); }
        }
        //------------------------------
        public ObservableCollection<SelectedList> SelectedListPerson
        {
            // Every read queries DataAccess again and returns a new collection, so each binding
            // refresh reloads the data.
            get
            {
                _selPersonList = new ObservableCollection<SelectedList>(DataAccess.GetSelectedListPerson());
                // The Code of -1 marks the "all" entry, and Filter's selected-list check skips it
                // because it only filters on values greater than 0.
                var item = new SelectedList { Code = -1, Title = (string)Application.Current.FindResource("strAll") };
                _selPersonList.Insert(0, item);
                // Reading this property also resets the selection to the "all" entry, which raises
                // a change notification when the value differs.
                SelSelectedListPerson = -1;
                return _selPersonList;
            }
        }
        //--------------------------------------------------
        private object _selectedListPerson;
        public object SelSelectedListPerson
        {
            get => _selectedListPerson;
            set
            {
                // The values are boxed as object, so this comparison checks references and not
                // numeric equality.
                if (_selectedListPerson == value) return;
                _selectedListPerson = value;
                RaisePropertyChanged(nameof(SelSelectedListPerson));
            }
        }
        //-----------------------------------------------------------
        private ObservableCollection<ListItem> _searchTypeList;
        public ObservableCollection<ListItem> SearchTypeList
        {
            get => _searchTypeList;
            set
            {
                if (_searchTypeList == value) return;
                _searchTypeList = value;
                RaisePropertyChanged(nameof(SearchTypeList));
            }
        }
        //--------------------------------------------
        private object _selectedType;
        public object SelSearchTypeList
        {
            get => _selectedType;
            set
            {
                if (_selectedType == value) return;
                _selectedType = value;
                RaisePropertyChanged(nameof(SelSearchTypeList));
            }
        }

        //------------------------------------------------------------
        private ObservableCollection<ListItem> _accountStatusList;
        public ObservableCollection<ListItem> AccountStatusList
        {
            get => _accountStatusList;
            set
            {
                if (_accountStatusList == value) return;
                _accountStatusList = value;
                RaisePropertyChanged(nameof(AccountStatusList));
            }
        }
        //-------------------------------------------------------------
        private object _selectedStatus;
        public object SelAccountStatusList
        {
            get => _selectedStatus;
            set
            {
                if (_selectedStatus == value) return;
                _selectedStatus = value;
                RaisePropertyChanged(nameof(SelAccountStatusList));
            }
        }
        //-----------------------------------------------------

        public List<PerGrp> GroupList => DataAccess.GetPersonGroup(_mode);
        //--------------------------------
        private PerGrp _group;
        public PerGrp SelGroup
        {
            get => _group;
            set
            {
                if (_group == value)
                    return;
                _group = value;
                RaisePropertyChanged(nameof(SelGroup));
            }
        }

        //-----------------------------------------------------
        private List<Person> _personList;
        public List<Person> PersonList
        {
            get => _personList;
            set
            {
                if (_personList == value) return;
                _personList = value;
                RaisePropertyChanged(nameof(PersonList));
            }
        }
        //---------------------------------

        private ObservableCollection<Person> _selItemPersonList;
        /// <summary>
        /// The setter raises a change notification on every assignment, even when the same
        /// collection is set again.
        /// </summary>
        public ObservableCollection<Person> SelItemPersonList
        {
            get => _selItemPersonList;
            set
            {
                _selItemPersonList = value;
                RaisePropertyChanged(nameof(SelItemPersonList));
            }
        }
        /// <summary>
        /// Copies the current items into a new list, so later changes to the collection do not
        /// alter a list already returned.
        /// </summary>
        public List<Person> SelectedPersons => _selItemPersonList.ToList();

        /// <summary>
        /// Created lazily by FilterCommand on first access and reused after that.
        /// </summary>
        private RelayCommand<PersonList> _filter;
        #endregion
        /// <summary>
        /// Fills fields directly instead of going through the setters, so no change notifications
        /// are raised during construction.
        /// </summary>
        public PersonListViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService
           ,enumPersonListMode pMode)
        {
            _mode = pMode;
            _navigationService = navigationService;
            _messageBoxService = messageBoxService;
            _selItemPersonList = new ObservableCollection<Person>();
            _searchTypeList = new ObservableCollection<ListItem>();
            // The Tag values 1 to 4 become the SelectedValue that identifies each option.
            var item = new ListItem { Content = (string)Application.Current.FindResource("strAll"), Tag = 1 };
            _searchTypeList.Add(item);
            item = new ListItem { Content = (string)Application.Current.FindResource("strWithFirstMobileNumber"), Tag = 2 };
            _searchTypeList.Add(item);
            item = new ListItem { Content = (string)Application.Current.FindResource("strWithoutMobileNumber"), Tag = 3 };
            _searchTypeList.Add(item);
            item = new ListItem { Content = (string)Application.Current.FindResource("strOnlyWithMobileNumber"), Tag = 4 };
            _searchTypeList.Add(item);
            // The default search type is the item whose value is 3.
            _selectedType = 3;
            _accountStatusList = new ObservableCollection<ListItem>();
            // The Tags -1 and 0 both use the "strAll" text, but Filter only skips the status
            // filter for negative values, so Tag 0 still keeps only accounts whose status is 0.
            item = new ListItem { Content = (string)Application.Current.FindResource("strAll"), Tag = -1 };
            _accountStatusList.Add(item);
            item = new ListItem { Content = (string)Application.Current.FindResource("strAll"), Tag = 0 };
            _accountStatusList.Add(item);
            item = new ListItem { Content = (string)Application.Current.FindResource("strWithActivePackage"), Tag = 1 };
            _accountStatusList.Add(item);
            item = new ListItem { Content = (string)Application.Current.FindResource("strWithoutActivePackage"), Tag = 2 };
            _accountStatusList.Add(item);
            // Both combo selections start on -1, the value that makes Filter skip their filters.
            _selectedStatus = -1;
            _selectedListPerson = -1;
            var groups = DataAccess.GetPersonGroup(_mode);
            _group = groups.FirstOrDefault();
            CursorService.SetBusyState();
            // When no group exists, group code 0 is passed, and the flag starts as true. Filter
            // later uses the view's checkbox value for this flag instead.
            _personList = DataAccess.GetPersonList(_mode, _group == null ? 0 : _group.code, true);
            CursorService.SetBusyState();
        }

        /// <summary>
        /// The command receives the view itself, because Filter reads the view's controls directly
        /// instead of the bound properties.
        /// </summary>
        public RelayCommand<PersonList> FilterCommand => _filter ?? (_filter = new RelayCommand<PersonList>(Filter));
        private void Filter(PersonList vwPersonList)
        {
            // Keeps the previous group when the grid has no selection. This assignment sets the
            // field, so SelGroup raises no notification.
            if (vwPersonList.grdGroupList.SelectedItem != null)
                _group = (PerGrp)vwPersonList.grdGroupList.SelectedItem;
            CursorService.SetBusyState();
            // Convert.ToBoolean turns an unset (null) checkbox into false.
            var list = DataAccess.GetPersonList(_mode, _group == null ? 0 : _group.code,
                Convert.ToBoolean(vwPersonList.chkWithMobile.IsChecked));
            // The text filters are substring matches and case-sensitive. For example, searching
            // "12" by code 1 keeps codes 12, 112 and 1203. A SelectedValue other than boxed 1 to 4
            // leaves the list unchanged.
            if (vwPersonList.txtSearch.Text != string.Empty)
            {
                switch (vwPersonList.comSearch.SelectedValue)
                {
                    case 1:
                        list = list.Where(s => s.Code.ToString().Contains(vwPersonList.txtSearch.Text)).ToList();
                        break;
                    case 2:
                        list = list.Where(s => s.Name.Contains(vwPersonList.txtSearch.Text)).ToList();
                        break;
                    case 3:
                        list = list.Where(s => s.LName.Contains(vwPersonList.txtSearch.Text)).ToList();
                        break;
                    case 4:
                        list = list.Where(s => s.Mobile.Contains(vwPersonList.txtSearch.Text)).ToList();
                        break;
                }
            }
            // Both price bounds are inclusive. Text that is empty, unparsable or zero leaves that
            // bound unset. For example, a From of 100 and a To of 500 keep AccountRemain values
            // from 100 to 500.
            if (vwPersonList.txtFromPrice.Text != string.Empty)
            {
                if (decimal.TryParse(vwPersonList.txtFromPrice.Text, out var fromPrice) && fromPrice != 0)
                {
                    list = list.Where(s => s.AccountRemain >= fromPrice).ToList();
                }
            }
            if (vwPersonList.txtToPRice.Text != string.Empty)
            {
                if (decimal.TryParse(vwPersonList.txtToPRice.Text, out var toPrice) && toPrice != 0)
                {
                    list = list.Where(s => s.AccountRemain <= toPrice).ToList();
                }
            }
            // A negative value means no status filter, while 0 and above require an exact match.
            // int.Parse throws a FormatException if the value is not numeric.
            if (vwPersonList.comAccountStatus.SelectedValue != null && (int.Parse(vwPersonList.comAccountStatus.SelectedValue.ToString()) >= 0))
            {
                list = list.Where(s => s.AccountStatus == int.Parse(vwPersonList.comAccountStatus.SelectedValue.ToString())).ToList();
            }
            if (vwPersonList.comSelecttList.SelectedValue != null)
            {
                // The filter applies only to values greater than 0, so the -1 "all" entry and 0
                // keep every person.
                if (int.Parse(vwPersonList.comSelecttList.SelectedValue.ToString()) > 0)
                {
                    list = list.Where(s => s.SelectedGrpCode == int.Parse(vwPersonList.comSelecttList.SelectedValue.ToString())).ToList();
                }
            }
            CursorService.SetBusyState();
            // Assigning through the property raises PersonList change notification so the bound
            // grid refreshes.
            PersonList = list;
        }

    }
}
