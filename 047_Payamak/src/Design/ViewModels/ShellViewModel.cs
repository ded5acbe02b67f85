/*
 * Checks a lock when the shell is built. If the check returns a non-empty message, it shows that
 * message, kills the SMS tray and shuts the application down. Otherwise it loads lock features and
 * calls DataAccess.InsertSmsService. It also exposes a shutdown command that asks for confirmation
 * before exiting, and a command that navigates the frame to the main view.
 */
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using CommonServiceLocator;
using Sms.Common;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using Sms.Design.Resources;
using Sms.DAL;

namespace Sms.Design.ViewModels
{
    public class ShellViewModel : ViewModelBase
    {
        private readonly IMessageBoxService messageBoxService;
        public bool Closing;
        private RelayCommand shutDownCommand;
        private readonly INavigationService navigationService;
        private RelayCommand navigateToMainCommand;

        public ShellViewModel(IMessageBoxService messageBoxService)
        {
            this.Closing = false;
            this.messageBoxService = messageBoxService;
            // Resolved through the service locator, so FrameNavigationService must be registered
            // before this view model is created.
            navigationService = ServiceLocator.Current.GetInstance<FrameNavigationService>() as INavigationService;

            string neval;
            bool result;
            neval = LockOperation.ReadAndCheckLock(false);
            // Any non-empty string from the lock check counts as failure, and that same text
            // becomes the error message shown.
            result = neval != "";
            if (result)
            {
                GenericMessageBoxResult shellWindowResult;
                shellWindowResult =
                 messageBoxService.Show(neval, Language.Error, GenericMessageBoxButton.Ok);
                CommonFunc.KillSmsTray();
                Application.Current.Shutdown(0);
            }
            LockOperation.GetFeaturesFromLock();
            var r1 = DataAccess.InsertSmsService();
        }

        public RelayCommand ShutDownCommand
        {
            get
            {
                // Built on first access and cached, so bindings share one command instance.
                return shutDownCommand
                       ?? (shutDownCommand = new RelayCommand(
                           () =>
                           {
                               GenericMessageBoxResult shutDownAppResult;
                               shutDownAppResult =
                                   messageBoxService.Show(Language.AreYouWantToExit, Language.Exit,
                                       GenericMessageBoxButton.OkCancel);


                               // Only an explicit Ok continues, and any other dialog result leaves
                               // the application running.
                               if (shutDownAppResult != GenericMessageBoxResult.Ok)
                                   return;

                               // Runs before Shutdown, so the service update happens while the
                               // application is still running.
                               DataAccess.UpdateSmsService();

                               Application.Current.Shutdown(0);
                           }));
            }
        }

        public RelayCommand NavigateToMainCommand
        {
            get
            {
                return navigateToMainCommand
                       ?? (navigateToMainCommand = new RelayCommand(
                           () => OnNavigateToMain(),
                           () => true));
            }
        }

        private void OnNavigateToMain()
        {
            navigationService.NavigateTo(NavigationService.Views.Main);
        }
    }
}
