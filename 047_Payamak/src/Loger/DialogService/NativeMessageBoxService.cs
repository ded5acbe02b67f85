/*
 * Implements the message box contract with the WPF system MessageBox. It maps the generic button
 * set to OK or OK/Cancel and maps the answer back.
 */
using System.Windows;

namespace Sms.Design.DialogService
{
    public class NativeMessageBoxService : IMessageBoxService
    {
        public GenericMessageBoxResult Show(string message, string caption, GenericMessageBoxButton buttons)
        {
            // Any button set other than Ok, including YesNoCancel, is shown as OK/Cancel.
            MessageBoxResult result = MessageBox.Show(message, caption, buttons == GenericMessageBoxButton.Ok ? MessageBoxButton.OK : MessageBoxButton.OKCancel);

            // Every answer other than OK, such as closing the box, maps to Cancel.
            return (result == MessageBoxResult.OK ? GenericMessageBoxResult.Ok : GenericMessageBoxResult.Cancel);
        }

        public void Show(string message, string caption)
        {
        }

        public void Show(string message)
        {
        }

        public GenericMessageBoxResult Show(string message, string caption, GenericMessageBoxButton buttons, string url)
        {
            // The url is not passed on, so the box shows only the message and caption.
            MessageBoxResult result = MessageBox.Show(message, caption, buttons == GenericMessageBoxButton.Ok ? MessageBoxButton.OK : MessageBoxButton.OKCancel);

            return (result == MessageBoxResult.OK ? GenericMessageBoxResult.Ok : GenericMessageBoxResult.Cancel);
        }
    }
}
