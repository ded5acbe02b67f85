/*
 * Lists SMS matches (polls) loaded from DataAccess, keeps CountOfList in step with MatchList, and
 * filters the list by question text and Persian-calendar start and end date ranges read straight
 * from the view's controls. Delete and edit act on the row selected in a DataGrid passed as the
 * command parameter. The participant, lottery, congratulation and question commands act on
 * SelMatchList. Each dialog command builds a view, sets its view model as DataContext and opens it
 * through a fresh ModalDialogService. The two send commands ask for confirmation, then queue SMS
 * through TextAndVoiceMessage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Sms.Common;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using Sms.Design.ViewModels.MatchWizard;
using Sms.Design.Views;
using Sms.Design.Views.Dialogs;
using Sms.DAL;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Sms.Design.ViewModels
{

    /// <summary>
    /// Every command is created lazily on first read of its property and then cached in its backing
    /// field, so bindings always receive the same instance.
    /// </summary>
    public class MatchAndPollViewModel : ViewModelBase
    {

        #region Define
        /// <summary>
        /// Not used directly here; it is only handed on to each MatchWizardViewModel created by the
        /// edit and new-match commands.
        /// </summary>
        private readonly FrameNavigationService _framNavigationService;
        private readonly IMessageBoxService _messageBoxService;
        /// <summary>
        /// Replaced with a new ModalDialogService each time a dialog opens, so it holds only the
        /// most recently opened one.
        /// </summary>
        private ModalDialogService _dlg;
        #endregion 
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the MatchAndPollViewModel class.
        /// </summary>
        public MatchAndPollViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {

            this._framNavigationService = navigationService;
            this._messageBoxService = messageBoxService;
            // The search type list has a single entry, tagged 1, whose label is the localized
            // "All" resource; FilterCommandExecute applies the text filter only when the combo's
            // SelectedValue is the int 1.
            SearchTypeList = new ObservableCollection<ListItem>();
            SearchTypeList.Add(new ListItem { Content = Application.Current.FindResource(LanguageKeyword.AllKey).ToString(), Tag = 1 });
            // Assigned to the field rather than the property, so no change notification is raised
            // during construction; the value is a boxed int 1 that matches the single entry's Tag.
            _SelSearchTypeList = 1;

            MatchList = DataAccess.GetSMSMatch();
            CountOfList = MatchList.Count;
        }
        #endregion

        #region Property
        private ObservableCollection<ListItem> _SearchTypeList; public ObservableCollection<ListItem> SearchTypeList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _SearchTypeList; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Comparison is by reference, so assigning the same collection instance raises
                // nothing, while a new collection with identical items does raise the
                // notification.
                if (_SearchTypeList == value) return;
                _SearchTypeList = value;
                RaisePropertyChanged("SearchTypeList");
            }
        }

        private Object _SelSearchTypeList; public object SelSearchTypeList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _SelSearchTypeList; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Because the field is typed object, == compares references: two separately boxed
                // ints with the value 1 count as different, and the change notification is raised.
                var isSameValue = (_SelSearchTypeList == value);
                if (isSameValue)
                    return;
                _SelSearchTypeList = value;
                RaisePropertyChanged("SelSearchTypeList");

            }
        }


        private List<SMSMatch> _MatchList; public List<SMSMatch> MatchList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _MatchList; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Reference check only: a freshly loaded or filtered list always passes and
                // refreshes the grid, even when its contents are unchanged.
                if (_MatchList == value) return;
                _MatchList = value;
                // The count is updated before the MatchList notification, so bindings see a
                // matching count. Callers must not assign null, since Count is read here.
                CountOfList = _MatchList.Count;
                // Uses MvvmLight's expression overload, which takes the property name from the
                // lambda instead of from a string literal.
                RaisePropertyChanged(() => MatchList);
            }
        }

        /// <summary>
        /// Holds the bound selection; the participant, lottery and send commands cast it to
        /// SMSMatch, so any other non-null object would throw InvalidCastException there.
        /// </summary>
        private Object _SelMatchList; public object SelMatchList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _SelMatchList; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {

                var isSameValue = (_SelMatchList == value);
                if (isSameValue)
                    return;
                _SelMatchList = value;
                RaisePropertyChanged(() => SelMatchList);
            }
        }

        private int _CountOfList; public int CountOfList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _CountOfList; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                var isSameValue = (_CountOfList == value);
                if (isSameValue)
                    return;
                _CountOfList = value;
                RaisePropertyChanged("CountOfList");
            }
        }
        #endregion

        #region ICommand
        private RelayCommand<MatchAndPoll> _FilterCommand;
        /// <summary>
        /// The command parameter is the MatchAndPoll view itself, which lets FilterCommandExecute
        /// read the search box, combo and date pickers directly.
        /// </summary>
        public RelayCommand<MatchAndPoll> FilterCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _FilterCommand ?? (_FilterCommand = new RelayCommand<MatchAndPoll>(FilterCommandExecute));
            }
        }

        #region DeleteCommand
        private RelayCommand<object> _DeleteCommand; public RelayCommand<object> DeleteCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _DeleteCommand ?? (_DeleteCommand = new RelayCommand<object>(DeleteCommandExecute));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteCommandExecute(object sender)
        {
            // A null parameter or an empty grid selection ends the command without a message.
            if (sender == null)
            {
                return;
            }
            // The parameter must be a DataGrid; any other type throws InvalidCastException at this
            // cast.
            if (((DataGrid)sender).SelectedItem == null)
            {
                return;
            }
            var matchitem = (SMSMatch)((DataGrid)sender).SelectedItem;
            // Deletion goes ahead only if the user answers Ok to the confirmation.
            var result = _messageBoxService.Show(Sms.Resources.Language.Resource_en.SMSSendAndSearch_msg_DeleteMatch, Sms.Resources.Language.Resource_en.Language_Meesage_Caption_Question,
                         GenericMessageBoxButton.OkCancel);
            if (result != GenericMessageBoxResult.Ok)
                return;
            DataAccess.DeleteSMSMatch(matchitem.ID);
            // After the delete, the whole list is reloaded from the database, so any filter
            // applied earlier is dropped from the grid.
            MatchList = DataAccess.GetSMSMatch();
            CountOfList = MatchList.Count;
        }
        #endregion



        #region EditCommand
        private RelayCommand<object> _EditCommand; public RelayCommand<object> EditCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _EditCommand ?? (_EditCommand = new RelayCommand<object>(EditCommandExecute));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EditCommandExecute(object sender)
        {
            if (sender == null)
            {
                return;
            }
            if (((DataGrid)sender).SelectedItem == null)
            {
                return;
            }
            var matchitem = (SMSMatch)((DataGrid)sender).SelectedItem;

            // Same dialog setup as the new-match command, except the wizard is seeded with the
            // selected match, its answers and its send list, each loaded by the match ID.
            var matchWizard = new Views.MatchWizard.MatchWizard();
            // The header bar is flagged as being inside a dialog window before the view is wrapped
            // in DialogViewBase.
            matchWizard.HeadeBar1.DialogWindow = true;
            var vm = new MatchWizardViewModel(_messageBoxService, _framNavigationService, matchitem,
                                              DataAccess.GetSMSMatchAnswers(matchitem.ID),
                                              DataAccess.GetSMSMatchSendList(matchitem.ID));
            matchWizard.DataContext = vm;
            var dialogViewBase = new DialogViewBase(matchWizard);
            _dlg = new ModalDialogService();



            // The callback reloads the list only when the dialog closed with a true DialogResult;
            // the MatchList setter then updates CountOfList.
            _dlg.ShowDialog<MatchWizardViewModel>(dialogViewBase, vm, (childdataContext) =>
                                                                          {
                                                                              if (!dialogViewBase.DialogResult)
                                                                                  return;
                                                                              MatchList = DataAccess.GetSMSMatch();
                                                                          }
                            , true);
        }
        #endregion



        #region ShowMatchWizardCommand
        private RelayCommand _ShowMatchWizardCommand; public RelayCommand ShowMatchWizardCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _ShowMatchWizardCommand ?? (_ShowMatchWizardCommand = new RelayCommand(() =>
                {
                    var matchWizard = new Views.MatchWizard.MatchWizard();
                    matchWizard.HeadeBar1.DialogWindow = true;
                    // Passing null for the match, answers and send list opens the wizard for a new
                    // match rather than an edit.
                    var vm = new MatchWizardViewModel(_messageBoxService, _framNavigationService, null, null, null);
                    matchWizard.DataContext = vm;
                    var dialogViewBase = new DialogViewBase(matchWizard);
                    _dlg = new ModalDialogService();



                    _dlg.ShowDialog<MatchWizardViewModel>(dialogViewBase, vm, (childdataContext) =>
                        {
                            if (!dialogViewBase.DialogResult)
                                return;
                            // The reload here again discards any active filter, since the full
                            // list is fetched from DataAccess.
                            MatchList = DataAccess.GetSMSMatch();
                            CountOfList = MatchList.Count;
                        }
                        , true);

                }));
            }
        }
        #endregion

        #region ShowMatchParticipantCommand
        private RelayCommand _ShowMatchParticipantCommand;
        public RelayCommand ShowMatchParticipantCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _ShowMatchParticipantCommand ?? (_ShowMatchParticipantCommand = new RelayCommand(() =>
                {
                    // Silently does nothing when no row is selected.
                    if (SelMatchList == null)
                        return;
                    var _Item = (SMSMatch)SelMatchList;
                    var matchParticipantList = new MatchParticipantList();
                    matchParticipantList.HeadeBar1.DialogWindow = true;
                    // The participant view model is built from the match ID alone; the close
                    // callback returns in both branches, so the list is never refreshed
                    // afterwards.
                    var vm = new MatchParticipantListViewModel(_Item.ID);
                    matchParticipantList.DataContext = vm;
                    var dialogViewBase = new DialogViewBase(matchParticipantList);
                    _dlg = new ModalDialogService();


                    _dlg.ShowDialog<MatchParticipantListViewModel>(dialogViewBase, vm, (childdataContext) =>
                    {
                        if (!dialogViewBase.DialogResult)
                            return;
                    }, true);

                }));
            }
        }
        #endregion

        #region ShowMatchLotteryCommand
        private RelayCommand _ShowMatchLotteryCommand;
        public RelayCommand ShowMatchLotteryCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _ShowMatchLotteryCommand ?? (_ShowMatchLotteryCommand = new RelayCommand(() =>
                {
                    if (SelMatchList == null)
                        return;
                    var _Item = (SMSMatch)SelMatchList;
                    // The checks run in order and each shows one warning and stops: LotteryTime
                    // equal to 1 blocks a second lottery, then a winner count of zero is rejected.
                    if (_Item.LotteryTime == 1)
                    {
                        _messageBoxService.Show(Sms.Resources.Language.Resource_en.MessageMatch_msg_LotteryCompleted, Sms.Resources.Language.Resource_en.Language_Meesage_Caption_Warning, GenericMessageBoxButton.Ok);
                        return;
                    }
                    if (_Item.NumberOfWinner == 0)
                    {
                        _messageBoxService.Show(Sms.Resources.Language.Resource_en.MessageMatchUpdate_msg_SelectNumberOfWinner, Sms.Resources.Language.Resource_en.Language_Meesage_Caption_Warning, GenericMessageBoxButton.Ok);
                        return;
                    }

                    var persian = new PersianCalendar();
                    // EndDate is read as a Persian-calendar date with the year at characters 0–3,
                    // the month at 5–6 and the day at 8–9, so a value like "1402/05/20" becomes
                    // year 1402, month 5, day 20, converted to a Gregorian DateTime at midnight. A
                    // shorter or non-numeric string throws.
                    var endDate = persian.ToDateTime(int.Parse(_Item.EndDate.Substring(0, 4)), int.Parse(_Item.EndDate.Substring(5, 2)), int.Parse(_Item.EndDate.Substring(8, 2)), 0, 0, 0, 0);
                    var today = DateTime.Now;
                    // The end date counts as finished only once it is strictly before today: on
                    // the end date itself the lottery is still refused, and it opens from the next
                    // day.
                    if (endDate >= today.Date)
                    {
                        _messageBoxService.Show(Sms.Resources.Language.Resource_en.MessageMatch_msg_MatchNotFinish, Sms.Resources.Language.Resource_en.Language_Meesage_Caption_Warning, GenericMessageBoxButton.Ok);
                        return;
                    }
                    // A match with no participants is refused before the lottery dialog is built.
                    if (DataAccess.GetSMSMatchParticipantList(_Item.ID).Count() == 0)
                    {
                        _messageBoxService.Show(Sms.Resources.Language.Resource_en.MessageMatch_msg_MatchNoParticipant, Sms.Resources.Language.Resource_en.Language_Meesage_Caption_Warning, GenericMessageBoxButton.Ok);
                        return;
                    }
                    // Blocks further draws once enough winners exist; for example, NumberOfWinner
                    // 3 with 3 winners already recorded is refused, and with 2 recorded the dialog
                    // opens.
                    if (DataAccess.GetCountOfMatchWinner(_Item.ID) >= _Item.NumberOfWinner)
                    {
                        _messageBoxService.Show(Sms.Resources.Language.Resource_en.MessageMatch_msg_Over, Sms.Resources.Language.Resource_en.Language_Meesage_Caption_Warning, GenericMessageBoxButton.Ok);
                        return;
                    }

                    var matchLoyalty = new MatchLottery();
                    matchLoyalty.HeadeBar1.DialogWindow = true;
                    // The lottery view model gets the message service, match ID and required
                    // winner count; the list is not reloaded after it closes.
                    var vm = new MatchLotteryViewModel(_messageBoxService, _Item.ID, _Item.NumberOfWinner);
                    matchLoyalty.DataContext = vm;
                    var dialogViewBase = new DialogViewBase(matchLoyalty);
                    _dlg = new ModalDialogService();


                    _dlg.ShowDialog<MatchLotteryViewModel>(dialogViewBase, vm, (childdataContext) =>
                    {
                        if (!dialogViewBase.DialogResult)
                            return;
                    }, true);

                }));
            }
        }
        #endregion

        #region SendSendCongragulationMessageCommand
        private RelayCommand _SendSendCongragulationMessageCommand;
        public RelayCommand SendSendCongragulationMessageCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _SendSendCongragulationMessageCommand ?? (_SendSendCongragulationMessageCommand = new RelayCommand(() =>
                {
                    if (SelMatchList == null)
                        return;
                    var _Item = (SMSMatch)SelMatchList;
                    // Recipients are the match's recorded winners; when there are none, the
                    // command returns without any message.
                    var _ListSendMobile = DataAccess.GetMatchWinner(_Item.ID);
                    if (_ListSendMobile.Count == 0)
                        return;
                    // A winner text that is null or empty stops the send with a warning.
                    if (string.IsNullOrEmpty(_Item.SMSTextForWinner))
                    {
                        _messageBoxService.Show(Sms.Resources.Language.Resource_en.MessageMatch_msg_NoWinner, Sms.Resources.Language.Resource_en.Language_Meesage_Caption_Warning, GenericMessageBoxButton.Ok);
                        return;
                    }
                    // The localized confirmation template has its LanguageKeyword.Count
                    // placeholder replaced by the number of recipients, e.g. 5 winners produces a
                    // prompt that mentions 5.
                    var result = _messageBoxService.Show(GlobalViewModel.Instance.GlobalLanguageCollection.SendConfirmMessageWithCount.Replace(LanguageKeyword.Count, _ListSendMobile.Count.ToString()),
                                                         Sms.Resources.Language.Resource_en.Language_Meesage_Caption_Question, GenericMessageBoxButton.OkCancel);
                    if (result != GenericMessageBoxResult.Ok)
                        return;
                    // A winner without a PersonID is queued with PersonId -1.
                    var numbers = _ListSendMobile.Select(d => new SmsNumber { Number = d.MobileNumber, PersonId = d.PersonID ?? -1 }).ToList();
                    var deviceType = enumSendMessageDeviceType.Hardware;
                    // A null DeviceType, or "hardware" in any letter case, keeps Hardware; any
                    // other non-null value selects LineP.
                    if (_Item.DeviceType != null && _Item.DeviceType.ToUpper() != "HARDWARE")
                        deviceType = enumSendMessageDeviceType.LineP;
                    // Messages are only queued here, tagged with the match ID in Normal mode; the
                    // information box that follows confirms the queueing, not delivery.
                    TextAndVoiceMessage.SaveMessageInQueue(numbers, _Item.SMSTextForWinner, deviceType, enumSendMessageMode.Normal, _Item.ID);
                    _messageBoxService.Show(Sms.Resources.Language.Resource_en.Language_Msg_SaveInQueue, Sms.Resources.Language.Resource_en.Language_Meesage_Caption_Information, GenericMessageBoxButton.Ok);


                }));
            }
        }
        #endregion
        #region SendQuestionCommand
        private RelayCommand _SendQuestionCommand;
        public RelayCommand SendQuestionCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _SendQuestionCommand ?? (_SendQuestionCommand = new RelayCommand(() =>
                {

                    if (SelMatchList == null)
                        return;
                    var _Item = (SMSMatch)SelMatchList;
                    // Recipients come from the match's send list; an empty list returns silently.
                    var _ListSendMobile = DataAccess.GetSMSMatchSendList(_Item.ID);
                    if (_ListSendMobile.Count == 0)
                        return;
                    // Only the first entry's Type is checked: if it is 1, the localized
                    // empty-send-list warning is shown and nothing is queued.
                    if (_ListSendMobile.Select(d => d.Type).FirstOrDefault() == 1)
                    {
                        _messageBoxService.Show(GlobalViewModel.Instance.GlobalLanguageCollection.Language_Msg_EmptySendList, Sms.Resources.Language.Resource_en.Language_Meesage_Caption_Warning, GenericMessageBoxButton.Ok);
                        return;
                    }
                    // Unlike the congratulation command, the caption here comes from the global
                    // language collection rather than the English resource class.
                    var result = _messageBoxService.Show(GlobalViewModel.Instance.GlobalLanguageCollection.SendConfirmMessageWithCount.Replace(LanguageKeyword.Count, _ListSendMobile.Count.ToString()),
                        GlobalViewModel.Instance.GlobalLanguageCollection.Language_Meesage_Caption_Question, GenericMessageBoxButton.OkCancel);
                    if (result != GenericMessageBoxResult.Ok)
                        return;
                    var mobiles = _ListSendMobile.Select(d => new SmsNumber { Number = d.MobileNumber, PersonId = d.PersonID ?? -1 }).ToList();
                    var deviceType = enumSendMessageDeviceType.Hardware;
                    if (_Item.DeviceType != null && _Item.DeviceType.ToUpper() != "HARDWARE")
                        deviceType = enumSendMessageDeviceType.LineP;
                    // The message body is the question followed by its answers, built by
                    // GetQuestionText from the current selection.
                    TextAndVoiceMessage.SaveMessageInQueue(mobiles, GetQuestionText(), deviceType, enumSendMessageMode.Normal, _Item.ID);
                    _messageBoxService.Show(Sms.Resources.Language.Resource_en.Language_Msg_SaveInQueue, Sms.Resources.Language.Resource_en.Language_Meesage_Caption_Information, GenericMessageBoxButton.Ok);

                }));
            }
        }
        #endregion

        #endregion


        #region ICommand_Method

        private void FilterCommandExecute(MatchAndPoll vwMatchList)
        {
            if (vwMatchList == null)
                return;
            // Each run starts from a fresh database list, so filters never stack across clicks;
            // the text and date conditions below are combined with AND.
            List<SMSMatch> LstAll = DataAccess.GetSMSMatch();
            if (vwMatchList.txtSearch.Text != string.Empty)
            {
                var searchSelValue = vwMatchList.comSearch.SelectedValue;
                // The text filter runs only for search type 1, matching with a case-sensitive
                // ordinal Contains on the question; with any other selection the typed text is
                // ignored.
                if (searchSelValue is int && (int)searchSelValue == 1)
                {
                    LstAll = LstAll.Where(s => s.Question.ToString().Contains(vwMatchList.txtSearch.Text)).ToList();
                }
            }

            // One calendar instance is reused by every date predicate below.
            var persian = new PersianCalendar();
            if (vwMatchList.datFromMatchStartDate.SelectedDate != null)
            {
                // Both bounds are inclusive and compared at day level against the picker's
                // DateTime truncated to midnight. Matches with an empty StartDate are excluded
                // whenever this bound is set.
                LstAll = LstAll.Where(s => s.StartDate != "" && persian.ToDateTime(int.Parse(s.StartDate.Substring(0, 4)), int.Parse(s.StartDate.Substring(5, 2)), int.Parse(s.StartDate.Substring(8, 2)), 0, 0, 0, 0) >= vwMatchList.datFromMatchStartDate.DateTime.Date).ToList();
            }
            if (vwMatchList.datToMatchStartDate.SelectedDate != null)
            {
                LstAll = LstAll.Where(s => s.StartDate != "" && persian.ToDateTime(int.Parse(s.StartDate.Substring(0, 4)), int.Parse(s.StartDate.Substring(5, 2)), int.Parse(s.StartDate.Substring(8, 2)), 0, 0, 0, 0) <= vwMatchList.datToMatchStartDate.DateTime.Date).ToList();
            }
            if (vwMatchList.datFromMatchEndDate.SelectedDate != null)
            {
                // End-date bounds use the same Persian yyyy?MM?dd layout and the same inclusive
                // day comparison; an empty EndDate is excluded.
                LstAll = LstAll.Where(s => s.EndDate != "" && persian.ToDateTime(int.Parse(s.EndDate.Substring(0, 4)), int.Parse(s.EndDate.Substring(5, 2)), int.Parse(s.EndDate.Substring(8, 2)), 0, 0, 0, 0) >= vwMatchList.datFromMatchEndDate.DateTime.Date).ToList();
            }
            if (vwMatchList.datToMatchEndDate.SelectedDate != null)
            {
                LstAll = LstAll.Where(s => s.EndDate != "" && persian.ToDateTime(int.Parse(s.EndDate.Substring(0, 4)), int.Parse(s.EndDate.Substring(5, 2)), int.Parse(s.EndDate.Substring(8, 2)), 0, 0, 0, 0) <= vwMatchList.datToMatchEndDate.DateTime.Date).ToList();
            }

            // Assigning the filtered list refreshes the grid, and the setter updates CountOfList
            // to the filtered count.
            MatchList = LstAll;
            CountOfList = MatchList.Count;


        }

        #endregion

        #region Method

        /// <summary>
        /// Callers must check SelMatchList for null first, since it is cast and dereferenced here
        /// without a check.
        /// </summary>
        private string GetQuestionText()
        {
            var _Item = (SMSMatch)SelMatchList;
            var lstMatchAnswers = DataAccess.GetSMSMatchAnswers(_Item.ID);
            // Builds one line for the question, then one line per answer as Text, a space, then
            // Title, in the order DataAccess returns them. For example, question "Best color?"
            // with answers ("1","Red") and ("2","Blue") gives "Best color?", "1 Red", "2 Blue",
            // each followed by Environment.NewLine.
            var questionText = _Item.Question + Environment.NewLine;
            foreach (var selectionMatch in lstMatchAnswers)
            {
                questionText = string.Concat(new string[] { questionText, selectionMatch.Text, " ", selectionMatch.Title, Environment.NewLine });
            }
            var result = questionText;
            return result;
        }

        #endregion

    }
}
