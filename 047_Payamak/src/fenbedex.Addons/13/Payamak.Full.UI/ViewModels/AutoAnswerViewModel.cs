/*
 * Backs a screen for managing SMSSecretary auto-answer records. The constructor loads every record
 * from DataAccess and builds six search modes. The commands then filter that list, copy the
 * selected record's two texts into Text and TextForPerson, delete a record after the user
 * confirms, or open the AutoAnswerWizard as a modal dialog to create or edit one. AutoAnswerList
 * is the shared state that Filter, Delete and both wizard commands replace. SelAutoAnswerList, set
 * by the view, is what SetText, Delete and Edit read. Every change reaches the view through
 * RaisePropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Common;
using Sms.Controls;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using Sms.Design.ViewModels.AutoAnswerWizard;
using Sms.Design.Views;
using Sms.Design.Views.AutoAnswerWizard;
using Sms.Design.Views.Dialogs;
using Sms.DAL;

namespace Sms.Design.ViewModels
{
    /// <summary>
    /// Talks to the database directly through the static DataAccess methods, so each refresh
    /// re-reads the whole record list rather than patching the existing one.
    /// </summary>
    public class AutoAnswerViewModel : ViewModelBase 
    {
        #region Private Variable.

        private readonly FrameNavigationService _navigationService;
        private readonly IMessageBoxService _messageBoxService;
        /// <summary>
        /// Not readonly, because EditCommand and ShowAutoAnswerWizardCommand each assign a new
        /// instance before showing their dialog.
        /// </summary>
        private ModalDialogService _modalDialogService;

        /// <summary>
        /// Holds six entries, tagged 1 to 6, which match the cases in the FilterCommand switch.
        /// </summary>
        private ObservableCollection<ListItem> _searchTypeList;
        private object _inSelectedsearchTypeList;
        /// <summary>
        /// Replaced as a whole rather than changed in place, and only through the AutoAnswerList
        /// setter, so the view is notified of each new list.
        /// </summary>
        private List<SMSSecretary> _autoAnswerList;
        /// <summary>
        /// Typed as object because the view binds it; the commands cast it to SMSSecretary.
        /// </summary>
        private object _selectedAutoAnswerList;
        private string _text;
        private string _textForPerson;

        private RelayCommand<AutoAnswer> _filterCommand;
        private RelayCommand _setTextCommand;
        private RelayCommand _deleteCommand;
        private RelayCommand _editCommand;
        private RelayCommand _showAutoAnswerWizardCommand;

        #endregion

        #region Constructors

        public AutoAnswerViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {
            _messageBoxService = messageBoxService;
            _navigationService = navigationService;

            // FindResource throws if the key is absent from the application resources, so all six
            // keys must exist for the view model to be built.
            ListItem item = new ListItem { Content = (string)Application.Current.FindResource("strAutoAnswerSearch"),Tag = 1, };
            _searchTypeList = new ObservableCollection<ListItem>();
            _searchTypeList.Add(item);
            item = new ListItem { Content = (string)Application.Current.FindResource("strAutoAnswerSearchFarsi"), Tag = 2, };
            _searchTypeList.Add(item);
            item = new ListItem { Content = (string)Application.Current.FindResource("strAutoAnswerSearchEng"), Tag = 3, };
            _searchTypeList.Add(item);
            item = new ListItem { Content = (string)Application.Current.FindResource("strAutoAnswerSearchSubject"), Tag = 4, };
            _searchTypeList.Add(item);
            item = new ListItem { Content = (string)Application.Current.FindResource("strAutoAnswerSearchAnswer"), Tag = 5, };
            _searchTypeList.Add(item);
            item = new ListItem { Content = (string)Application.Current.FindResource("strAutoAnswerSearchCommand"), Tag = 6, };
            _searchTypeList.Add(item);

            // Boxed int 1, equal to the Tag of the first search mode, so searching by name is the
            // starting choice.
            _inSelectedsearchTypeList = 1;
            // Fills the grid at construction; the search box starts empty, so this full list is
            // also what an empty search restores.
            _autoAnswerList = Sms.DAL.DataAccess.GetSMSSecretary();
        }

        #endregion

        #region Property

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

        public object SelSearchTypeList
        {
            get { return _inSelectedsearchTypeList; }
            set
            {
                // == on object compares references, so a newly boxed value equal to the current
                // one still gets through and raises the notification.
                if (_inSelectedsearchTypeList == value) return;
                {
                    _inSelectedsearchTypeList = value;
                    RaisePropertyChanged("SelSearchTypeList");
                }

            }
        }

        public List<SMSSecretary> AutoAnswerList
        {
            get { return _autoAnswerList; }
            set
            {
                // Lists compare by reference, and every DataAccess call returns a new list, so
                // each reload or filter raises the change.
                if (_autoAnswerList == value) return;
                 _autoAnswerList = value;
                RaisePropertyChanged(() => AutoAnswerList);
            }
        }

        public object SelAutoAnswerList
        {
            get { return _selectedAutoAnswerList; }
            set
            {
                if (_selectedAutoAnswerList == value) return;
                {
                    _selectedAutoAnswerList = value;
                    RaisePropertyChanged("SelAutoAnswerList");
                }
            }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                // String == compares by value, so setting the same text again raises nothing.
                if (_text == value) return;
                 _text = value;
                RaisePropertyChanged("Text");
            }
        }

        public string TextForPerson
        {
            get { return _textForPerson; }
            set
            {
                if (_textForPerson == value) return;
                _textForPerson = value;
                RaisePropertyChanged("TextForPerson");
            }
        }

        #endregion

        #region Commands

        public RelayCommand<AutoAnswer> FilterCommand
        {
            get
            {
                // Created on first access and cached. The parameter is the AutoAnswer view itself,
                // whose txtSearch and comSearch controls are read directly, and a null parameter
                // does nothing.
                return _filterCommand ?? (_filterCommand = new RelayCommand<AutoAnswer>(param =>
                   {
                       var vwAutoAnswer = param;
                       if (vwAutoAnswer == null)
                           return;

                       // Each run starts from a fresh full list, so filters never stack: searching
                       // "ab" and then "a" still matches against all records.
                       List<SMSSecretary> lstFilter = Sms.DAL.DataAccess.GetSMSSecretary();
                       // With an empty search box the full list is assigned unchanged, which
                       // clears any earlier filter.
                       if (vwAutoAnswer.txtSearch.Text != string.Empty)
                       {
                           object selectedValue = vwAutoAnswer.comSearch.SelectedValue;
                           // The combo box's selected value must be a boxed int from 1 to 6. Any
                           // other type or number falls through and leaves the list unfiltered.
                           if (selectedValue is int)
                               switch ((int)selectedValue)
                               {
                                   case 1:
                                       // string.Contains is ordinal and case-sensitive, so with
                                       // mode 1 the text "Ali" matches the name "Ali Reza" but not
                                       // "ali".
                                       lstFilter =lstFilter.Where(s => s.Name.Contains(vwAutoAnswer.txtSearch.Text)).ToList();
                                       break;
                                   case 2:
                                       lstFilter =lstFilter.Where(s =>s. KeyPersian.ToString().Contains(vwAutoAnswer.txtSearch.Text)).ToList();
                                       break;
                                   case 3:
                                       lstFilter =lstFilter.Where(s => s.KeyEnglish.ToString().Contains(vwAutoAnswer.txtSearch.Text)).ToList();
                                       break;
                                   case 4:
                                       lstFilter =lstFilter.Where(s => s.Text.ToString().Contains(vwAutoAnswer.txtSearch.Text)).ToList();
                                       break;
                                   case 5:
                                       lstFilter =lstFilter.Where(s => s.TextForPerson.ToString().Contains(vwAutoAnswer.txtSearch.Text)).ToList();
                                       break;
                                   case 6:
                                       lstFilter =lstFilter.Where(s => s.Parameter.ToString().Contains(vwAutoAnswer.txtSearch.Text)).ToList();
                                       break;
                                   default:
                                       break;
                               }
                       }
                       // Swapping in a new list refreshes the grid; SelAutoAnswerList keeps
                       // whatever the view sets after the rebind.
                       AutoAnswerList = lstFilter;

                   }));
            }
        }

        public RelayCommand SetTextCommand
        {
            get
            {
                // Copies the selected record's answer texts into the bound text boxes; with
                // nothing selected, both keep their current values.
                return _setTextCommand ?? (_setTextCommand = new RelayCommand(() =>
                {
                    if (SelAutoAnswerList == null)
                        return;
                    // Assumes the selected grid item is an SMSSecretary; any other type makes the
                    // cast throw InvalidCastException.
                    var selSecItem = (SMSSecretary)SelAutoAnswerList;
                    Text = selSecItem.Text;
                    TextForPerson = selSecItem.TextForPerson;
                }));
            }
        }

        public RelayCommand DeleteCommand
        {
            get
            {
                return _deleteCommand ?? (_deleteCommand = new RelayCommand(() =>
                   {
                       if (SelAutoAnswerList == null)
                           return;
                       var selSecItem = (SMSSecretary)SelAutoAnswerList;
                       // The strings are resource references resolved by the message box service.
                       // Only OK continues, and Cancel or closing the box leaves the data
                       // untouched.
                       var result = _messageBoxService.Show("Payamak:strQuestionDeleteAutoAnswerOne", "Payamak:strAutoAnswerTitle", Sms.Design.DialogService.GenericMessageBoxButton.OkCancel);
                       if (result == Sms.Design.DialogService.GenericMessageBoxResult.Ok)
                       {
                           // Deletes by ID and then re-reads the whole list so the grid drops the
                           // row.
                           DataAccess.DeleteSMSSecretary(selSecItem.ID);
                           AutoAnswerList = Sms.DAL.DataAccess.GetSMSSecretary();
                           // Clears the texts that belonged to the deleted record, so they no
                           // longer show after it is gone.
                           Text = "";
                           TextForPerson = "";
                       }

                   }));
            }
        }

        public RelayCommand EditCommand
        {
            get
            {
                return _editCommand ?? (_editCommand = new RelayCommand(() =>
                    {
                        if (SelAutoAnswerList == null)
                            return;

                        var selSecItem = (SMSSecretary)SelAutoAnswerList;
                        var autoAnswerWizard = new Sms.Design.Views.AutoAnswerWizard.AutoAnswerWizard();
                        // Edit mode passes the selected record together with its mobile list,
                        // fetched by the record's ID, whereas the create command passes null for
                        // both.
                        var wizVmodel = new AutoAnswerWizardViewModel(_messageBoxService, _navigationService, selSecItem,
                            DataAccess.GetSMSSecretaryMobileList(selSecItem.ID));
                        // Set before the wizard is wrapped in DialogViewBase and shown.
                        autoAnswerWizard.HeadeBar1.DialogWindow = true;
                        autoAnswerWizard.DataContext = wizVmodel;
                         // A new dialog service is made on every call, replacing the one kept in
                         // the field.
                         _modalDialogService = new ModalDialogService();
                        var viewbase = new DialogViewBase(autoAnswerWizard);
                         // The callback runs after the dialog closes. It reloads the list only
                         // when DialogResult equals true, so a cancelled or plainly closed dialog
                         // leaves the grid as it was.
                         _modalDialogService.ShowDialog(viewbase, wizVmodel, vm =>
                         {
                             if (viewbase.DialogResult.Equals(true))
                             {
                                 AutoAnswerList = Sms.DAL.DataAccess.GetSMSSecretary();
                             }
                         }, true);
                    }));
            }
        }

        public RelayCommand ShowAutoAnswerWizardCommand
        {
            get
            {
                // Same dialog flow as EditCommand, but it needs no selection, so it can run at any
                // time.
                return _showAutoAnswerWizardCommand ?? (_showAutoAnswerWizardCommand = new RelayCommand(() =>
                       {


                           var autoAnswerWizard = new Sms.Design.Views.AutoAnswerWizard.AutoAnswerWizard();
                           // Null for both the record and its mobile list tells the wizard to
                           // start a new, empty auto-answer.
                           var wizVmodel = new AutoAnswerWizardViewModel(_messageBoxService, _navigationService, null, null);
                           autoAnswerWizard.HeadeBar1.DialogWindow = true;
                           autoAnswerWizard.DataContext = wizVmodel;
                            _modalDialogService = new ModalDialogService();
                           var viewbase = new Sms.Design.Views.Dialogs.DialogViewBase(autoAnswerWizard);
                            _modalDialogService.ShowDialog(viewbase, wizVmodel, vm =>
                            {
                                // A successful save shows up only through this reload, because the
                                // wizard's record is never added to AutoAnswerList directly.
                                if (viewbase.DialogResult.Equals(true))
                                {
                                    AutoAnswerList = Sms.DAL.DataAccess.GetSMSSecretary();
                                }
                            }, true);



                       }));
            }
        }

        #endregion


    }
}
