/*
 * View model for a screen that lists SMS template groups and lets the user add, rename or delete
 * them through DataAccess. The bound ID and Name properties form a single edit form, and
 * CancelButton's visibility doubles as the mode flag: Collapsed means add, Visible means edit.
 * EditTemplateGroupCommand copies the selected group into the form and switches to edit mode.
 * AddOrEditTemplateGroupCommand then inserts or updates depending on that flag, and CancelCommand
 * returns to add mode. After each write the whole list is reloaded into a new collection, and the
 * form is reset to DataAccess's current ID and an empty Name.
 */
using System;
using System.Collections.ObjectModel;
using Sms.Design.NavigationService;
using Sms.DAL;
using Sms.Design.DialogService;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Calbevan.Loger;
using System.Windows;

namespace Sms.Design.ViewModels
{
    public class TemplateGroupViewModel : ViewModelBase
    {
        #region Field
        private readonly FrameNavigationService _NavigationService;
        private readonly IMessageBoxService _MessageBoxService;
        private string _ID;
        private string _Name;
        private ObservableCollection<SMSTemplateGroup> _TemplateGroupList;
        /// <summary>
        /// Typed as object, so EditTemplateGroup and DeleteTemplateGroup cast it to
        /// SMSTemplateGroup. A non-null value of any other type makes that cast throw.
        /// </summary>
        private object _SelTemplateGroupList;
        /// <summary>
        /// Besides controlling whether the cancel button shows, this value is the mode flag that
        /// AddOrEditTemplateGroup and Cancel read and reset.
        /// </summary>
        private Visibility _CancelButton;
        #endregion

        #region Ctor
        public TemplateGroupViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {
            _NavigationService = navigationService;
            _MessageBoxService = messageBoxService;

            // The form starts with the ID that DataAccess reports, so ID is already non-empty and
            // only an empty Name keeps CanAddOrEditTemplateGroup false.
            ID = DataAccess.GetCurrentIdSmsTemplateGroup().ToString();

            TemplateGroupList = new ObservableCollection<SMSTemplateGroup>(DataAccess.GetSmsTemplateGroup());

            // Collapsed puts the form in add mode, so the first save inserts a new group.
            CancelButton = Visibility.Collapsed;
        }
        #endregion

