/*
 * Backs a wizard step that picks the participants of a match by wrapping a
 * ShowNumberWithTypeViewModel, which holds the list type and the chosen numbers. The constructor
 * restricts that inner view model to two list types and, when given existing participants, loads
 * their mobiles into it so an earlier selection reappears. The list-type and number properties
 * read through to the inner view model rather than keeping copies. CheckFieldCommand then turns
 * the current type and selection into IsValidMatch.
 */
using Calbevan.Analytics;
using Sms.Common;
using Sms.Controls;
using Sms.Controls.MyUserControl;
using Sms.DAL;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sms.Design.ViewModels.MatchWizard
{
    public class ParticipantMatchWizardViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        #region Fields

        private Random randomClass = new Random();
        private BasicButton currentBasicButton;
        private ModalDialogService modalDialogService;

        private readonly FrameNavigationService _navigationService;
        private readonly IMessageBoxService _messageBoxService;
        private List<SMSMatchList> _objSmsMatchParticipantList;
        private ShowNumberWithTypeViewModel _showNumberWithType;
        private object _selNumerListType;

        private bool _isValidMatch;
        #endregion Fields

        #region Constructor
        public ParticipantMatchWizardViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService, List<SMSMatchList> objSmsMatchParticipantList)
        {
            _messageBoxService = messageBoxService;
            _navigationService = navigationService;

            _objSmsMatchParticipantList = objSmsMatchParticipantList;
            _showNumberWithType = new ShowNumberWithTypeViewModel(_messageBoxService, _navigationService);
            // This runs before the participants are loaded below, so the inner view model already
            // has its list types set when the numbers arrive.
            ShowNumberWithTypeDataContext.SetNumberListType(enumPhoneListType.IsMatch, enumPhoneListType.CustomList);
            if (objSmsMatchParticipantList != null)
            {
                // An empty list gives type 2. Otherwise the first participant's Type is used, so
                // the list is assumed to share one type.
                SelNumerListType = objSmsMatchParticipantList.Count == 0 ? 2 : objSmsMatchParticipantList.Select(s => s.Type).FirstOrDefault();
                // A participant without a PersonID gets Code -1. FullName is left empty because
                // only the mobile number is carried over.
                List<Person> LstPerson = objSmsMatchParticipantList.Select(s => new Person
                {
                    Code = s.PersonID != null ? Convert.ToInt32(s.PersonID) : -1,
                    Mobile = s.MobileNumber,
                    FullName = ""
                }).ToList();

                // The counters are passed by reference to satisfy AddNumberRange's signature.
                // Their updated values are not read here.
                int groupCount = 0, count = 0, pageCount = 0;
                _showNumberWithType.AddNumberRange(LstPerson, ref groupCount, ref count, ref pageCount);
            }

        }
        #endregion Constructor

        #region Properties
        public ShowNumberWithTypeViewModel ShowNumberWithTypeDataContext
        {
            get => _showNumberWithType;
            set
            {
                if (_showNumberWithType == value)
                    return;
                _showNumberWithType = value;
                // The getter of SelNumerListType reads from the inner view model, so swapping that
                // view model changes its value and bindings must be told.
                RaisePropertyChanged("SelNumerListType");
            }
        }

        public object SelNumerListType
        {
            get => _showNumberWithType.SelNumerListType;
            set
            {
                if (_showNumberWithType.SelNumerListType == value)
                    return;
                _showNumberWithType.SelNumerListType = value;
            }
        }

        public List<SmsNumber> SelNumber => _showNumberWithType.SelNumber;

        public bool IsValidMatch
        {
            get => _isValidMatch;
            set
            {
                if (_isValidMatch == value)
                    return;
                _isValidMatch = value;
                RaisePropertyChanged("IsValidMatch");
            }
        }

        #endregion Properties

        #region Commands
        private GalaSoft.MvvmLight.Command.RelayCommand _checkFieldCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand CheckFieldCommand => _checkFieldCommand ?? (_checkFieldCommand = new GalaSoft.MvvmLight.Command.RelayCommand(delegate
                                                                           {
                                                                               // Type 2 is valid even with no numbers, while any
                                                                               // other non-negative type needs at least one
                                                                               // selected number. For example, type 0 with three
                                                                               // numbers gives true, and type 0 with none or type
                                                                               // -1 gives false.
                                                                               if (SelNumerListType != null && Convert.ToInt32(SelNumerListType) >= 0 && (Convert.ToInt32(SelNumerListType) == 2 || (SelNumber != null && SelNumber.Count > 0)))
                                                                                   IsValidMatch = true;
                                                                               else
                                                                                   IsValidMatch = false;
                                                                           }));
        #endregion Commands
    }
}
