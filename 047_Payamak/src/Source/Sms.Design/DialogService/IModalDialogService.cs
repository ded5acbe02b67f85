/*
 * Contract for showing an IModalWindow bound to a view model, modally or modelessly, with an
 * optional callback that receives the view model on close; showAsDialog defaults to true.
 */
using System;

namespace Sms.Design.DialogService
{
    public interface IModalDialogService
    {
        void ShowDialog<TViewModel>(IModalWindow view, TViewModel viewModel, Action<TViewModel> onDialogClose, bool showAsDialog = true);
        void ShowDialog<TDialogViewModel>(IModalWindow view, TDialogViewModel viewModel);

        void Show<TDialogViewModel>(IModalWindow view, TDialogViewModel viewModel, Action<TDialogViewModel> onDialogClose);
        void Show<TDialogViewModel>(IModalWindow view, TDialogViewModel viewModel);

    }
}
