/*
 * Edits the two texts of an auto-answer entry in a wizard step: a plain text held here, and a
 * person-directed text held as the Message of an embedded SmsCreatorViewModel. Picking a
 * MessageType clears both texts, sets the two visibility flags opposite each other and, for types
 * other than NotPublicMessage, switches the creator's pattern list. If an SMSSecretary was
 * supplied, its stored texts are then reloaded. One command reports the SMS part count and current
 * keyboard language for the plain text, and another checks that at least one text is filled.
 */
using System;

using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using GalaSoft.MvvmLight;
using System.Windows.Forms;
using Sms.Controls.MyUserControl;
using Sms.Common;
using Sms.DAL;
using GalaSoft.MvvmLight.Command;

namespace Sms.Design.ViewModels.AutoAnswerWizard
{
    /// <summary>
    /// Bound as a view model through MVVM Light; change notifications come from
    /// ViewModelBase.RaisePropertyChanged.
    /// </summary>
    public class TextAutoAnswerWizardViewModel : ViewModelBase
    {
        #region Private fields

        private readonly FrameNavigationService _navigationService;
        private readonly IMessageBoxService _messageBoxService;
        private BasicButton _cmdProfile;
        private Random _random;

        /// <summary>
        /// Optional source entry; when null the wizard starts with empty texts.
        /// </summary>
        private SMSSecretary _objSmsSecretary;
        private int autoAnswerUnitId;

        private object _messageType;
        private bool _isPublicMessageType;
        private bool _isNotPublicMessageType;
        private string _normalText;        
        /// <summary>
        /// Owns the creator view model whose Message backs TextForPerson, so it must never be null
        /// once construction finishes.
        /// </summary>
        private SmsCreatorViewModel _smsCreatorDataContext;

        private string _currentLanguageKeyBoard;
        private string _partOfMessage;

        private RelayCommand _cmdMessageChange;
        private bool _isValidMatch;
        private RelayCommand _cmdCheckFieldCommand;

        #endregion

        #region Constructors
        public TextAutoAnswerWizardViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService, SMSSecretary objSmsSecretary)
        {
            _random = new Random(Guid.NewGuid().ToString().GetHashCode());
            autoAnswerUnitId = 0;
            this._messageBoxService = messageBoxService;
            this._navigationService = navigationService;
            _objSmsSecretary = objSmsSecretary;
            // The creator must exist before LoadFromSecretary or the TextForPerson setter runs,
            // since both read and write its Message.
            _smsCreatorDataContext = new SmsCreatorViewModel(this._messageBoxService, this._navigationService);

            // With a secretary both fields start from its stored values; without one both start as
            // empty strings.
            if (_objSmsSecretary != null)
            {
                LoadFromSecretary();
            }
            else
            {
                NormalText = "";
                TextForPerson = "";
            }
        }
        #endregion

        #region Property

        public object MessageType
        {
            get { return _messageType; }
            set
            {
                // The equality test runs on object, so it compares references; a boxed value equal
                // to the current one but in a new box still passes and clears the texts.
                if (_messageType == value)
                    return;

                _messageType = value;
                NormalText = "";
                TextForPerson = "";

                // Convert.ToInt32 compares numeric values, so the setter accepts either an enum
                // value or a boxed int from the view.
                if (Convert.ToInt32(enumMessageType.NotPublicMessage) == Convert.ToInt32(_messageType))
                {
                    IsPublicMessageType = true;
                    IsNotPublicMessageType = false;
                }
                else if (Convert.ToInt32(enumMessageType.PublicMessage) == Convert.ToInt32(_messageType))
                {
                    IsPublicMessageType = false;
                    IsNotPublicMessageType = true;
                    SmsCreatorDataContext.SetPatternList(enumPatternMode.AutoAnswerTelephone);
                }
                else
                {
                    // Any value matching neither named member, such as a third enum member, takes
                    // the AutoAnswerIrancell pattern list.
                    IsPublicMessageType = false;
                    IsNotPublicMessageType = true;
                    SmsCreatorDataContext.SetPatternList(enumPatternMode.AutoAnswerIrancell);
                }

                // Runs after the clearing above, so for an existing entry the texts come back to
                // the stored values on every type change; only a new entry keeps them empty.
                if (_objSmsSecretary != null)
                {
                    LoadFromSecretary();
                }

                RaisePropertyChanged("IsPublicMessageType");
            }
        }

