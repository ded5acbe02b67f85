/*
 * Backs the wizard step where the user picks which phone numbers an auto-answer rule applies to.
 * The numbers themselves live in a nested ShowNumberWithTypeViewModel, which this class creates,
 * configures and reads through. Choosing a message type clears that list and limits which list
 * types and input methods are allowed. When an existing secretary record is passed in, its saved
 * numbers and list type are loaded into the nested model. CheckFieldCommand then sets IsValidMatch
 * from the current list type and selection.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight;
using CommonServiceLocator;
using Sms.Common;
using Sms.DAL;
using Sms.Controls.MyUserControl;

namespace Sms.Design.ViewModels.AutoAnswerWizard
{
    public class NumberListAutoAnswerWizardViewModel : ViewModelBase
    {
        private readonly Random rndNumber = new Random(); 
        private BasicButton accountListMenuLBtn;
        readonly ModalDialogService modalDialogService;
        readonly FrameNavigationService navigationService;
        private readonly IMessageBoxService messageBoxService;
        private SMSSecretary objSmsSecretary;
        private List<SmsSecretaryMobileList> objSmsSecretaryList;  
       
        private object _selMessageType;
        private ShowNumberWithTypeViewModel _showNumberWithTypeViewModel;
        private object _selNumberListType;
        private bool _isValidMatch;
        private RelayCommand _checkFieldCommand;

        /// <summary>
        /// A null objSmsSecretary means a new rule, so nothing is preloaded; otherwise the saved
        /// numbers are loaded straight away.
        /// </summary>
        public NumberListAutoAnswerWizardViewModel(
              IMessageBoxService messageBoxService,
              FrameNavigationService navigationService, SMSSecretary objSmsSecretary, List<SmsSecretaryMobileList> objSmsSecretaryList
           )
        {          
            this.messageBoxService = messageBoxService;
            this.navigationService = navigationService;
            this.objSmsSecretary = objSmsSecretary;
            this.objSmsSecretaryList = objSmsSecretaryList;

            ShowNumberWithTypeDataContext = new ShowNumberWithTypeViewModel(
                this.messageBoxService,
                this.navigationService
            );
            if (objSmsSecretary != null) { FillMessage(); }

        }

        /// <summary>
        /// Restores the saved list type and turns each saved number into a Person for the nested
        /// model. A null PersonID becomes Code -1, and FullName is left empty. The repeated,
        /// invalid and added counts that AddNumberRange reports are not used.
        /// </summary>
        private void FillMessage()
        {
            this.SelNumerListType = objSmsSecretary.PhoneListType;
            List<Person> persons = objSmsSecretaryList.Select(s => new Person {Code = s.PersonID == null ? -1 : Convert.ToInt32(s.PersonID), Mobile = s.MobileNumber, FullName = "" }).ToList();
            int repeatedCount = 0, invalidCount = 0, addedCount = 0;
            ShowNumberWithTypeDataContext.AddNumberRange(persons, ref repeatedCount, ref invalidCount, ref addedCount);
        }

        /// <summary>
        /// Setting a new type always empties the number list first, so numbers added under the
        /// previous type never carry over.
        /// </summary>
        public object MessageType
        {
            get
            {
                return _selMessageType;
            }
            set
            {
                if (_selMessageType == value) return;
                _selMessageType = value;
                this.ShowNumberWithTypeDataContext.NumberList.Clear();

                // Plain SMS allows manual entry, the number creator and text-file import, and
                // offers three list types with none preselected (-1).
                if (Convert.ToInt32(enumMessageType.Sms) == Convert.ToInt32(_selMessageType))
                {
                    this.ShowNumberWithTypeDataContext.EnableAddManualNumber = true;
                    this.ShowNumberWithTypeDataContext.EnableAddWithNumberCreator = true;
                    this.ShowNumberWithTypeDataContext.EnableAddNumberFromTxtFile = true;
                    this.ShowNumberWithTypeDataContext.SetNumberListType(
                    new enumPhoneListType[] { enumPhoneListType.Normal, enumPhoneListType.Addressbook, enumPhoneListType.Creator });
                    this.SelNumerListType = -1;
                }
                else if (Convert.ToInt32(enumMessageType.DirectSms) == Convert.ToInt32(_selMessageType))
                {
                    this.ShowNumberWithTypeDataContext.EnableAddManualNumber = false;
                    this.ShowNumberWithTypeDataContext.EnableAddWithNumberCreator = false;
                    this.ShowNumberWithTypeDataContext.EnableAddNumberFromTxtFile = false;
                    this.ShowNumberWithTypeDataContext.SetNumberListType(
                    new enumPhoneListType[] { enumPhoneListType.Normal, enumPhoneListType.Addressbook, enumPhoneListType.Creator });
                    this.SelNumerListType = -1;
                }
                else if (Convert.ToInt32(enumMessageType.VoiceMessage) == Convert.ToInt32(_selMessageType))
                {
                    this.ShowNumberWithTypeDataContext.EnableAddManualNumber = false;
                    this.ShowNumberWithTypeDataContext.EnableAddWithNumberCreator = false;
                    this.ShowNumberWithTypeDataContext.EnableAddNumberFromTxtFile = false;
                    this.ShowNumberWithTypeDataContext.SetNumberListType(
                        new enumPhoneListType[] { enumPhoneListType.Normal });
                    this.SelNumerListType = 0;
                }
                // This runs after the list type was reset above, so when editing, the saved list
                // type and numbers replace the reset and the cleared list.
                if (objSmsSecretary != null)
                {
                    FillMessage();
                }
                this.RaisePropertyChanged("MessageType");
            }
        }

        public ShowNumberWithTypeViewModel ShowNumberWithTypeDataContext
        {
            get { return _showNumberWithTypeViewModel; }

            set
            {
                if (_showNumberWithTypeViewModel == value)
                    return;
                _showNumberWithTypeViewModel = value;

                RaisePropertyChanged("SelectNumberNetworkDataContext");
            }
        }

        /// <summary>
        /// Read through from the nested model, so it reflects whatever the user has selected there.
        /// </summary>
        public System.Collections.Generic.List<SmsNumber> SelNumber
        {
            get
            {
                return this.ShowNumberWithTypeDataContext.SelNumber;
            }
        }

        /// <summary>
        /// Stored only in the nested model; this wrapper raises no change notification of its own.
        /// </summary>
        public object SelNumerListType
        {
            get
            {
                return this.ShowNumberWithTypeDataContext.SelNumerListType;
            }
            set
            {
                if (this.ShowNumberWithTypeDataContext.SelNumerListType == value)
                    return;
                this.ShowNumberWithTypeDataContext.SelNumerListType = value;
            }
        }

        public bool IsValidMatch
        {
            get
            {
                return _isValidMatch;
            }

            set
            {
                if (_isValidMatch == value)
                    return;
                _isValidMatch = value;
                this.RaisePropertyChanged("IsValidMatch");               
            }
        }

        /// <summary>
        /// Valid only when a list type is chosen (not null and not negative). A Creator list passes
        /// with no numbers selected; any other type needs at least one selected number. Examples:
        /// -1 gives false, Creator with an empty selection gives true, Normal with zero numbers
        /// gives false.
        /// </summary>
        private bool check()
        {
            if (SelNumerListType != null && Convert.ToInt32(SelNumerListType) >= 0)
            {
                if (Convert.ToInt32(SelNumerListType) == (int)enumPhoneListType.Creator)
                    return true;
                else if ((SelNumber != null) && (SelNumber.Count > 0))
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Created once on first read and then reused, so bindings keep the same instance.
        /// </summary>
        public RelayCommand CheckFieldCommand
        {
            get
            {               
                return _checkFieldCommand ?? (_checkFieldCommand = new RelayCommand(() =>
                {
                    // IsValidMatch notifies only when its value actually changes, so running the
                    // check again with the same result raises no event.
                    if (check())
                    {
                        IsValidMatch = true;
                        return;
                    }
                    else
                    {
                        IsValidMatch = false;
                        return;
                    }                    
                }));
            }
        }
    } 
}
