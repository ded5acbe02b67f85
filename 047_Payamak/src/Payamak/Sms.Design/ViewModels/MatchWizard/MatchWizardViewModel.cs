/*
 * Runs a four-step wizard that creates or edits an SMS match, then saves it with its answer list
 * and participant mobile list. Each step has a child view model. The child is built the first time
 * its step is shown and is given the match, answers or participant list passed to the constructor.
 * Every step change goes through the CurrentStep setter, which runs StepsHandler to create the
 * child and refresh the buttons' visibility and label. NextPage has the current child check its
 * fields and advances only when IsValidMatch is true. On the last step it writes everything
 * through DataAccess and then raises RequestClose.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using Calbevan.Loger;

using Sms.Common;
using Sms.DAL;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;

namespace Sms.Design.ViewModels.MatchWizard
{
    /// <summary>
    /// Hosts the step children as bindable properties. It acts as a dialog result view model by
    /// raising RequestClose once a save succeeds.
    /// </summary>
    public class MatchWizardViewModel : ViewModelBase, IDialogResultVMService
    {
        #region field

        /// <summary>
        /// Used here for validation and result messages, and also handed to the answer and
        /// participant children.
        /// </summary>
        private readonly IMessageBoxService _messageBoxService;
        private readonly FrameNavigationService _navigationService;


        /// <summary>
        /// Backing fields for the bound state of the step buttons. Only StepsHandler and the
        /// constructor assign them.
        /// </summary>
        private bool visibilityPrevStep;
        private int currentStep;
        private bool visibilityNextStep;
        private bool visibilitySteps;

        /// <summary>
        /// Step children, created lazily by StepsHandler and kept after that, so going back to a
        /// step keeps what was entered on it.
        /// </summary>
        private InfoMatchWizardViewModel infoMatchWizardViewModel;
        private AnswerMatchWizardViewModel answerMatchWizardViewModel;
        private LotteryMatchWizardViewModel lotteryMatchWizardViewModel;
        private ParticipantMatchWizardViewModel participantMatchWizardViewModel;

        /// <summary>
        /// A null match means the wizard creates a new match. A non-null match means it edits that
        /// match, and its ID is used for the update and for replacing the lists.
        /// </summary>
        private SMSMatch SmsMatch;
        /// <summary>
        /// These lists are not read here directly. They are only passed on to the step children
        /// when those are created.
        /// </summary>
        private List<SMSSelectionMatch> SmsMatchAnswers;
        private List<SMSMatchList> SmsMatchParticipantList;

        /// <summary>
        /// Label of the next button. It is the plain "next" text on most steps and the combined
        /// order/winners text on the last step.
        /// </summary>
        private string stringNextPage;

        #endregion

        #region RelayCommand
        /// <summary>
        /// Commands are created on the first get of their property and the same instance is
        /// returned after that.
        /// </summary>
        private RelayCommand<int> _ChangePageCommand;
        private RelayCommand _PreviousPageCommand;
        private RelayCommand _NextPageCommand;

        #endregion


        #region ctor

        /// <summary>
        /// Steps must be assigned before CurrentStep, because setting CurrentStep runs
        /// StepsHandler, which reads Steps.Count. Setting step 0 here also builds
        /// InfoMatchWizardViewModel, which NextPage needs on step 0. It also looks up string
        /// resources, so Application.Current must exist.
        /// </summary>
        public MatchWizardViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService,
           SMSMatch objSmsMatch, List<SMSSelectionMatch> objSmsMatchAnswers, List<SMSMatchList> objSmsMatchParticipantList)
        {

            _messageBoxService = messageBoxService;
            _navigationService = navigationService;
            SmsMatch = objSmsMatch;
            SmsMatchAnswers = objSmsMatchAnswers;
            SmsMatchParticipantList = objSmsMatchParticipantList;

            // The number of titles defines the last step. With four titles, Steps.Count - 1 is 3,
            // which must match the last case in StepsHandler and NextPage.
            Steps = new List<string>() { "انتخاب نوع مسابقه", "پاسخ های مسابقه", "جوایز مسابقه", "فهرست مجازیها" };
            CurrentStep = 0;
            VisibilityNextStep = true;
        }

        #endregion

        #region property

        public RelayCommand<int> ChangePageCommand
        {
            get
            {
                return _ChangePageCommand ?? (_ChangePageCommand = new RelayCommand<int>(ChangePage));
            }
        }

        public RelayCommand PreviousPageCommand
        {
            get
            {
                return _PreviousPageCommand ?? (_PreviousPageCommand = new RelayCommand(PreviousPage));
            }
        }

        public RelayCommand NextPageCommand
        {
            get
            {
                return _NextPageCommand ?? (_NextPageCommand = new RelayCommand(NextPage));
            }
        }

        public List<string> Steps { get; set; }

        /// <summary>
        /// The setter accepts any int without a range check. For example, ChangePage(7) stores 7:
        /// no child is created, the previous button shows because 7 &gt; 0, and the label is the
        /// plain "next" text because 7 is not 3.
        /// </summary>
        public int CurrentStep
        {
            get { return currentStep; }
            set
            {
                currentStep = value;
                // StepsHandler runs before the change notification, so the child for the new step
                // already exists when the view reacts to CurrentStep.
                StepsHandler(value);

                RaisePropertyChanged("CurrentStep");
            }
        }

        /// <summary>
        /// Makes sure the child for the given step exists, then updates the previous-button
        /// visibility and the next-button label.
        /// </summary>
        private void StepsHandler(int step)
        {
            #region variable

            string nextPage;
            string orderWinnerPage;

            nextPage = Application.Current.TryFindResource("NEXT") as string;
            // Builds the last-step label by joining the ORDER and WINNERS resources with a space.
            // TryFindResource is used, so a missing key gives no exception.
            orderWinnerPage = Application.Current.TryFindResource("ORDER") as string + " " + Application.Current.TryFindResource("WINNERS") as string;

            #endregion

            // Both flags are reset to true on every step change, so the step list and the next
            // button are always shown after a change.
            VisibilitySteps = true;
            VisibilityNextStep = true;

            switch (step)
            {
                case 0:
                    if (InfoMatchWizardViewModel == null)
                    {
                        InfoMatchWizardViewModel = new InfoMatchWizardViewModel(SmsMatch);
                    }
                    break;

                case 1:
                    if (AnswerMatchWizardViewModel == null)
                    {
                        AnswerMatchWizardViewModel = new AnswerMatchWizardViewModel(_messageBoxService, SmsMatchAnswers);
                    }
                    break;

                // The lottery step reads the answer child's SwitchList. The answer child is
                // therefore created here too, in case step 1 was skipped through ChangePage.
                case 2:
                    if (LotteryMatchWizardViewModel == null)
                    {
                        LotteryMatchWizardViewModel = new LotteryMatchWizardViewModel(SmsMatch, SmsMatchAnswers);
                    }
                    if (AnswerMatchWizardViewModel == null)
                    {
                        AnswerMatchWizardViewModel = new AnswerMatchWizardViewModel(_messageBoxService, SmsMatchAnswers);
                    }
                    // Reassigned every time step 2 is shown, so the lottery child sees the answer
                    // list as it is after any edits on step 1.
                    LotteryMatchWizardViewModel.SwitchList = AnswerMatchWizardViewModel.SwitchList;
                    break;

                case 3:
                    if (ParticipantMatchWizardViewModel == null)
                    {
                        ParticipantMatchWizardViewModel = new ParticipantMatchWizardViewModel(_messageBoxService,
                            _navigationService, SmsMatchParticipantList);
                    }
                    break;
            }

            // The previous button shows on every step above 0. On step 3 (4 - 1) the label becomes
            // the order/winners text, otherwise "next".
            VisibilityPrevStep = step > 0;
            StringNextPage = step == Steps.Count - 1 ? orderWinnerPage : nextPage;
        }

        public string StringNextPage
        {
            get { return stringNextPage; }
            set
            {
                stringNextPage = value;
                RaisePropertyChanged("StringNextPage");
            }
        }

        public InfoMatchWizardViewModel InfoMatchWizardViewModel
        {
            get { return infoMatchWizardViewModel; }
            set
            {
                infoMatchWizardViewModel = value;
                RaisePropertyChanged(() => InfoMatchWizardViewModel);
            }
        }

        public AnswerMatchWizardViewModel AnswerMatchWizardViewModel
        {
            get { return answerMatchWizardViewModel; }
            set
            {
                answerMatchWizardViewModel = value;
                RaisePropertyChanged(() => AnswerMatchWizardViewModel);
            }
        }

        public LotteryMatchWizardViewModel LotteryMatchWizardViewModel
        {
            get { return lotteryMatchWizardViewModel; }
            set
            {
                lotteryMatchWizardViewModel = value;
                RaisePropertyChanged(() => LotteryMatchWizardViewModel);
            }
        }

        public ParticipantMatchWizardViewModel ParticipantMatchWizardViewModel
        {
            get { return participantMatchWizardViewModel; }
            set
            {
                participantMatchWizardViewModel = value;
                RaisePropertyChanged(() => ParticipantMatchWizardViewModel);
            }
        }

        public bool VisibilitySteps
        {
            get { return visibilitySteps; }
            set
            {
                visibilitySteps = value;
                RaisePropertyChanged(() => VisibilitySteps);
            }
        }

        public bool VisibilityNextStep
        {
            get { return visibilityNextStep; }
            set
            {
                visibilityNextStep = value;
                RaisePropertyChanged(() => VisibilityNextStep);
            }
        }

        public bool VisibilityPrevStep
        {
            get { return visibilityPrevStep; }
            set
            {
                visibilityPrevStep = value;
                RaisePropertyChanged(() => VisibilityPrevStep);
            }
        }

        #endregion

        #region command

        /// <summary>
        /// Jumps directly to any index without validating the steps in between.
        /// </summary>
        private void ChangePage(int index)
        {
            CurrentStep = index;
        }

        /// <summary>
        /// On step 0 this does nothing. Otherwise it moves back one step with no validation.
        /// </summary>
        private void PreviousPage()
        {
            bool valid = CurrentStep > 0;

            if (!valid)
                return;

            var prevStep = CurrentStep;
            CurrentStep = prevStep - 1;
        }



        /// <summary>
        /// Validates the current step's child and advances only if it is valid. On step 3 a valid
        /// result saves everything instead of advancing.
        /// </summary>
        private void NextPage()
        {
            bool step1IsValid = default(bool);
            int currentStep = CurrentStep;

            #region switch(currentStep)

            switch (currentStep)
            {
                case 0:
                    // The child's check command runs first, and IsValidMatch is read right after
                    // it. If the flag is false, the same INVALID_STEP message is shown and the
                    // step stays the same.
                    this.InfoMatchWizardViewModel.CheckFieldCommand.Execute(1);
                    step1IsValid = this.InfoMatchWizardViewModel.IsValidMatch;
                    if (step1IsValid)
                        CurrentStep = currentStep + 1;
                    else
                        _messageBoxService.Show((string)Application.Current.FindResource("INVALID_STEP"), "اطلاعیه", GenericMessageBoxButton.Ok);
                    break;

                // The answer child exists here because reaching step 1 by any route ran
                // StepsHandler(1).
                case 1:
                    currentStep = CurrentStep;
                    this.AnswerMatchWizardViewModel.CheckFieldCommand.Execute(1);
                    var IsValidMatch = this.AnswerMatchWizardViewModel.IsValidMatch;
                    if (IsValidMatch)
                        CurrentStep = currentStep + 1;
                    else
                        _messageBoxService.Show((string)Application.Current.FindResource("INVALID_STEP"), "اطلاعیه", GenericMessageBoxButton.Ok);
                    break;

                case 2:
                    currentStep = CurrentStep;
                    this.LotteryMatchWizardViewModel.CheckFieldCommand.Execute(1);
                    bool step3IsValid = this.LotteryMatchWizardViewModel.IsValidMatch;
                    if (step3IsValid)
                        CurrentStep = currentStep + 1;
                    else
                        _messageBoxService.Show((string)Application.Current.FindResource("INVALID_STEP"), "اطلاعیه", GenericMessageBoxButton.Ok);
                    break;

                // Everything on this step is inside the try block. A false validation result, a
                // thrown save error or a null child (for example, Lottery or Answer when step 3
                // was reached through ChangePage without visiting steps 1 or 2) all end up in the
                // catch below.
                case 3:
                    try
                    {
                        currentStep = CurrentStep;
                        this.ParticipantMatchWizardViewModel.CheckFieldCommand.Execute(1);
                        bool step4IsValid = this.ParticipantMatchWizardViewModel.IsValidMatch;
                        if (step4IsValid)
                        {

                            #region save Match + PersonalList + AnswerList
                            #region save match
                            #region insert

                            // Insert path. Nothing was passed in to edit, so a new match row is
                            // created and its new ID is used for the child rows.
                            if (this.SmsMatch == null)
                            {

                                #region save MatchItem

                                // Field values come from the info and lottery children. Start and
                                // end dates are converted by CommonFunc.MiladiToShamsi before
                                // storage, and null texts are sent as empty strings.
                                int MatchID = DataAccess.InsertSmsMatch(
                                    Convert.ToByte(this.InfoMatchWizardViewModel.SelTypeList),
                                    InfoMatchWizardViewModel.Question,
                                    CommonFunc.MiladiToShamsi(InfoMatchWizardViewModel.StartDate),
                                    CommonFunc.MiladiToShamsi(InfoMatchWizardViewModel.EndDate),
                                    Convert.ToByte(this.LotteryMatchWizardViewModel.SelLotteryTimeList),
                                    Convert.ToByte(this.LotteryMatchWizardViewModel.SelLotteryModeList),
                                    Convert.ToByte(0),
                                    this.LotteryMatchWizardViewModel.Percent,
                                    this.LotteryMatchWizardViewModel.NumberOfWinner,
                                    this.LotteryMatchWizardViewModel.TextForWinner == null ? "" : this.LotteryMatchWizardViewModel.TextForWinner,
                                    InfoMatchWizardViewModel.Answer == null ? "" : InfoMatchWizardViewModel.Answer,
                                    InfoMatchWizardViewModel.RepeatPoll,
                                    false,
                                    InfoMatchWizardViewModel.SelDeviceTypeList.ToString()
                                    );

                                // A non-positive ID stops the save silently. No answers or numbers
                                // are written, no message is shown and the wizard stays open.
                                if (MatchID <= 0)
                                    return;

                                // The correct answer is set only in lottery mode 1. For example,
                                // if SelSwitchList is "B" and the answers have Text A, B and C,
                                // only B is stored with the flag true. In other modes the value
                                // compared is "", so only answers with an empty Text would be
                                // flagged.
                                string SelectedSwitch = "";
                                if (Convert.ToInt32(this.LotteryMatchWizardViewModel.SelLotteryModeList) == 1)
                                    SelectedSwitch = this.LotteryMatchWizardViewModel.SelSwitchList.ToString();

                                foreach (SMSSelectionMatch item in this.AnswerMatchWizardViewModel.SwitchList)
                                {
                                    DataAccess.InsertSmsMatchAnswerList(MatchID, item.Title, item.Text,
                                    item.Text == SelectedSwitch);
                                }

                                // For list type 2 no mobile rows are written. Any other type
                                // stores each selected number with that type and the number's
                                // PersonId.
                                if (Convert.ToByte(this.ParticipantMatchWizardViewModel.SelNumerListType) != 2)
                                {
                                    foreach (SmsNumber item in this.ParticipantMatchWizardViewModel.SelNumber)
                                    {
                                        DataAccess.InsertSmsMatchMobileList(MatchID,
                                            Convert.ToByte(this.ParticipantMatchWizardViewModel.SelNumerListType), item.Number, item.PersonId);
                                    }
                                }
                                #endregion
                            }
                            else
                            {
                                // Update path. The existing match keeps its ID, and its rows are
                                // overwritten with the current wizard values.
                                int MatchID = this.SmsMatch.ID;

                                #region Update Match

                                bool UpdateMatchRes = DataAccess.UpdateSmsMatch(
                                        MatchID,
                                        Convert.ToByte(this.InfoMatchWizardViewModel.SelTypeList),
                                        InfoMatchWizardViewModel.Question,
                                        CommonFunc.MiladiToShamsi(InfoMatchWizardViewModel.StartDate),
                                        CommonFunc.MiladiToShamsi(InfoMatchWizardViewModel.EndDate),
                                        Convert.ToByte(this.LotteryMatchWizardViewModel.SelLotteryTimeList),
                                        Convert.ToByte(this.LotteryMatchWizardViewModel.SelLotteryModeList),
                                        Convert.ToByte(0),
                                        this.LotteryMatchWizardViewModel.Percent,
                                        this.LotteryMatchWizardViewModel.NumberOfWinner,
                                        this.LotteryMatchWizardViewModel.TextForWinner == null ? "" : this.LotteryMatchWizardViewModel.TextForWinner,
                                        InfoMatchWizardViewModel.Answer == null ? "" : InfoMatchWizardViewModel.Answer,
                                        InfoMatchWizardViewModel.RepeatPoll,
                                        false,
                                        InfoMatchWizardViewModel.SelDeviceTypeList.ToString()
                                        );

                                // A failed update throws before the answer and mobile lists are
                                // touched. The catch then logs the error and shows this message.
                                if (!UpdateMatchRes)
                                    throw new Exception("ذخیره سازی مسابقه انجام نشد");

                                #endregion

                                #region Update Answer and PersonalList
                                #region deleye answer list

                                // The old answers are deleted before the current ones are
                                // inserted, so the stored list is replaced rather than added to.
                                // If the inserts were run first, the old rows would remain next to
                                // the new ones.
                                bool deleteAnswerRes = DataAccess.DeleteMatchAnswer(this.SmsMatch.ID);

                                #endregion

                                #region insert answer list

                                // Same correct-answer rule as the insert path: a flag is set only
                                // in lottery mode 1, by matching the answer Text.
                                string SelectedSwitch = "";
                                if (Convert.ToInt32(this.LotteryMatchWizardViewModel.SelLotteryModeList) == 1)
                                    SelectedSwitch = this.LotteryMatchWizardViewModel.SelSwitchList.ToString();


                                foreach (SMSSelectionMatch item in this.AnswerMatchWizardViewModel.SwitchList)
                                {
                                    DataAccess.InsertSmsMatchAnswerList(this.SmsMatch.ID,
                                        item.Title, item.Text,
                                        item.Text == SelectedSwitch);
                                }
                                #endregion

                                #region delete monaseb list

                                // The old mobile list is always deleted, even for list type 2. An
                                // edited match with type 2 therefore ends up with no mobile rows.
                                bool deleteMonasebRes = DataAccess.DeleteMatchMobileList(this.SmsMatch.ID);

                                #endregion

                                #region insert monaseb list   

                                if (Convert.ToByte(this.ParticipantMatchWizardViewModel.SelNumerListType) != 2)
                                {
                                    foreach (SmsNumber item in this.ParticipantMatchWizardViewModel.SelNumber)
                                    {
                                        DataAccess.InsertSmsMatchMobileList(this.SmsMatch.ID,
                                            Convert.ToByte(this.ParticipantMatchWizardViewModel.SelNumerListType),
                                            item.Number, item.PersonId);
                                    }
                                }
                                #endregion
                                #endregion
                            }

                            #endregion
                            #endregion
                            #endregion

                            // Reached only after a completed insert or update. RequestClose is
                            // raised with null sender and args, and only if something has
                            // subscribed.
                            _messageBoxService.Show("مسابقه شما با موفقیت ذخیره شد", "اطلاعیه", GenericMessageBoxButton.Ok);
                            if (RequestClose != null)
                                RequestClose(null, null);
                        }
                        else throw new Exception("مسابقه ی صحیح نمی باشد");
                    }
                    catch (Exception ex)
                    {

                        // Every failure on the last step is logged and its message is shown. The
                        // wizard stays open on step 3, so the user can correct the data and try
                        // again.
                        Log.Instance.WriteNew(LogMesssageType.Error, ex);
                        _messageBoxService.Show(ex.Message, "خطا در ذخیره سازی اطلاعات مسابقه", GenericMessageBoxButton.Ok);
                    }
                    break;

            }

            #endregion
        }


        #endregion

        #region IDialogResultVMService Members

        /// <summary>
        /// Raised only after a successful save on the last step.
        /// </summary>
        public event EventHandler<EventArgs> RequestClose;

        #endregion

    }
}
