/*
 * Shows the application's own MessageBox window modally and turns its DialogResult into a
 * GenericMessageBoxResult. The full Show overload sets the message, caption, link and button
 * captions, then shows the window. The shorter overloads call it with an empty link and default
 * captions, so they all share one result mapping.
 */
using System.Windows;
using MessageBox = Sms.Design.Views.Dialogs.MessageBox;

namespace Sms.Design.DialogService
{
    public class MessageBoxService : IMessageBoxService
    {
        public GenericMessageBoxResult Show(string message, string caption, GenericMessageBoxButton buttons, string url, string okButtonCaption, string cancelButtonCaption = null, string yesButtonCaption = null, string noButtonCaption = null)
        {
            MessageBox msgBox = new MessageBox(buttons);
            msgBox.Message = message;
            msgBox.Caption = caption;
            msgBox.Url = url;
            // Each caption is set even for buttons the chosen set may not display. A null caption
            // is looked up by resource key in the application's resources.
            msgBox.CancelButtonCaption = cancelButtonCaption ?? Application.Current.TryFindResource("Cancel").ToString();
            msgBox.OkButtonCaption = okButtonCaption ?? Application.Current.TryFindResource("OK").ToString();
            msgBox.YesButtonCaption = yesButtonCaption ?? Application.Current.TryFindResource("Yes").ToString();
            msgBox.NoButtonCaption = noButtonCaption ?? Application.Current.TryFindResource("No").ToString();
            msgBox.ShowDialog();
            var result = msgBox.DialogResult;
            // No is the default, so a window closed without any DialogResult (null) reports No.
            GenericMessageBoxResult resultOut = GenericMessageBoxResult.No;
            if (result.HasValue && result.Value == true)
            {
                // A true result means Yes when the buttons are YesNoCancel, and Ok for any other
                // set. For example, confirming an OkCancel box returns Ok.
                resultOut = buttons == GenericMessageBoxButton.YesNoCancel ? GenericMessageBoxResult.Yes : GenericMessageBoxResult.Ok;
            }
            else if (result.HasValue && result.Value == false)
            {
                // A false result maps to Cancel whatever the button set, so YesNoCancel never
                // yields No here.
                resultOut = GenericMessageBoxResult.Cancel;
            }
            return resultOut;
        }
        public GenericMessageBoxResult Show(string message, string caption, GenericMessageBoxButton buttons)
        {
            return Show(message, caption, buttons, "", null, null);
        }
        public GenericMessageBoxResult Show(string message, string caption, GenericMessageBoxButton buttons , string url)
        {
            return Show(message, caption, buttons, url, null, null);
        }
        public void Show(string message, string caption)
        {
            Show(message, caption, GenericMessageBoxButton.Ok, "", null, null);
            
        }
        public void Show(string message)
        {
            Show(message,"", GenericMessageBoxButton.Ok, "", null, null);
        }
    }
}
