/*
 * Answers every message box call without showing anything. The result-returning overloads give Ok,
 * so callers always proceed as if confirmed, and the url overload forwards to the three-argument
 * one.
 */
using Sms.Design.DialogService;

namespace Sms.Design.DialogService
{
    public class DesignMessageBoxService : IMessageBoxService
    {
        public GenericMessageBoxResult Show(string message, string caption, GenericMessageBoxButton buttons)
        {
            return GenericMessageBoxResult.Ok;
        }

        public void Show(string message, string caption)
        {
        }

        public void Show(string p)
        {
        }

        public GenericMessageBoxResult Show(string message, string caption, GenericMessageBoxButton buttons, string url)
        {
            return Show(message, caption, buttons);
        }
    }
}