        #region Properties
        public string ID
        {
            get
            {
                return _ID;
            }

            set
            {
                if (_ID != value)
                {
                    _ID = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }
        public string Name
        {
            get
            {
                return _Name;
            }

            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        public ObservableCollection<SMSTemplateGroup> TemplateGroupList
        {
            get
            {
                return _TemplateGroupList;
            }
            set
            {
                if (_TemplateGroupList == value)
                    return;
                _TemplateGroupList = value;
                // Callers replace the whole collection rather than editing it, so this
                // notification is what makes the bound list show the reloaded rows.
                RaisePropertyChanged(() => TemplateGroupList);
            }
        }

        public object SelTemplateGroupList
        {
            get
            {
                return _SelTemplateGroupList;
            }
            set
            {
                if (_SelTemplateGroupList == value)
                    return;
                _SelTemplateGroupList = value;
                RaisePropertyChanged(() => SelTemplateGroupList);
            }
        }

        public Visibility CancelButton
        {
            get
            {
                return _CancelButton;
            }
            set
            {
                if (_CancelButton == value)
                    return;
                _CancelButton = value;
                RaisePropertyChanged(() => CancelButton);
            }
        }
        #endregion

        #region Command
        #region AddOrEditTemplateGroupCommand

        private RelayCommand _AddOrEditTemplateGroupCommand;
        /// <summary>
        /// Gets the AddOrEditTemplateGroupCommand.
        /// </summary>
        public RelayCommand AddOrEditTemplateGroupCommand
        {
            get
            {
                // The command is created on first access and reused afterwards, with
                // CanAddOrEditTemplateGroup supplying its CanExecute result.
                return _AddOrEditTemplateGroupCommand
                    ?? (_AddOrEditTemplateGroupCommand = new RelayCommand(
                                          AddOrEditTemplateGroup,
                                          () => CanAddOrEditTemplateGroup()));
            }
        }

        private void AddOrEditTemplateGroup()
        {
            // Collapsed means add mode: Name is inserted as a new group. Visible means
            // EditTemplateGroup loaded a row, so that row is updated instead.
            if (CancelButton == Visibility.Collapsed)
            {
                DataAccess.InsertSmsTemplateGroup(this.Name);
                this.TemplateGroupList = new ObservableCollection<SMSTemplateGroup>(DataAccess.GetSmsTemplateGroup());
            }
            else
            {
                CancelButton = Visibility.Collapsed;
                // The mode is reset before the update, and ID holds the selected row's key as
                // text. For example, "7" becomes 7, so only that group is renamed.
                DataAccess.EditSmsTemplateGroup(Convert.ToInt32(this.ID), this.Name);
                TemplateGroupList = new ObservableCollection<SMSTemplateGroup>(DataAccess.GetSmsTemplateGroup());
            }

            // Clears the form back to add mode. The empty Name makes CanAddOrEditTemplateGroup
            // return false until the user types a new name.
            this.ID = DataAccess.GetCurrentIdSmsTemplateGroup().ToString();
            this.Name = "";
        }

        private bool CanAddOrEditTemplateGroup()
        {
            // Both fields must be non-null and non-empty. For example, ID "5" with Name "" gives
            // false, while ID "5" with Name "Promo" gives true.
            if (this.ID == null || this.Name == null || this.ID == "" || this.Name == "")
            {
                return false;
            }
            return true;
        }



        #endregion

        #region EditTemplateGroupCommand

        private RelayCommand _EditTemplateGroupCommand;
        /// <summary>
        /// Gets the EditTemplateGroupCommand.
        /// </summary>
        public RelayCommand EditTemplateGroupCommand
        {
            get
            {
                return _EditTemplateGroupCommand
                    ?? (_EditTemplateGroupCommand = new RelayCommand(
                                          EditTemplateGroup));
            }
        }

        /// <summary>
        /// The command has no CanExecute check, so it can run with nothing selected. The null check
        /// returns early in that case.
        /// </summary>
        private void EditTemplateGroup()
        {
            if(SelTemplateGroupList == null)
                return;

            var template = (SMSTemplateGroup)SelTemplateGroupList;
            ID = template.ID.ToString();
            Name = template.Name;
            
            // Switches to edit mode, so the next AddOrEditTemplateGroup call updates this group
            // instead of inserting a new one.
            CancelButton = Visibility.Visible;
        }

        #endregion

        #region DeleteTemplateGroupCommand

        private RelayCommand _DeleteTemplateGroupCommand;
        /// <summary>
        /// Gets the DeleteTemplateGroupCommand.
        /// </summary>
        public RelayCommand DeleteTemplateGroupCommand
        {
            get
            {
                return _DeleteTemplateGroupCommand
                    ?? (_DeleteTemplateGroupCommand = new RelayCommand(
                                          DeleteTemplateGroup));
            }
        }

        private void DeleteTemplateGroup()
        {
            if (SelTemplateGroupList == null)
                return;

            var selTemplate = (SMSTemplateGroup)SelTemplateGroupList;
            // Only an Ok answer continues; Cancel or any other result leaves the data untouched.
            var result = _MessageBoxService.Show(Translate.DelMess, Translate.DelTitle,
                                                 GenericMessageBoxButton.OkCancel);
            if (result != GenericMessageBoxResult.Ok)
                return;
            try
            {
                DataAccess.DeleteSmsTemplateGroup(selTemplate.ID);
                TemplateGroupList = new ObservableCollection<SMSTemplateGroup>(DataAccess.GetSmsTemplateGroup());
            }
            catch (Exception ex)
            {
                // If the delete or the reload throws, the error is logged and shown, and
                // TemplateGroupList keeps its previous contents.
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                _MessageBoxService.Show(ex.Message, Translate.ErrorTitle, GenericMessageBoxButton.Ok);
            }
        }


        #endregion

        #region CancelCommand

        private RelayCommand _CancelCommand;
        /// <summary>
        /// Gets the CancelCommand.
        /// </summary>
        public RelayCommand CancelCommand
        {
            get
            {
                return _CancelCommand
                    ?? (_CancelCommand = new RelayCommand(
                                          Cancel));
            }
        }

        /// <summary>
        /// Leaves edit mode without writing anything, discarding the loaded values and restoring
        /// the same form state that a completed save produces.
        /// </summary>
        private void Cancel()
        {
            CancelButton = Visibility.Collapsed;
            ID = DataAccess.GetCurrentIdSmsTemplateGroup().ToString();
            Name = "";
        }

        #endregion
        #endregion
    }
}
