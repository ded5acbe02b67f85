/*
 * View model for the information step of a match wizard. The constructor fills two option lists.
 * It then either sets both dates to now for a new match or copies the type, device type, dates,
 * question and repeat flag from the given SMSMatch. Each property raises PropertyChanged only when
 * its value actually changes. CheckFieldCommand recomputes IsValidMatch from the current
 * selections, dates and question. The stored _objSMSMatch decides whether dates in the past are
 * accepted.
 */
namespace Sms.Design.ViewModels.MatchWizard
{
    #region Imports

    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using DAL;
    using Common;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using Common.Lock;

    #endregion

    /// <summary>
    /// This class contains properties that the MVVM Light Pages bind to.
    /// </summary>
    public class InfoMatchWizardViewModel : ViewModelBase
    {
        /// <summary>
        /// Null means a new match is being created. A non-null value marks an existing match, and
        /// validation then skips the check that dates are not in the past.
        /// </summary>
        private SMSMatch _objSMSMatch;

        /// <summary>
        /// Initializes a new instance of the InfoMatchWizardViewModel class.
        /// </summary>
        public InfoMatchWizardViewModel(SMSMatch objSmsMatch)
        {
            _objSMSMatch = objSmsMatch;

            #region TypeList

            TypeList = new ObservableCollection<ListItem>();

            // PublicAccounts
            if (Features.CheckAccess(enumFeatures.PublicDeviceType))
            {
                // Tag holds an int here (0 or 1). In DeviceTypeList it holds a string, but
                // Convert.ToInt32 in validation accepts either form.
                ListItem objPublicItem = new ListItem
                                       {
                                           Content = Application.Current.FindResource("PublicAccounts").ToString(),
                                           Tag = 0
                                       };
                TypeList.Add(objPublicItem);
            }

            // تعداد حساب های رایگان را اضافه میکند
            if (Features.CheckAccess(enumFeatures.FreeDeviceType))
            {
                var lstem = new ListItem
                    {
                        Content = Application.Current.FindResource("FreeOrganizationAccounts").ToString(),
                        Tag = 1
                    };
                TypeList.Add(lstem);
            }

            #endregion

            #region DeviceType

            // The device type list is fixed and does not depend on feature access.
            DeviceTypeList = new ObservableCollection<ListItem>();

            ListItem objitem = new ListItem
                          {
                              Content = Application.Current.FindResource("OrganizationAccounts").ToString(),
                              Tag = "0"
                          };
            DeviceTypeList.Add(objitem);

            objitem = new ListItem
            {
                Content = Application.Current.FindResource("System").ToString(),
                Tag = "1"
            };
            DeviceTypeList.Add(objitem);

            #endregion

            #region Date

            // The early return leaves both selections and Question null and RepeatPoll false.
            // Validation therefore fails until the user fills them in.
            if (objSmsMatch == null)
            {
                StartDate = DateTime.Now;
                EndDate = DateTime.Now;
                return;
            }

            // The stored Type and DeviceType values are copied as they are into the selection
            // properties.
            SelTypeList = objSmsMatch.Type;
            SelDeviceTypeList = objSmsMatch.DeviceType;

            // Stored dates are turned into strings and passed through ShamsiToMiladi to get the
            // DateTime values the pickers bind to.
            StartDate = objSmsMatch.StartDate.ToString().ShamsiToMiladi();
            EndDate = objSmsMatch.EndDate.ToString().ShamsiToMiladi();

            #endregion

            Question = objSmsMatch.Question;
            // Calling Equals(null) on a nullable bool is true when it has no value, so a missing
            // RepeatPoll becomes false instead of throwing on .Value.
            RepeatPoll = (!objSmsMatch.RepeatPoll.Equals(null) && objSmsMatch.RepeatPoll.Value);
        }

        #region Property

        public ObservableCollection<ListItem> TypeList
        {
            get => _TypeList;
            set
            {
                if (_TypeList != value)
                {
                    _TypeList = value;
                    RaisePropertyChanged(nameof(TypeList));
                }
            }
        }
        private ObservableCollection<ListItem> _TypeList;

        /// <summary>
        /// Because the type is object, the == check compares references. A freshly boxed value that
        /// is equal to the old one still counts as a change and raises PropertyChanged.
        /// </summary>
        public object SelTypeList
        {
            get => _SelTypeList;
            set
            {
                if (_SelTypeList == value) return;
                _SelTypeList = value;
                RaisePropertyChanged("SelTypeList");
            }
        }
        private object _SelTypeList;

