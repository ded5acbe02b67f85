/*
 * Drives a three-page wizard that collects settings for request text messages and saves them.
 * Every page change goes through the CurrentStep setter, which calls ChangeContent. ChangeContent
 * creates each page's view model the first time its page is shown and updates the navigation
 * button state. The next-page command checks the current page through its CheckFieldCommand and
 * IsValidMatch before moving on. On the last page it copies the values of all three page models
 * into Settings.Default, calls DataAccess.SaveSmsSetting and raises RequestClose.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Calbevan.Loger;
using Sms.Common;
using Sms.DAL;
using Sms.Design.DialogService;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Sms.Design.ViewModels.RequestMessageWizard;

public class RequestWizardViewModel : ViewModelBase
{
    #region Fields

    /// <summary>
    /// Shows the error message when a page fails its check, and the message after a save.
    /// </summary>
    private readonly IMessageBoxService _messageBoxService;

    private bool _visibilityPrevStep;

    /// <summary>
    /// Backing field for CurrentStep; write it only through the property so that ChangeContent
    /// runs.
    /// </summary>
    private int _currentStep;

    private bool _visibilityNextStep;

    private bool _visibilitySteps;


    private RelayCommand<int> _changePageCommand;

    private RelayCommand _previousPageCommand;

    private RelayCommand _nextPageCommand;



    /// <summary>
    /// The page models are created lazily and then kept, so values typed on a page are still there
    /// after moving back to it.
    /// </summary>
    private InfoRequestWizardViewModel _infoRequestWizardViewModel;

    private OrderRequestWizardViewModel _orderRequestWizardViewModel;

    private KeyRequestWizardViewModel _keyRequestWizardViewModel;

    private string _stringNextPage;

    #endregion


    #region Constructors

    public RequestWizardViewModel(IMessageBoxService messageBoxService)
    {
        _messageBoxService = messageBoxService;
        // Step titles come from application resources, and FindResource throws if a key is
        // missing. The list has three entries, so Steps.Count - 1 = 2 marks the last page in
        // ChangeContent.
        Steps = new List<string>{(string)Application.Current.FindResource(ResourceKeyName.Information1),
                                (string)Application.Current.FindResource(ResourceKeyName.Order),
                                (string)Application.Current.FindResource(ResourceKeyName.KeySms)};
        // Setting the property rather than the field runs ChangeContent, which creates
        // InfoRequestWizardViewModel. Step 0 of OnNextPageCommand and ChangeContent for page 2
        // both read that model.
        CurrentStep = 0;
        VisibilityNextStep = true;
    }

    #endregion

    /// <summary>
    /// Raised with a null sender and null arguments, only after a successful save.
    /// </summary>
    public event EventHandler<EventArgs> RequestClose;


    /// <summary>
    /// Each command is built on first access and then reused for later bindings.
    /// </summary>
    public RelayCommand<int> ChangePageCommand => _changePageCommand ??= new RelayCommand<int>(OnChangePageCommand);



    public RelayCommand PreviousPageCommand => _previousPageCommand ??= new RelayCommand(OnPreviousPageCommand);



    public RelayCommand NextPageCommand => _nextPageCommand ??= new RelayCommand(OnNextPageCommand);

    #region PublicProperty

    public List<string> Steps { get; set; }

    public int CurrentStep
    {
        get => _currentStep;
        set
        {
            // The value is not range-checked; ChangeContent creates models only for 0, 1 and 2,
            // and any other value only refreshes the button state.
            _currentStep = value;
            ChangeContent(value);
            RaisePropertyChanged();
        }
    }
    /// <summary>
    /// Resets the button flags, makes sure the model for the requested page exists, and then sets
    /// the Previous button and the next-button caption from the page index.
    /// </summary>
    private void ChangeContent(int changePage)
    {
        VisibilitySteps = true;
        VisibilityNextStep = true;

        if (changePage == 0)
        {
            if (InfoRequestWizardViewModel == null)
            {
                InfoRequestWizardViewModel = new InfoRequestWizardViewModel();
            }
        }
        else if (changePage == 1)
        {
            // Page index 1 is backed by KeyRequestWizardViewModel.
            if (KeyRequestWizardViewModel == null)
            {
                KeyRequestWizardViewModel = new KeyRequestWizardViewModel();
            }
        }
        else if (changePage == 2)
        {
            if (OrderRequestWizardViewModel == null)
            {
                OrderRequestWizardViewModel = new OrderRequestWizardViewModel();
            }

            // Copied every time page 2 is entered, so a change made on the info page is picked up
            // after navigating back and forth.
            OrderRequestWizardViewModel.ValidateByUser = InfoRequestWizardViewModel.ValidateByUser;
        }
        // Page 0 hides the Previous button; pages 1 and 2 show it.
        VisibilityPrevStep = changePage > 0;

        // TryFindResource returns null for a missing key instead of throwing, so a missing caption
        // gives a null label.
        var stringNextPage = Application.Current.TryFindResource(ResourceKeyName.Order) as string;

        var stringLastPage = Application.Current.TryFindResource(ResourceKeyName.PreviousPage) as string;

        // With three steps, only page 2 gets the second caption; pages 0 and 1 get the first.
        StringNextPage = changePage == Steps.Count - 1 ? stringLastPage : stringNextPage;
    }

    public string StringNextPage
    {
        get => _stringNextPage;
        set
        {
            _stringNextPage = value;
            RaisePropertyChanged();
        }
    }

    public InfoRequestWizardViewModel InfoRequestWizardViewModel
    {
        get => _infoRequestWizardViewModel;
        set
        {
            _infoRequestWizardViewModel = value;
            RaisePropertyChanged(() => InfoRequestWizardViewModel);
        }
    }

    public KeyRequestWizardViewModel KeyRequestWizardViewModel
    {
        get => _keyRequestWizardViewModel;
        set
        {
            _keyRequestWizardViewModel = value;
            RaisePropertyChanged(() => KeyRequestWizardViewModel);
        }
    }

    public OrderRequestWizardViewModel OrderRequestWizardViewModel
    {
        get => _orderRequestWizardViewModel;
        set
        {
            _orderRequestWizardViewModel = value;
            RaisePropertyChanged(() => OrderRequestWizardViewModel);
        }
    }

    public bool VisibilitySteps
    {
        get => _visibilitySteps;
        set
        {
            _visibilitySteps = value;
            RaisePropertyChanged(() => VisibilitySteps);
        }
    }

    public bool VisibilityNextStep
    {
        get => _visibilityNextStep;
        set
        {
            _visibilityNextStep = value;
            RaisePropertyChanged(() => VisibilityNextStep);
        }
    }

    public bool VisibilityPrevStep
    {
        get => _visibilityPrevStep;
        set
        {
            _visibilityPrevStep = value;
            RaisePropertyChanged(() => VisibilityPrevStep);
        }
    }

    private void OnChangePageCommand(int obj)
    {
        // The index from the view is assigned as given.
        CurrentStep = obj;
    }

    private void OnPreviousPageCommand()
    {
        // Keeps the step from going below 0.
        if (CurrentStep <= 0)
        {
            return;
        }

        // The decrement goes through the setter, so the content and buttons update.
        CurrentStep--;
    }

    private void OnNextPageCommand()
    {
        switch (CurrentStep)
        {
            case 0:
                {
                    // The check has to run before IsValidMatch is read, because the flag reflects
                    // the latest check.
                    InfoRequestWizardViewModel.CheckFieldCommand.Execute(1);

                    if (InfoRequestWizardViewModel.IsValidMatch)
                    {
                        // Advancing through the setter creates the next page's model before the
                        // user sees the page.
                        CurrentStep += 1;
                    }
                    else
                    {
                        _messageBoxService.Show((string)Application.Current.FindResource(ResourceKeyName.ThereIsAnError), (string)Application.Current.FindResource(ResourceKeyName.Error), GenericMessageBoxButton.Ok);
                    }

                    break;
                }
            case 1:
                KeyRequestWizardViewModel.CheckFieldCommand.Execute(1);
                if (KeyRequestWizardViewModel.IsValidMatch)
                {
                    CurrentStep += 1;
                }
                else
                {
                    _messageBoxService.Show((string)Application.Current.FindResource(ResourceKeyName.ThereIsAnError), (string)Application.Current.FindResource(ResourceKeyName.Error), GenericMessageBoxButton.Ok);
                }
                break;
            case 2:
                // Failed validation, a failed conversion and a failed save all end in the catch
                // below. The error is logged and shown, and the wizard stays open.
                try
                {
                    OrderRequestWizardViewModel.CheckFieldCommand.Execute(1);
                    if (!OrderRequestWizardViewModel.IsValidMatch)
                    {
                        // Thrown so that failed validation uses the same log-and-show path as
                        // other errors.
                        throw new Exception((string)Application.Current.FindResource(ResourceKeyName.ThereIsAnError));
                    }

                    Settings.Default.FormatOrderSms = OrderRequestWizardViewModel.Format;
                    // If this conversion throws, execution jumps to the catch, and
                    // DataAccess.SaveSmsSetting is not reached.
                    Settings.Default.DelimiterOrderSms = Convert.ToChar(OrderRequestWizardViewModel.Delimiter);

                    // Both flags set gives 2, mobile only gives 1, and user only gives 0. If
                    // neither flag is set, ValidationOrderSms keeps its earlier value.
                    if (InfoRequestWizardViewModel.ValidateByMobile && InfoRequestWizardViewModel.ValidateByUser)
                    {
                        Settings.Default.ValidationOrderSms = 2;
                    }
                    else if (InfoRequestWizardViewModel.ValidateByMobile)
                    {
                        Settings.Default.ValidationOrderSms = 1;
                    }
                    else if (InfoRequestWizardViewModel.ValidateByUser)
                    {
                        Settings.Default.ValidationOrderSms = 0;
                    }

                    // A null key is stored as an empty string, so the settings never hold null for
                    // these keys.
                    Settings.Default.OrderKey = KeyRequestWizardViewModel.OrderKey == null ? "" : KeyRequestWizardViewModel.OrderKey;
                    Settings.Default.RemainKey = KeyRequestWizardViewModel.RemainKey == null ? "" : KeyRequestWizardViewModel.RemainKey;
                    Settings.Default.PeriodKey = KeyRequestWizardViewModel.PeriodKey == null ? "" : KeyRequestWizardViewModel.PeriodKey;
                    Settings.Default.LastFactKey = KeyRequestWizardViewModel.LastFactKey == null ? "" : KeyRequestWizardViewModel.LastFactKey;
                    Settings.Default.PassKey = KeyRequestWizardViewModel.PassKey == null ? "" : KeyRequestWizardViewModel.PassKey;
                    Settings.Default.PriceKey = KeyRequestWizardViewModel.PriceKey == null ? "" : KeyRequestWizardViewModel.PriceKey;
                    Settings.Default.FactorPrint = InfoRequestWizardViewModel.AutoPrint;

                    // Called only after every setting above has been assigned.
                    DataAccess.SaveSmsSetting();

                    _messageBoxService.Show("Settings saved successfully.", (string)Application.Current.FindResource(ResourceKeyName.Error), GenericMessageBoxButton.Ok);

                    // Nothing is raised when no handler is attached.
                    if (RequestClose is not null)
                    {
                        RequestClose(null, null);
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged before the message box, so the log entry is written even
                    // while the dialog is still open.
                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                    _messageBoxService.Show(ex.Message, (string)Application.Current.FindResource(ResourceKeyName.Error),
                                            GenericMessageBoxButton.Ok);
                }
                break;
            // Other step values do nothing.
            default:
                break;
        }
    }
    #endregion
}
