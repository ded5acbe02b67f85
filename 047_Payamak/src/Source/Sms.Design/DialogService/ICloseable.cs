// Missing from the first commit: the interfaces of the wizard view models that ask their dialog to close (AutoAnswerWizard,
// MatchWizard; their views close the dialog on RequestClose), and the message box extension of the settings screen.
using System;

namespace Sms.Design.DialogService
{
    public interface ICloseable
    {
        event EventHandler<EventArgs> RequestClose;
    }

    public interface IDialogResultVMService : ICloseable
    {
    }
}

namespace Sms.Design.DialogService
{
    /// <summary>The settings screen shows its messages through this (as a static call and as an extension).</summary>
    public static class IMessageBoxServiceExtension
    {
        public static GenericMessageBoxResult ShowMessage(this IMessageBoxService messageBoxService, string message, string caption, GenericMessageBoxButton buttons)
        {
            return messageBoxService.Show(message, caption, buttons);
        }
    }
}