        public bool IsPublicMessageType
        {
            get { return _isPublicMessageType; }
            set
            {
                if (_isPublicMessageType != value)
                {
                    _isPublicMessageType = value;

                    RaisePropertyChanged("IsPublicMessageType");
                }
            }
        }

        public bool IsNotPublicMessageType
        {
            get { return _isNotPublicMessageType; }
            set
            {
                if (_isNotPublicMessageType != value)
                {
                    _isNotPublicMessageType = value;
                    RaisePropertyChanged("IsNotPublicMessageType");
                }
            }
        }

        public string NormalText
        {
            get { return _normalText; }
            set
            {
                if (_normalText != value)
                {
                    _normalText = value;

                    RaisePropertyChanged("NormalText");
                }
            }
        }

        public SmsCreatorViewModel SmsCreatorDataContext
        {
            get { return _smsCreatorDataContext; }
            set
            {
                if (_smsCreatorDataContext != value)
                {
                    _smsCreatorDataContext = value;

                    RaisePropertyChanged("SmsCreatorDataContext");
                }
            }
        }

        /// <summary>
        /// Has no backing field of its own and raises no PropertyChanged here; reads and writes go
        /// straight to the creator's Message.
        /// </summary>
        public string TextForPerson
        {
            get { return _smsCreatorDataContext.Message; }
            set
            {
                if (_smsCreatorDataContext.Message == value)
                {
                    return;
                }
                _smsCreatorDataContext.Message = value;
            }
        }

        public string CurrentLanguageKeyBoard
        {
            get { return _currentLanguageKeyBoard; }
            set
            {
                if (_currentLanguageKeyBoard != value)
                {
                    _currentLanguageKeyBoard = value;

                    RaisePropertyChanged("CurrentLanguageKeyBoard");
                }
            }
        }

        public string PartOfMessage
        {
            get { return _partOfMessage; }
            set
            {
                if (_partOfMessage != value)
                {
                    _partOfMessage = value;

                    RaisePropertyChanged("PartOfMessage");
                }
            }
        }

        #endregion

        #region Command

        public RelayCommand MessageChangeCommand
        {
            get
            {
                // Created on first access and cached, so every binding receives the same command
                // instance.
                return _cmdMessageChange ?? (_cmdMessageChange = new RelayCommand(new Action(OnMessageChanged)));
            }
        }

        public bool IsValidMatch
        {
            get { return _isValidMatch; }
            set
            {
                if (_isValidMatch != value)
                {
                    _isValidMatch = value;
                    RaisePropertyChanged("IsValidMatch");
                }
            }
        }

        public RelayCommand CheckFieldCommand
        {
            get
            {
                return _cmdCheckFieldCommand ?? (_cmdCheckFieldCommand = new RelayCommand(CheckFields));

            }
        }

        #endregion

        #region Method

        /// <summary>
        /// Puts the stored Text into NormalText and the stored TextForPerson into the creator's
        /// Message.
        /// </summary>
        private void LoadFromSecretary()
        {
            NormalText = (string)_objSmsSecretary.Text;
            TextForPerson = (string)_objSmsSecretary.TextForPerson;
        }

        private void OnMessageChanged()
        {
            // With empty text the method returns early, leaving the earlier keyboard and part
            // values as they were.
            if (NormalText == null || NormalText == "")
            {
                return;
            }

            // Culture name of the active Windows input language, for example "en-US".
            CurrentLanguageKeyBoard = InputLanguage.CurrentInputLanguage.Culture.Name;
            // The part count from PartOfSMS is stored as a string for display.
            PartOfMessage = CommonFunc.PartOfSMS(NormalText).ToString();
        }

        private void CheckFields()
        {
            // Valid when either text is non-empty: NormalText "" with TextForPerson "Hi" gives
            // true, both null or "" gives false, and whitespace counts as text.
            bool hasText = (_normalText != null && _normalText != "")
                           || (TextForPerson != null && TextForPerson != "");

            if (hasText)
                IsValidMatch = true;
            else
                IsValidMatch = false;
        }

        #endregion
    }
}
