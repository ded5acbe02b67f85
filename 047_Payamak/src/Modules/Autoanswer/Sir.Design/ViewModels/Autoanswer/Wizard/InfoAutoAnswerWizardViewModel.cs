/*
 * Holds the editable name, active flag, search type, message type and keys of an optional
 * SMSSecretary record as bindable properties, with the option lists filled from application
 * resources. Each setter does nothing when the value is unchanged, and otherwise stores it and
 * raises a change notification. Running CheckFieldCommand calls CheckField, which reads these
 * properties and queries DataAccess to decide IsValidMatch. When it finds a conflict it also shows
 * a warning box, so IsValidMatch is only current after the command has run.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Common;
using Sms.DAL;
using System.Collections.ObjectModel;
using Sms.Design.DialogService;
using System.Windows;

namespace Sms.Design.ViewModels.AutoAnswerWizard
{
    public class InfoAutoAnswerWizardViewModel : ViewModelBase
    {
        #region FarsiOrEnglish
        /// <summary>
        /// Used only to show duplicate and keyless-conflict warnings from CheckField.
        /// </summary>
        private readonly IMessageBoxService _messageBoxService;
        #endregion FarsiOrEnglish

        #region Fields
        /// <summary>
        /// Null when a new record is being entered. It decides whether fields load from an existing
        /// record, which keys WithoutKey restores, and which id CheckField passes to DataAccess.
        /// </summary>
        private SMSSecretary _objSmsSecretary;
        private bool _active;
        private bool _withoutKey;
        private string _name;
        private ObservableCollection<ListItem> _searchTypeList;
        private object _selSearchTypeList;
        private ObservableCollection<ListItem> _messageTypeList;
        private object _selMessageTypeList;
        private string _keyPersian;
        private string _keyEnglish;
        private bool _isValidMatch;
        #endregion

        #region Constructor
        public InfoAutoAnswerWizardViewModel(IMessageBoxService messageBoxService, SMSSecretary objSmsSecretary)
        {
            _messageBoxService = messageBoxService;
            _objSmsSecretary = objSmsSecretary;
            SearchTypeList = new ObservableCollection<ListItem>();
            SearchTypeList.Add(new ListItem
            {
                Content = Application.Current.FindResource("MatchByPersianKey").ToString(),
                Tag = 0
            });
            SearchTypeList.Add(new ListItem
            {
                Content = Application.Current.FindResource("MatchByEnglishKey").ToString(),
                Tag = 1
            });
            SearchTypeList.Add(new ListItem
            {
                Content = Application.Current.FindResource("ContainKey").ToString(),
                Tag = 2
            });
            SearchTypeList.Add(new ListItem
            {
                Content = Application.Current.FindResource("AllTextWithoutKeywords").ToString(),
                Tag = 3
            });
            // Starts on the entry whose Tag is 0, Persian-key match. An existing record's Contain
            // replaces it below.
            SelSearchTypeList = 0;
            MessageTypeList = new ObservableCollection<ListItem>();
            var item = new ListItem
            {
                Content = Application.Current.FindResource("MatchKey").ToString(),
                Tag = 1
            };
            MessageTypeList.Add(item);
            item = new ListItem
            {
                Content = Application.Current.FindResource("MatchText").ToString(),
                Tag = 2
            };
            MessageTypeList.Add(item);
            item = new ListItem
            {
                Content = Application.Current.FindResource("PatternApi").ToString(),
                Tag = 3
            };
            MessageTypeList.Add(item);
            // The message-type Tags start at 1, so the default picks the first entry.
            SelMessageTypeList = 1;

            // Loads the stored values over the defaults. With no record, only Active is changed,
            // to true.
            if (_objSmsSecretary != null)
            {
                Active = _objSmsSecretary.Active;
                Name = _objSmsSecretary.Name;
                SelSearchTypeList = _objSmsSecretary.Contain;
                KeyPersian = _objSmsSecretary.KeyPersian;
                KeyEnglish = _objSmsSecretary.KeyEnglish;
                SelMessageTypeList = _objSmsSecretary.MessageType;

                // Sets the field directly rather than the property, so the setter's key-clearing
                // code does not run and the keys just loaded are kept.
                if (string.IsNullOrEmpty(KeyPersian) && string.IsNullOrEmpty(KeyEnglish))
                    _withoutKey = true;
            }
            else
            {
                Active = true;
            }
        }

        #endregion

        public bool Active
        {
            get { return _active; }
            set
            {
                if (_active == value)
                    return;
                _active = value;
                RaisePropertyChanged("Active");
            }
        }

        /// <summary>
        /// Switching on clears both keys to empty strings. Switching off restores the stored
        /// record's keys. If there is no record, the keys stay empty.
        /// </summary>
        public bool WithoutKey
        {
            get { return _withoutKey; }
            set
            {
                if (_withoutKey == value)
                    return;
                _withoutKey = value;
                if (WithoutKey == false)
                {
                    if (_objSmsSecretary != null)
                    {
                        KeyPersian = _objSmsSecretary.KeyPersian;
                        KeyEnglish = _objSmsSecretary.KeyEnglish;
                    }
                }
                else
                {
                    KeyPersian = "";
                    KeyEnglish = "";
                }

                RaisePropertyChanged("WithoutKey");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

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

        /// <summary>
        /// Holds the selected search type as an object so it can take the Tag-like values assigned
        /// here and the record's Contain value.
        /// </summary>
        public object SelSearchTypeList
        {
            get { return _selSearchTypeList; }
            set
            {
                if (_selSearchTypeList == value)
                    return;
                _selSearchTypeList = value;
                RaisePropertyChanged("SelSearchTypeList");
            }
        }

        public ObservableCollection<ListItem> MessageTypeList
        {
            get { return _messageTypeList; }
            set
            {
                if (_messageTypeList == value)
                    return;
                _messageTypeList = value;
                RaisePropertyChanged("MessageTypeList");
            }
        }

        public object SelMessageTypeList
        {
            get { return _selMessageTypeList; }
            set
            {
                if (_selMessageTypeList == value)
                    return;
                _selMessageTypeList = value;
                RaisePropertyChanged("SelMessageTypeList");
            }
        }

        public string KeyPersian
        {
            get { return _keyPersian; }
            set
            {
                if (_keyPersian == value)
                    return;
                _keyPersian = value;
                RaisePropertyChanged("KeyPersian");
            }
        }

        public string KeyEnglish
        {
            get { return _keyEnglish; }
            set
            {
                if (_keyEnglish == value)
                    return;
                _keyEnglish = value;
                RaisePropertyChanged("KeyEnglish");
            }
        }

        /// <summary>
        /// Written only by CheckField, so it reflects the fields as they were when the command last
        /// ran.
        /// </summary>
        public bool IsValidMatch
        {
            get { return _isValidMatch; }
            set
            {
                if (_isValidMatch == value)
                    return;
                _isValidMatch = value;
                RaisePropertyChanged("IsValidMatch");
            }
        }

        #region Commands
        private RelayCommand _onCheckField;
        public RelayCommand CheckFieldCommand
        {
            get { return _onCheckField ?? (_onCheckField = new RelayCommand(CheckField)); }
        }

        private void CheckField()
        {
            // -1 marks that no record exists; otherwise the record's ID goes with each lookup to
            // DataAccess.
            var id = -1;
            if (_objSmsSecretary != null)
                id = _objSmsSecretary.ID;

            // A missing name or either missing selection fails at once, with no message and no
            // lookup.
            if (string.IsNullOrEmpty(Name) || SelSearchTypeList == null || SelMessageTypeList == null)
            {
                IsValidMatch = false;
                return;
            }

            // Any non-empty key takes this branch, whatever WithoutKey says. Both keys are
            // checked, even if one is empty, but || skips the English lookup when the Persian one
            // already reports a match. Example: Name "A", KeyPersian "", KeyEnglish "hi", and
            // neither lookup reports a match gives IsValidMatch true.
            if (!string.IsNullOrEmpty(KeyEnglish) || !string.IsNullOrEmpty(KeyPersian))
            {
                if (DataAccess.CheckExistKey(id, KeyPersian) ||
                    DataAccess.CheckExistKey(id, KeyEnglish))
                {
                    _messageBoxService.Show(Application.Current.FindResource("MatchDuplicate").ToString(),
                        Application.Current.FindResource("WarningKey").ToString(), GenericMessageBoxButton.Ok);
                    IsValidMatch = false;
                    return;
                }
                IsValidMatch = true;
                return;
            }

            // Reached only when both keys are empty. Without the keyless option that leaves
            // nothing to match on, so the result is invalid.
            if (WithoutKey == false)
            {
                IsValidMatch = false;
                return;
            }

            // When both keys are empty and WithoutKey is on, the result is valid only if
            // DataAccess reports no active keyless secretary for this id. Otherwise the user is
            // warned.
            if (!DataAccess.CheckExistActiveSecretaryWithoutKey(id))
            {
                IsValidMatch = true;
            }
            else
            {
                _messageBoxService.Show(
                    Application.Current.FindResource("MatchWithoutKeyExistedWarningMessage").ToString(),
                    Application.Current.FindResource("WarningKey").ToString(), GenericMessageBoxButton.Ok);
                IsValidMatch = false;
            }
        }
        #endregion
    }
}
