using System;
using Sms.Common.Utilities;

namespace Sms.Design.DialogService
{
    /// <summary>
    /// Represents a service in charge of showing modal dialogs.
    /// </summary>
    public class ModalDialogService : IModalDialogService
    {
        /// <summary>
        /// Shows a modal dialog.
        /// </summary>
        /// <typeparam name="TDialogViewModel">The type of the view model used.</typeparam>
        /// <param name="view">A reference to the window to show.</param>
        /// <param name="viewModel">A reference to the view model to use.</param>
        /// <param name="onDialogClose">An action to be invoked when the dialog closes.</param>
        /// <param name="openAsDialog">
        /// Whether to open the window as a dialog using 'ShowDialog' or as a regular window using 'Show'. 'True' by default.</param>
        public void ShowDialog<TDialogViewModel>(IModalWindow view, TDialogViewModel viewModel, Action<TDialogViewModel> onDialogClose, bool openAsDialog = true)
        {
            // The DataContext is assigned before the window is shown so bindings resolve on first
            // render.
            view.DataContext = viewModel;
            string viewName = "";
            // The view model's ToString() is the screen name sent to analytics, so overriding it
            // changes what gets reported.
            viewName = viewModel.ToString();
            GoogleAnalytics.gaCore.hitScreen(viewName);
            if (onDialogClose != null)
            {
                // Subscribe before showing: ShowDialog blocks until the window closes, so a
                // handler attached afterwards would miss Closed.
                view.Closed += (sender, e) => onDialogClose.Invoke(viewModel);
            }
            if (openAsDialog)
            {
                // IsDialog is set only on the modal path, before ShowDialog is called.
                view.IsDialog = true;
                view.ShowDialog();
            }
            else
            {
                view.Show();
            }
        }

        public void Show<TDialogViewModel>(IModalWindow view, TDialogViewModel viewModel, Action<TDialogViewModel> onDialogClose)
        {
            ShowDialog(view, viewModel, onDialogClose, false);
        }

        public void ShowDialog<TDialogViewModel>(IModalWindow view, TDialogViewModel viewModel)
        {
            ShowDialog(view, viewModel, null);
        }

        public void Show<TDialogViewModel>(IModalWindow view, TDialogViewModel viewModel)
        {
            ShowDialog(view, viewModel, null, false);
        }
    }
}
