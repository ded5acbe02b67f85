/*
 * Internal contract for view models that raise a RequestClose event.
 */
using System;

namespace Sms.Design.ViewModels.Base
{
    interface IRequestCloseViewModel
    {
        event EventHandler<EventArgs> RequestClose;
    }
}
