/*
 * A five-step wizard that creates or edits one auto-answer rule (SMSSecretary) and the mobile
 * numbers attached to it. Every change to CurrentStep runs ChangeStepProperty. That method creates
 * the child view model for the step on first visit and passes the message type chosen in step 0 on
 * to steps 1 and 2. It also updates the Back and Next buttons. NextPage asks the current child to
 * validate itself and moves forward only when it passes. On the last step it writes the rule and
 * its number list through DataAccess, confirms to the user and raises RequestClose.
 */
namespace Sms.Design.ViewModels.AutoAnswerWizard
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;

    using Calbevan.Loger;

    using Sms.Common.Definitions;
    using Sms.DAL;
    using Sms.Design.DialogService;
    using Sms.Design.NavigationService;

    /// <summary>
    /// ویزارد ایجاد قوانین پاسخ گویی خودکار
    /// </summary>
    public class AutoAnswerWizardViewModel : ViewModelBase, ICloseable
    {
        /// <summary>
        /// Raised with a null sender and null arguments, only after a successful save on the last
        /// step.
        /// </summary>
        public event EventHandler<System.EventArgs> RequestClose;

        private readonly FrameNavigationService NavigationService;
        private readonly IMessageBoxService _MessageBoxService;
        private bool _VisibilityPrevStep;
        /// <summary>
        /// Backing field for CurrentStep, an index into Steps (0 to 4).
        /// </summary>
        private int mintcurstep;
        private bool _VisibilityNextStep;
        private bool _VisibilitySteps;
        private RelayCommand<int> _ChangePageCommand;
        private RelayCommand _PreviousPageCommand;
        private RelayCommand _NextPageCommand;
        private InfoAutoAnswerWizardViewModel _InfoAutoAnswerWizardViewModel;
        private NumberListAutoAnswerWizardViewModel _NumberListAutoAnswerWizardViewModel;
        private TextAutoAnswerWizardViewModel _TextAutoAnswerWizardViewModel;
        private MoveAutoAnswerWizardViewModel _MoveAutoAnswerWizardViewModel;
        private RandomAutoAnswerWizardViewModel _RandomAutoAnswerWizardViewModel;
        /// <summary>
        /// The rule being edited. When it is null the wizard inserts a new rule, otherwise it
        /// updates this one. It is handed to every child view model.
        /// </summary>
        private SMSSecretary _thisObjSmsSecretary;
        /// <summary>
        /// The rule's existing mobile list, passed only to the number-list step.
        /// </summary>
        private List<SmsSecretaryMobileList> _thisObjSmsSecretaryList;
        private string _StringNextPage;
        #region Ctor

        public AutoAnswerWizardViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService, SMSSecretary objSmsSecretary, List<SmsSecretaryMobileList> objSmsSecretaryList)
        {
            _MessageBoxService = messageBoxService;
            NavigationService = navigationService;
            _thisObjSmsSecretary = objSmsSecretary;
            _thisObjSmsSecretaryList = objSmsSecretaryList;

            // Five labels, so index 4 is the last step. NextPage saves on that step and
            // ChangeStepProperty labels its button Finish.
            Steps = new List<string>() { "قوانین", "قانون جدید", "قانون تطبیق جمله", "قانون تطبیق شماره", "تصادفی" };
            // Set through the property rather than the field so that ChangeStepProperty runs. That
            // creates InfoAutoAnswerWizardViewModel, which steps 1 and 2 read later.
            CurrentStep = 0;
            // ChangeStepProperty turns Next on only for steps above 0, so step 0 needs it set
            // here.
            VisibilityNextStep = true;
        }
        #endregion Ctor

        #region Command
        public RelayCommand<int> ChangePageCommand
        {
            get
            {
                // Created on first use. ChangePage jumps straight to the given index and runs no
                // step validation.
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
        #endregion Command

        #region Property
        public List<string> Steps { get; set; }

        public int CurrentStep
        {
            get { return mintcurstep; }
            // Each assignment reruns ChangeStepProperty, even with an unchanged value, before
            // CurrentStep change notification is raised.
            set
            {
                mintcurstep = value;

                ChangeStepProperty(value);
                
                RaisePropertyChanged("CurrentStep");
            }
        }
        public string StringNextPage
        {
            get
            {
                return _StringNextPage;
            }
            set
            {
                _StringNextPage = value;
                RaisePropertyChanged("StringNextPage");
            }
        }

        /// <summary>
        /// Prepares the UI for a step. Child view models are cached in their properties, so
        /// returning to a step with Back keeps what the user entered there.
        /// </summary>
        private void ChangeStepProperty(int intStep)
        {
            // VisibilitySteps is only ever set to true. Once the user passes step 0, the step bar
            // stays visible even after returning to step 0.
            if (intStep > 0)
                VisibilityNextStep = VisibilitySteps = true;

            switch (intStep)
            {
                case 0:
                    // Created once and reused on later visits.
                    if (InfoAutoAnswerWizardViewModel == null)
                        InfoAutoAnswerWizardViewModel = new InfoAutoAnswerWizardViewModel(_MessageBoxService, _thisObjSmsSecretary);

                    break;
                case 1:
                    if (NumberListAutoAnswerWizardViewModel == null)
                        NumberListAutoAnswerWizardViewModel = new NumberListAutoAnswerWizardViewModel(_MessageBoxService, NavigationService, _thisObjSmsSecretary, _thisObjSmsSecretaryList);

                    // Copied on every visit, so a message type changed in step 0 after going Back
                    // reaches this step too.
                    NumberListAutoAnswerWizardViewModel.MessageType = InfoAutoAnswerWizardViewModel.SelMessageTypeList;

                    break;
                case 2:
                    if (TextAutoAnswerWizardViewModel == null)
                        TextAutoAnswerWizardViewModel = new TextAutoAnswerWizardViewModel(_MessageBoxService, NavigationService, _thisObjSmsSecretary);

                    // Same refresh as in step 1, so the text step always sees the current message
                    // type from step 0.
                    TextAutoAnswerWizardViewModel.MessageType = InfoAutoAnswerWizardViewModel.SelMessageTypeList;

                    break;
                case 3:
                    if (MoveAutoAnswerWizardViewModel == null)
                        MoveAutoAnswerWizardViewModel = new MoveAutoAnswerWizardViewModel(_thisObjSmsSecretary);

                    break;
                case 4:
                    if (RandomAutoAnswerWizardViewModel == null)
                        RandomAutoAnswerWizardViewModel = new RandomAutoAnswerWizardViewModel(_thisObjSmsSecretary);

                    break;
            }
            // Back is shown on every step except the first.
            VisibilityPrevStep = intStep > 0;

            string txtnext = Application.Current.TryFindResource(PrtlRsId.PRTHOMES_Application_Next) as string;
            string txtfinish = Application.Current.TryFindResource(PrtlRsId.PRTHOMES_Application_Finish) as string;
            // Only the last index gets the finish text. For example, with 5 steps, step 4 gives
            // txtfinish and steps 0 to 3 give txtnext. A missing resource key yields null through
            // TryFindResource and as.
            StringNextPage = Steps.Count - 1 == intStep ? txtfinish : txtnext;
        }

        public InfoAutoAnswerWizardViewModel InfoAutoAnswerWizardViewModel
        {
            get
            {
                return _InfoAutoAnswerWizardViewModel;
            }
            set
            {
                _InfoAutoAnswerWizardViewModel = value;
                RaisePropertyChanged(() => InfoAutoAnswerWizardViewModel);
            }
        }
        public NumberListAutoAnswerWizardViewModel NumberListAutoAnswerWizardViewModel
        {
            get
            {
                return _NumberListAutoAnswerWizardViewModel;
            }
            set
            {
                _NumberListAutoAnswerWizardViewModel = value;
                RaisePropertyChanged(() => NumberListAutoAnswerWizardViewModel);
            }
        }
        public TextAutoAnswerWizardViewModel TextAutoAnswerWizardViewModel
        {
            get
            {
                return _TextAutoAnswerWizardViewModel;
            }
            set
            {
                _TextAutoAnswerWizardViewModel = value;
                RaisePropertyChanged(() => TextAutoAnswerWizardViewModel);
            }
        }
        public MoveAutoAnswerWizardViewModel MoveAutoAnswerWizardViewModel
        {
            get
            {
                return _MoveAutoAnswerWizardViewModel;
            }
            set
            {
                _MoveAutoAnswerWizardViewModel = value;
                RaisePropertyChanged(() => MoveAutoAnswerWizardViewModel);
            }
        }
        public RandomAutoAnswerWizardViewModel RandomAutoAnswerWizardViewModel
        {
            get
            {
                return _RandomAutoAnswerWizardViewModel;
            }
            set
            {
                _RandomAutoAnswerWizardViewModel = value;
                RaisePropertyChanged(() => RandomAutoAnswerWizardViewModel);
            }
        }
        public bool VisibilitySteps
        {
            get
            {
                return _VisibilitySteps;
            }
            set
            {
                _VisibilitySteps = value;
                RaisePropertyChanged(() => VisibilitySteps);
            }
        }
        public bool VisibilityNextStep
        {
            get
            {
                return _VisibilityNextStep;
            }
            set
            {
                _VisibilityNextStep = value;
                RaisePropertyChanged(() => VisibilityNextStep);
            }
        }
        public bool VisibilityPrevStep
        {
            get
            {
                return _VisibilityPrevStep;
            }
            set
            {
                _VisibilityPrevStep = value;
                RaisePropertyChanged(() => VisibilityPrevStep);
            }
        }

        #endregion Property

        #region Method
        /// <summary>
        /// The parameter shares its name with the property, hence this.CurrentStep.
        /// </summary>
        private void ChangePage(int CurrentStep)
        {
            this.CurrentStep = CurrentStep;
        }
        private void PreviousPage()
        {
            // Keeps the index from going below 0. No upper bound is needed because this only
            // decreases it.
            if (CurrentStep > 0)
                CurrentStep = CurrentStep - 1;

        }

        /// <summary>
        /// Steps 0 to 3 validate and advance; step 4 saves.
        /// </summary>
        private void NextPage()
        {
            switch (CurrentStep)
            {
                case 0:
                    // The child's check runs with argument true, and IsValidMatch is read right
                    // after. The check must therefore set IsValidMatch before it returns.
                    InfoAutoAnswerWizardViewModel.CheckFieldCommand.Execute(true);
                    if (InfoAutoAnswerWizardViewModel.IsValidMatch)
                        CurrentStep = CurrentStep + 1;
                    else
                        _MessageBoxService.Show((string)Application.Current.FindResource("AutoAnswerWizard_InvalidFields"), Design.Properties.Messages.Information, GenericMessageBoxButton.Ok);

                    break;
                case 1:
                    NumberListAutoAnswerWizardViewModel.CheckFieldCommand.Execute(true);
                    if (NumberListAutoAnswerWizardViewModel.IsValidMatch)
                        CurrentStep = CurrentStep + 1;
                    else
                        _MessageBoxService.Show((string)Application.Current.FindResource("AutoAnswerWizard_InvalidFields"), Design.Properties.Messages.Information, GenericMessageBoxButton.Ok);

                    break;
                case 2:
                    // When this step fails, no message box is shown from here and the wizard stays
                    // on step 2.
                    TextAutoAnswerWizardViewModel.CheckFieldCommand.Execute(true);
                    if (TextAutoAnswerWizardViewModel.IsValidMatch)
                        CurrentStep = CurrentStep + 1;

                    break;
                case 3:
                    MoveAutoAnswerWizardViewModel.CheckFieldCommand.Execute(true);
                    if (MoveAutoAnswerWizardViewModel.IsValidMatch)
                        CurrentStep = CurrentStep + 1;
                    else
                        _MessageBoxService.Show((string)Application.Current.FindResource("AutoAnswerWizard_InvalidFields"), Design.Properties.Messages.Information, GenericMessageBoxButton.Ok);

                    break;
                // The save step runs no CheckFieldCommand of its own. It reads the values gathered
                // by every child view model.
                case 4:
                    try
                    {
                        // With no rule passed in, a new row is inserted, and its returned value is
                        // used as the ID of the number-list rows.
                        if (_thisObjSmsSecretary == null)
                        {
                            int intRes = DataAccess.InsertSMSSecretary(InfoAutoAnswerWizardViewModel.Name, InfoAutoAnswerWizardViewModel.KeyPersian, InfoAutoAnswerWizardViewModel.KeyEnglish, TextAutoAnswerWizardViewModel.NormalText, TextAutoAnswerWizardViewModel.TextForPerson, RandomAutoAnswerWizardViewModel.Parameter, InfoAutoAnswerWizardViewModel.Active, Convert.ToByte(InfoAutoAnswerWizardViewModel.SelSearchTypeList), MoveAutoAnswerWizardViewModel.strDivToMail, MoveAutoAnswerWizardViewModel.strDivToMob, false, Convert.ToByte(NumberListAutoAnswerWizardViewModel.SelNumerListType), Convert.ToByte(InfoAutoAnswerWizardViewModel.SelMessageTypeList));
                            // A result of zero or less leaves the method with no message and no
                            // close, so the wizard stays open on step 4.
                            if (intRes <= 0)
                                return;

                            // When the number-list type is 2, no numbers are stored. For any other
                            // type, each selected number is stored with its PersonId.
                            if (Convert.ToByte(NumberListAutoAnswerWizardViewModel.SelNumerListType) != 2)
                            {
                                foreach (SmsNumber item in NumberListAutoAnswerWizardViewModel.SelNumber)
                                    DataAccess.InsertSMSSecretaryList(intRes, item.Number, item.PersonId);
                            }
                        }
                        else
                        {
                            // Updates the existing rule by its ID with the same field set as the
                            // insert path.
                            DataAccess.UpdateSMSSecretary(_thisObjSmsSecretary.ID, InfoAutoAnswerWizardViewModel.Name, InfoAutoAnswerWizardViewModel.KeyPersian, InfoAutoAnswerWizardViewModel.KeyEnglish, TextAutoAnswerWizardViewModel.NormalText, TextAutoAnswerWizardViewModel.TextForPerson, RandomAutoAnswerWizardViewModel.Parameter, InfoAutoAnswerWizardViewModel.Active, Convert.ToByte(InfoAutoAnswerWizardViewModel.SelSearchTypeList), MoveAutoAnswerWizardViewModel.strDivToMail, MoveAutoAnswerWizardViewModel.strDivToMob, false, Convert.ToByte(NumberListAutoAnswerWizardViewModel.SelNumerListType), Convert.ToByte(InfoAutoAnswerWizardViewModel.SelMessageTypeList));
                            // Deleting before re-inserting makes the stored list match the current
                            // selection exactly. With list type 2 the list ends up empty.
                            DataAccess.DeleteSecretaryMobileList(_thisObjSmsSecretary.ID);
                            if (Convert.ToByte(NumberListAutoAnswerWizardViewModel.SelNumerListType) != 2)
                            {
                                foreach (SmsNumber item in NumberListAutoAnswerWizardViewModel.SelNumber)
                                    DataAccess.InsertSMSSecretaryList(_thisObjSmsSecretary.ID, item.Number, item.PersonId);
                            }
                        }
                        // The same success message is shown for both insert and update.
                        _MessageBoxService.Show(Application.Current.FindResource(PrtlRsId.PrtSms_CommonMessage_AddedSuccessfully) as string, Design.Properties.Messages.Information, GenericMessageBoxButton.Ok);
                        // Closes the wizard only when someone has subscribed to RequestClose.
                        if (RequestClose != null)
                            RequestClose(null, null);
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the data calls is logged and its message is shown.
                        // The wizard stays open on the last step, so Next can be pressed again.
                        Log.Instance.WriteNew(LogMesssageType.Error, ex);
                        _MessageBoxService.Show(ex.Message, Design.Properties.Resources.Form_Forms_Error, GenericMessageBoxButton.Ok);
                    }

                    break;
            }
        }

        #endregion Method
    }
}
