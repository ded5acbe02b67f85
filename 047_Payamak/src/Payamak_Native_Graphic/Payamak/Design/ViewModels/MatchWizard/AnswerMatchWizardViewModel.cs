/*
 * Backs a wizard step where the user builds a list of answer items, each a Text and Title pair,
 * for a match. The constructor seeds SwitchList from the answers passed in. The add and delete
 * commands change that collection and reassign CountOfList to its size each time. Adding reads the
 * Text and Title properties the view binds to, and it refuses pairs that clash with a listed entry
 * or that DataAccess reports as existing for the match. CheckFieldCommand sets IsValidMatch from
 * whether the list has items, so it reflects the list only as of its last run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using System.Windows.Controls;
using Sms.Design.DialogService;
using Sms.DAL;

namespace Sms.Design.ViewModels.MatchWizard
{
    public class AnswerMatchWizardViewModel : ViewModelBase
    {
        private readonly IMessageBoxService _messageBoxService;
        /// <summary>
        /// The answers given to the constructor; SwitchList holds the working copy, and this list
        /// is only read for the match ID when adding.
        /// </summary>
        private List<SMSSelectionMatch> _matchAnswers;

        private string _text;

        /// <summary>
        /// Sets and gets the Text property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }

            set
            {
                if (_text == value)
                {
                    return;
                }

                 _text = value;
                RaisePropertyChanged("Text");
            }
        }


        private string _title;

        /// <summary>
        /// Sets and gets the Title property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                if (_title == value)
                {
                    return;
                }

                 _title = value;
                 RaisePropertyChanged("Title");
            }
        }




        private ObservableCollection<SMSSelectionMatch> _switchList;

        /// <summary>
        /// Sets and gets the SwitchList property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<SMSSelectionMatch> SwitchList
        {
            get
            {
                return _switchList;
            }

            set
            {
                if (_switchList == value)
                {
                    return;
                }

                _switchList = value;
                RaisePropertyChanged(() => SwitchList);
            }
        }


        /// <summary>
        /// Mirrors SwitchList's size; every path that changes the list reassigns it, so any new
        /// change to the list must do the same.
        /// </summary>
        private int _countOfList;

        /// <summary>
        /// Sets and gets the CountOfList property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public int CountOfList
        {
            get
            {
                return _countOfList;
            }

            set
            {
                if (_countOfList == value)
                {
                    return;
                }

                _countOfList = value;
                RaisePropertyChanged("CountOfList");
            }
        }


        private RelayCommand _switchAddCommand;

        /// <summary>
        /// Gets the SwitchAddCommand.
        /// </summary>
        public RelayCommand SwitchAddCommand
        {
            get
            {
                return _switchAddCommand
                    ?? (_switchAddCommand = new RelayCommand(
                                          delegate ()
                                          {
                                              SMSSelectionMatch objSwitch;
                                              // Stays -1 when no answers were supplied; with a
                                              // non-null but empty list, FirstOrDefault yields
                                              // MatchID's default value instead. Otherwise the
                                              // first answer's MatchID is used for the existence
                                              // check.
                                              int mtchid = -1;
                                              if (_matchAnswers != null)
                                              {
                                                  mtchid = _matchAnswers.Select(s => s.MatchID).FirstOrDefault();
                                              }


                                              objSwitch = new SMSSelectionMatch();
                                              // Copies the current field values, so the new item
                                              // does not follow later edits to Text or Title.
                                              objSwitch.Text = _text;
                                              objSwitch.Title = _title;


                                              // A candidate is rejected if any listed item shares
                                              // its Text or its Title, so a new "B"/"T1" is
                                              // refused when "A"/"T1" is listed. Only when neither
                                              // matches is the data store asked, and a true answer
                                              // there also discards it.
                                              if (SwitchList.Where(e => e.Text == _text || e.Title == _title).Count() == 0)
                                              {
                                                  if (DataAccess.CheckExistAnswerOfMatch(mtchid, objSwitch.Text))
                                                      return;
                                              }
                                              else
                                                  return;

                                              SwitchList.Add(objSwitch);
                                              // Kept in step with the collection so bindings on
                                              // the count update after an add.
                                              CountOfList = SwitchList.Count();
                                          },
                      delegate
                      {
                          return CanAddSwitch();
                      }));
            }
        }



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool CanAddSwitch()
        {
            return _text != "" && _title != "";
        }


        private RelayCommand<object> _deleteCommand;

        /// <summary>
        /// Gets the DeleteCommand.
        /// </summary>
        public RelayCommand<object> DeleteCommand
        {
            get
            {
                return _deleteCommand
                    ?? (_deleteCommand = new RelayCommand<object>(
                                          delegate (object e)
                                          {
                                              // The parameter is expected to be the DataGrid
                                              // itself, not a row; its current SelectedItem is
                                              // what gets removed.
                                              if (e == null) return;
                                              SMSSelectionMatch objSMSSwitch = (SMSSelectionMatch)((DataGrid)e).SelectedItem;
                                              // Only an Ok result continues; Cancel or any other
                                              // result leaves the list unchanged.
                                              if (_messageBoxService.Show(DesignLanguage.StringResources.Mes_DeleteItems, DesignLanguage.StringResources.Cap_Delete, Design.DialogService.GenericMessageBoxButton.OkCancel) != Design.DialogService.GenericMessageBoxResult.Ok)
                                              {
                                                  return;
                                              }

                                              SwitchList.Remove(objSMSSwitch);
                                              // Reassigned after removal so the count binding
                                              // matches the shorter list.
                                              CountOfList = SwitchList.Count();

                                          }));
            }
        }



        private bool _isValidMatch;

        /// <summary>
        /// Sets and gets the IsValidMatch property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsValidMatch
        {
            get
            {
                return _isValidMatch;
            }

            set
            {
                if (_isValidMatch == value)
                {
                    return;
                }

                _isValidMatch = value;
                RaisePropertyChanged("IsValidMatch");
            }
        }


        public AnswerMatchWizardViewModel(IMessageBoxService messageBoxService, List<SMSSelectionMatch> objSmsMatchAnswers)
        {
            _messageBoxService = messageBoxService;
            _matchAnswers = objSmsMatchAnswers;
            // ObservableCollection copies the items into its own list, so later adds and removes
            // leave the caller's list as it was.
            if (_matchAnswers != null)
                SwitchList = new ObservableCollection<SMSSelectionMatch>(_matchAnswers);
            else
                SwitchList = new ObservableCollection<SMSSelectionMatch>();

            // Writes the field directly, so no change notification is raised for the count during
            // construction.
            _countOfList = _switchList.Count();
        }


        private RelayCommand _checkFieldCommand;

        /// <summary>
        /// Gets the CheckFieldCommand.
        /// </summary>
        public RelayCommand CheckFieldCommand
        {
            get
            {
                return _checkFieldCommand
                    ?? (_checkFieldCommand = new RelayCommand(
                                          delegate ()
                                          {
                                              // A null or empty list marks the match invalid; any
                                              // single item makes it valid.
                                              if (SwitchList == null || SwitchList.Count() == 0)
                                              {
                                                  IsValidMatch = false;
                                                  return;
                                              }

                                              IsValidMatch = true;
                                          }));
            }
        }

    }
}
