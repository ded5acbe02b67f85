/*
 * Backs the lottery step of a match wizard. It offers fixed option lists for when the lottery
 * closes and how winners are answered, and holds the chosen options, the winner count, the
 * percentage and the winner text. The constructor builds both option lists from application
 * resources. When an existing match is passed, it copies that match's settings in, routing the
 * time and mode through their property setters so the dependent enable flags are computed as well.
 * CheckFieldCommand then sets IsValidMatch from whether both selections are present and
 * non-negative.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Common;
using Sms.DAL;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Sms.Design.ViewModels.MatchWizard
{
    public class LotteryMatchWizardViewModel : ViewModelBase
    {
        #region Fields
        
        SMSMatch _currentMatch;
        /// <summary>
        /// Answers of the match, read only in the constructor to find the one marked correct.
        /// </summary>
        List<SMSSelectionMatch> _currentMatchAnswers;

        ObservableCollection<ListItem> _lotteryTimeList;
        /// <summary>
        /// Selections are held as object but contain boxed ints; the setters cast them back to int
        /// to decide which fields are enabled.
        /// </summary>
        object _selLotteryTime;

        ObservableCollection<ListItem> _lotteryModeList;
        object _selLotteryMode;

        ObservableCollection<SMSSelectionMatch> _switchList;
        object _selSwitchList;

        int _numberOfWinner;
        int _percent;
        string _textForWinner;

        bool _enablePercent;
        bool _enableSwitchList;
        bool _isValidMatch;
        #endregion
        #region Constructors
        public LotteryMatchWizardViewModel(SMSMatch objSmsMatch, List<SMSSelectionMatch> objSmsMatchAnswers)
        {
            _currentMatch = objSmsMatch;
            _currentMatchAnswers = objSmsMatchAnswers;

            _lotteryTimeList = new ObservableCollection<ListItem>();
            // FindResource throws if a key is missing from the application resources. Tag is the
            // numeric code that the constructor's converted LotteryTime value is compared against:
            // 0 for the first entry, 1 for the second.
            ListItem item = new ListItem { Content = (string)Application.Current.FindResource("lotteryCloseAfterLastMessage"), Tag = 0 };
            _lotteryTimeList.Add(item);
            item = new ListItem { Content = (string)Application.Current.FindResource("lotteryCloseAfterTimeLimit"), Tag = 1 };
            _lotteryTimeList.Add(item);

            _lotteryModeList = new ObservableCollection<ListItem>();
            // Mode codes run 0 to 2, and only code 1 enables the switch list.
            item = new ListItem { Content = (string)Application.Current.FindResource("lotteryReplyWinner_Object_text"), Tag = 0 };
            _lotteryModeList.Add(item);
            item = new ListItem { Content = (string)Application.Current.FindResource("lotteryReplyWinner_Object_number"), Tag = 1 };
            _lotteryModeList.Add(item);
            item = new ListItem { Content = (string)Application.Current.FindResource("lotteryReplyWinner_user"), Tag = 2 };
            _lotteryModeList.Add(item);
            

            // Without a match, the selections stay null and both enable flags stay false.
            if (_currentMatch != null)
            {
                // Assigned through the properties rather than the fields so the enable flags
                // follow the loaded values. For example, LotteryTime 0 and LotteryMode 1 give
                // EnablePercent true and EnableSwitchList true.
                SelLotteryTimeList = Convert.ToInt32(objSmsMatch.LotteryTime);
                SelLotteryModeList = Convert.ToInt32(objSmsMatch.LotteryMode);
                // Stores the Text of the first answer flagged correct, or null when none is
                // flagged. The answers list must not be null whenever a match is passed.
                _selSwitchList = objSmsMatchAnswers.Where(w => w.Correct == true).Select(s => s.Text).FirstOrDefault();
                _numberOfWinner = objSmsMatch.NumberOfWinner;
                // Equals(null) is true for a nullable with no value, so a missing percentage loads
                // as 0.
                _percent = objSmsMatch.Precent.Equals(null) ? 0 : objSmsMatch.Precent.Value;
                _textForWinner = objSmsMatch.SMSTextForWinner;
            }
        }

        #endregion

        #region Properties

        public ObservableCollection<ListItem> LotteryTimeList
        {
            get { return _lotteryTimeList; }
            set
            {
                if (_lotteryTimeList == value)
                    return;

                _lotteryTimeList = value;
                RaisePropertyChanged("LotteryTimeList");
            }
        }
        public object SelLotteryTimeList
        {
            get { return _selLotteryTime; }
            set
            {
                
                // This compares references, so a newly boxed int equal to the current one is not
                // treated as unchanged and the notifications fire again.
                if (_selLotteryTime == value) return;
                _selLotteryTime = value;

                // The value must be a boxed int, because null or any other type makes this cast
                // throw. Time 0 enables the percentage and any other code disables it.
                // EnablePercent is raised before SelLotteryTimeList.
                if (((int)_selLotteryTime) == 0)
                {
                    EnablePercent = true;
                }
                else
                {
                    EnablePercent = false;
                }
                RaisePropertyChanged("SelLotteryTimeList");
            }
        }

        public ObservableCollection<ListItem> LotteryModeList
        {
            get { return _lotteryModeList; }
            set
            {
                if (_lotteryModeList == value)
                    return;

                _lotteryModeList = value;
                RaisePropertyChanged("LotteryModeList");
            }
        }
        public object SelLotteryModeList
        {
            get { return _selLotteryMode; }
            set
            {
                

                if (_selLotteryMode == value) return;
                _selLotteryMode = value;

                // Mode 1 enables the switch list, while 0 and 2 disable it. As with the time
                // setter, the value must be a boxed int.
                if (((int)_selLotteryMode) == 1)
                {
                    EnableSwitchList = true;
                }
                else
                {
                    EnableSwitchList = false;
                }
                RaisePropertyChanged("SelLotteryModeList");
            }
        }

        public ObservableCollection<SMSSelectionMatch> SwitchList
        {
            get { return _switchList; }
            set
            {
                if (_switchList == value)
                    return;

                _switchList = value;
                RaisePropertyChanged(() => SwitchList);
            }
        }
        public object SelSwitchList
        {
            get { return _selSwitchList; }
            set
            {
                // As with the other object selections, this equality check compares references,
                // not contents.
                if (_selSwitchList == value) return;
                _selSwitchList = value;
                RaisePropertyChanged("SelSwitchList");
            }
        }

        public int NumberOfWinner
        {
            get { return _numberOfWinner; }
            set
            {
                if (_numberOfWinner == value) return;
                _numberOfWinner = value;
                RaisePropertyChanged("NumberOfWinner");
            }
        }
        public int Percent
        {
            get { return _percent; }
            set
            {
                if (_percent == value) return;
                _percent = value;
                RaisePropertyChanged("Percent");
            }
        }
        public string TextForWinner
        {
            get { return _textForWinner; }
            set
            {
                if (_textForWinner == value) return;
                _textForWinner = value;
                RaisePropertyChanged("TextForWinner");
            }
        }

        public bool EnablePercent
        {
            get { return _enablePercent; }
            set
            {
                if (_enablePercent == value) return;
                _enablePercent = value;
                RaisePropertyChanged("EnablePercent");
            }
        }
        public bool EnableSwitchList
        {
            get { return _enableSwitchList; }
            set
            {
                if (_enableSwitchList == value) return;
                _enableSwitchList = value;
                RaisePropertyChanged("EnableSwitchList");
            }
        }
        
        public bool IsValidMatch
        {
            get { return _isValidMatch; }
            set
            {
                if (_isValidMatch == value) return;
                _isValidMatch = value;
                RaisePropertyChanged("IsValidMatch");
            }
        }
        #endregion
        #region Commands
        RelayCommand _checkFieldCommand;
        public RelayCommand CheckFieldCommand
        {
            // The command is created on first access and the same instance is returned afterwards.
            get { return _checkFieldCommand ?? (_checkFieldCommand = new RelayCommand(CheckField)); }
        }
        private void CheckField()
        {
            // Convert.ToInt32 accepts any convertible value, unlike the casts in the setters. For
            // example, time 1 with mode 2 is valid, while a null mode or a value of -1 makes the
            // match invalid.
            if (_selLotteryTime != null && Convert.ToInt32(_selLotteryTime) >= 0 && _selLotteryMode != null &&
                Convert.ToInt32(_selLotteryMode) >= 0)
            {
                IsValidMatch = true;
            }
            else
            {
                IsValidMatch = false;
                return;
            }
        }
        #endregion
    }
}
