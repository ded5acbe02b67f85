// Missing from the first commit: the interfaces of the wizard view models that ask their dialog to close (AutoAnswerWizard,
// MatchWizard); their views close the dialog on RequestClose.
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
