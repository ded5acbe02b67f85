/*
 * Turns a header-bar command whose parameter names a Views value into a page change through the
 * injected frame navigation service.
 */
using System;
using GalaSoft.MvvmLight;
using System.Runtime.CompilerServices;

namespace Sms.Design.ViewModels
{
    public class HeaderBarViewModel : ViewModelBase
    {
        #region Fields

        private readonly Sms.Design.DialogService.IMessageBoxService dialogService;

        private readonly Sms.Design.NavigationService.FrameNavigationService navigationService;

        private GalaSoft.MvvmLight.Command.RelayCommand<Sms.Design.NavigationService.Views> _navigateToCommand;

        #endregion


        #region ctor
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HeaderBarViewModel(Sms.Design.DialogService.IMessageBoxService messageBoxService, Sms.Design.NavigationService.FrameNavigationService navigationService)
        {
            this.dialogService = messageBoxService;
            this.navigationService = navigationService;
        }
        #endregion
        /// <summary>
        /// Built on first read and cached in _navigateToCommand, so every binding shares one
        /// instance; its predicate accepts every Views value.
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<Sms.Design.NavigationService.Views> NavigateToCommand => this._navigateToCommand ?? (this._navigateToCommand = new GalaSoft.MvvmLight.Command.RelayCommand<Sms.Design.NavigationService.Views>(new global::System.Action<Sms.Design.NavigationService.Views>(this.OnNavigateToCommand), (Sms.Design.NavigationService.Views page) => true));

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void OnNavigateToCommand(Sms.Design.NavigationService.Views e)
		{
			// Re-asks the command's predicate before navigating; because that predicate always
			// returns true, any Views value passed in reaches NavigateTo.
			if (this.NavigateToCommand.CanExecute(e))
			{
				this.navigationService.NavigateTo(e);
			}
		}
	}
}
