/*
 * View model for a phone book screen that loads people through DataAccess and lets the user narrow
 * the list by one of four fields. The constructor builds the search-field choices, each a ListItem
 * whose Tag is a number from 1 to 4, and loads the first list with withMobile set to true.
 * FilterCommand receives the PhoneBook view itself and reads the checkbox, search text and combo
 * selection straight from its controls. It reloads from DataAccess, filters in memory, and then
 * replaces PersonList, which is how the view receives the results.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Common;
using Sms.DAL;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using Sms.Design.Views;

namespace Sms.Design.ViewModels
{
    public class PhoneBookViewModel : ViewModelBase
    {
        readonly FrameNavigationService _navigationService;
        readonly IMessageBoxService _messageBoxService;
        /// <summary>
        /// Kept so that FilterExecute reloads with the same list mode the constructor used.
        /// </summary>
        private enumPersonListMode _pMode;

        #region Properties


        public ObservableCollection<ListItem> SearchTypeList
        {
            get { return _searchTypeList; }
            set
            {
                if (_searchTypeList == value) return;

                _searchTypeList = value;
                RaisePropertyChanged("SearchTypeList");
            }
        }
        private ObservableCollection<ListItem> _searchTypeList;

        /// <summary>
        /// Typed as object; the constructor sets it to the int 3, the same number as the Tag of the
        /// mobile-number item.
        /// </summary>
        public object SelSearchTypeList
        {
            get { return _selSearchTypeList; }
            set
            {
                if (_selSearchTypeList == value) return;
                _selSearchTypeList = value;
                RaisePropertyChanged("SelSearchTypeList");
            }
        }
        private object _selSearchTypeList;

        public List<Person> PersonList
        {
            get { return _personList; }
            set
            {
                // Reference comparison only, so any newly built list raises the notification, even
                // when its contents match the old one.
                if (_personList == value) return;

                _personList = value;
                RaisePropertyChanged("PersonList");
            }
        }
        private List<Person> _personList;

        public ObservableCollection<Person> SelItemPersonList
        {
            get { return _selItemPersonList; }
            set
            {
                // No equality check here, so every assignment raises the notification.
                _selItemPersonList = value;
                RaisePropertyChanged("SelItemPersonList");
            }
        }
        private ObservableCollection<Person> _selItemPersonList;

       
        public List<Person> SelectedPersons
        {
            // Returns a new List copied from the current selection, so later changes to the
            // selection do not alter a list already handed out.
            get { return SelItemPersonList.ToList(); }
        }

        #endregion

        #region Constructor
        public PhoneBookViewModel(
            IMessageBoxService messageBoxService
            , FrameNavigationService navigationService
            , enumPersonListMode pMode)
        {
            _navigationService = navigationService;
            _messageBoxService = messageBoxService;
            _pMode = pMode;
            
            SearchTypeList = new ObservableCollection<ListItem>();

            var l1 = new ListItem { Content = Application.Current.FindResource("strName").ToString(), Tag = 1 };
            SearchTypeList.Add(l1);

            var l2 = new ListItem { Content = Application.Current.FindResource("strLastName").ToString(), Tag = 2 };
            SearchTypeList.Add(l2);

            var l3 = new ListItem { Content = Application.Current.FindResource("strMobileNo").ToString(), Tag = 3 };
            SearchTypeList.Add(l3);

            var l4 = new ListItem { Content = Application.Current.FindResource("strReferanceCode").ToString(), Tag = 4 };
            SearchTypeList.Add(l4);

            // Makes mobile number the default search field.
            SelSearchTypeList = 3;

            SelItemPersonList = new ObservableCollection<Person>();
            CursorService.SetBusyState();
            PersonList = DataAccess.GetPersonList(pMode, withMobile: true);
            CursorService.SetBusyState();
        }
        #endregion

        #region FilterCommand

        public RelayCommand<PhoneBook> FilterCommand
        {
            get { return _filterCommand ?? (_filterCommand = new RelayCommand<PhoneBook>(FilterExecute)); }
        }
        private RelayCommand<PhoneBook> _filterCommand;

        private void FilterExecute(PhoneBook vwPhoneBookList)
        {
            CursorService.SetBusyState();

            // IsChecked is a nullable bool; a null (indeterminate) state converts to false, so it
            // is treated like unchecked.
            bool test = Convert.ToBoolean(vwPhoneBookList.chkWithMobile.IsChecked);
            List<Person> persons = DataAccess.GetPersonList(_pMode, withMobile: test);

            // With empty search text the list is not filtered and the full reloaded list is shown.
            if (vwPhoneBookList.txtSearch.Text != string.Empty)
            {
                object selVal = vwPhoneBookList.comSearch.SelectedValue;

                // If nothing is selected or the value is not an int, no filter is applied; numbers
                // outside 1 to 4 also match no case and leave the list unfiltered.
                if (selVal is int)
                {
                    var SelSearchField = (int)selVal; 
                    switch (SelSearchField)
                    {
                        case 1:
                            // string.Contains is ordinal and case-sensitive; for example,
                            // searching for "Ali" keeps "Alireza" but drops "ali".
                            persons = persons.Where(s => s.Name.ToString().Contains(vwPhoneBookList.txtSearch.Text)).ToList();
                            break;
                        case 2:
                            persons = persons.Where(s => s.LName.ToString().Contains(vwPhoneBookList.txtSearch.Text)).ToList();
                            break;
                        case 3:
                            // Mobile is compared as text, so searching "912" keeps any number with
                            // those three digits anywhere in it.
                            persons = persons.Where(s => s.Mobile.ToString().Contains(vwPhoneBookList.txtSearch.Text)).ToList();
                            break;
                        case 4:
                            persons = persons.Where(s => s.Code.ToString().Contains(vwPhoneBookList.txtSearch.Text)).ToList();
                            break;
                    }
                }
            }

            CursorService.SetBusyState();
            // persons is always a new list here, so this assignment always notifies the view.
            PersonList = persons;
        }
        #endregion
    }
}