        public ObservableCollection<ListItem> DeviceTypeList
        {
            get => _DeviceTypeList;
            set
            {
                if (_DeviceTypeList != value)
                {
                    _DeviceTypeList = value;
                    RaisePropertyChanged(nameof(DeviceTypeList));
                }
            }
        }
        private ObservableCollection<ListItem> _DeviceTypeList;

        /// <summary>
        /// Validation only checks that this selection is not null. Its value is never inspected.
        /// </summary>
        public object SelDeviceTypeList
        {
            get => _SelDeviceTypeList;
            set
            {
                if (_SelDeviceTypeList == value) return;
                _SelDeviceTypeList = value;
                RaisePropertyChanged("SelDeviceTypeList");
            }
        }
        private object _SelDeviceTypeList;

        /// <summary>Sets and gets the StartDate property.
        /// Changes to that property's value raise the PropertyChanged event. </summary>
        public DateTime StartDate
        {
            get => _StartDate;
            set
            {
                if (_StartDate == value) return;
                _StartDate = value;
                RaisePropertyChanged(nameof(StartDate));
            }
        }
        private DateTime _StartDate;

        /// <summary>Sets and gets the EndDate property.
        /// Changes to that property's value raise the PropertyChanged event. </summary>
        public DateTime EndDate
        {
            get => _EndDate;
            set
            {
                if (_EndDate == value) return;
                _EndDate = value;
                RaisePropertyChanged(nameof(EndDate));
            }
        }
        private DateTime _EndDate;

        /// <summary>Sets and gets the Question property.
        /// Changes to that property's value raise the PropertyChanged event. </summary>
        public string Question
        {
            get => _Question;
            set
            {
                if (_Question == value) return;
                _Question = value;
                RaisePropertyChanged(nameof(Question));
            }
        }
        private string _Question;

        /// <summary>Sets and gets the Answer property.
        /// Changes to that property's value raise the PropertyChanged event. </summary>
        public string Answer
        {
            get => _Answer;
            set
            {
                if (_Answer == value) return;
                _Answer = value;
                RaisePropertyChanged(nameof(Answer));
            }
        }
        private string _Answer;

        /// <summary>Sets and gets the RepeatPoll property.
        /// Changes to that property's value raise the PropertyChanged event. </summary>
        public bool RepeatPoll
        {
            get => _RepeatPoll;
            set
            {
                if (_RepeatPoll == value) return;
                _RepeatPoll = value;
                RaisePropertyChanged(nameof(RepeatPoll));
            }
        }
        private bool _RepeatPoll;

        /// <summary>Sets and gets the IsValidMatch property.
        /// Changes to that property's value raise the PropertyChanged event. </summary>
        public bool IsValidMatch
        {
            // Only Method_CheckFieldCommand writes this flag. It does not update by itself when
            // other fields change, so the command must run again after edits.
            get => isValidMatch;
            set
            {
                if (isValidMatch == value) return;
                isValidMatch = value;
                RaisePropertyChanged("IsValidMatch");
            }
        }
        private bool isValidMatch;

        #endregion

        #region Command

        /// <summary>
        /// Created lazily on first access, so every binding shares one RelayCommand instance.
        /// </summary>
        private RelayCommand _objCheckFieldCommand;

        /// <summary>
        /// Check Validate Message Require
        /// </summary>
        public RelayCommand CheckFieldCommand => _objCheckFieldCommand ?? (_objCheckFieldCommand = new RelayCommand(Method_CheckFieldCommand));

        void Method_CheckFieldCommand()
        {
            // Every condition must hold. A type must be selected and convert to a non-negative
            // integer, the start day must not be after the end day (times are ignored), the
            // question must be non-null and non-empty, and a device type must be selected. For
            // example, a start one day after the end fails at the date comparison.
            if ((SelTypeList != null)
                && (Convert.ToInt32(SelTypeList) >= 0)
                && (StartDate.Date.CompareTo(EndDate.Date) <= 0)
                && (Question != null)
                && (!Question.Equals(string.Empty))
                && (SelDeviceTypeList != null))
            {
                // An existing match may keep dates that are already in the past, so editing it
                // does not become invalid over time.
                if (_objSMSMatch != null)
                {
                    IsValidMatch = true;
                }
                else if ((StartDate.Date >= DateTime.Now.Date)
                         && (EndDate.Date >= DateTime.Now.Date))
                {
                    IsValidMatch = true;
                }
                else
                {
                    IsValidMatch = false;
                }
            }
            else
            {
                IsValidMatch = false;
            }
        }
        #endregion
    }
}
