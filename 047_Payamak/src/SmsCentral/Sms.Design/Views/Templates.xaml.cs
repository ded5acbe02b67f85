// Missing from the first commit: the code-behind of the template list, as its callers use it (HeaderBar1,
// grdTemplateList, a dialog guest whose Accepted closes the dialog), on the pattern of TemplateGroup.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Sms.Design.DialogService;
using Sms.Design.ViewModels;
using Sms.Design.Views.Dialogs;

namespace Sms.Design.Views
{
    public partial class Templates : UserControl, IDialogViewGuest
    {
        public Templates()
        {
            InitializeComponent();
            // a dialog hands its view model to its window; the page takes the locator's
            Loaded += (sender, e) =>
            {
                if (!(Window.GetWindow(this) is DialogViewBase))
                    DataContext = ((ViewModelLocator)FindResource("Locator")).Template;
            };
        }

        public string Title { get; set; }

        public ImageSource ImageHeader { get; set; }

        public event EventHandler Closing;

        public event EventHandler Accepted;

        private void DataGridCell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Accepted?.Invoke(this, EventArgs.Empty);
        }

        // The parts of the message follow each change; a parameter is put where the caret was.
        private void txtMessage_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtMessage.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            (DataContext as TemplateViewModel)?.MessageChangeCommand.Execute(txtMessage.Text);
        }

        private void txtMessage_SelectionChanged(object sender, RoutedEventArgs e)
        {
            (DataContext as TemplateViewModel)?.MsgSelectionChangedCommand.Execute(e);
        }
    }
}
