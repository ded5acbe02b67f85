/*
 * Code-behind for a WPF view that hands each text edit and caret or selection change in the
 * message box to commands on an OperationMessageViewModel, and focuses comNewType once the view is
 * loaded.
 */
using System.Windows.Controls;
using Sms.DAL;
using Sms.Design.ViewModels;
using Sms.Common.Utilities;
using Calbevan.Loger;
using Sms.Controls;
using GalaSoft.MvvmLight.Command;
using Calbevan.UnhandledExceptionHandler;
using Calbevan.UnhandledExceptionHandler.Classes;
namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for OperationMessage.xaml
    /// </summary>
    public partial class OperationMessage 
    {
        public OperationMessage()
        {
            
            InitializeComponent();
            // Focus is set on Loaded rather than in the constructor, since a WPF element cannot
            // take keyboard focus before it is part of the shown window.
            Loaded += (obj, e) => { comNewType.Focus(); };
        }

        // The message's parts follow each change; a parameter is put where the caret was.
        private void txtText_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            (DataContext as ViewModels.OperationMessageViewModel)?.MessageChangeCommand.Execute(((System.Windows.Controls.TextBox)sender).Text);
        }

        /// <summary>
        /// The raw event arguments go to the command unchanged, and nothing runs when the
        /// DataContext is not an OperationMessageViewModel.
        /// </summary>
        private void txtText_SelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            (DataContext as ViewModels.OperationMessageViewModel)?.MsgSelectionChangedCommand.Execute(e);
        }
    }
}
