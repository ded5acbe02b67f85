/*
 * Declares the button sets and results for a generic message box, the contract for content hosted
 * in a dialog (title, header image, Closing and Accepted events), and a message box service whose
 * overloads run from a bare message to a caption, button set and url, returning the chosen result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using CommonServiceLocator;
using Calbevan.UnhandledExceptionHandler;


namespace Sms.Design.DialogService
{
    public enum GenericMessageBoxButton
    {
        Ok,
        OkCancel,
        YesNoCancel
    }


    public enum GenericMessageBoxResult
    {
        Ok,
        Cancel,
        Yes,
        No
    }


    public interface IDialogViewGuest
    {
        event System.EventHandler Closing;
        string Title { get; set; }
        System.Windows.Media.ImageSource ImageHeader { get; set; }
        event System.EventHandler Accepted;
    }

    public interface IMessageBoxService
    {
        GenericMessageBoxResult Show(string message, string caption, GenericMessageBoxButton buttons);
        GenericMessageBoxResult Show(string message, string caption, GenericMessageBoxButton buttons,string url);
        void Show(string message, string caption);
        void Show(string p);
    }
}
