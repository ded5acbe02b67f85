// Missing from the first commit: the code-behind of the template list, as its callers use it (HeaderBar1,
// grdTemplateList, a dialog guest whose Accepted closes the dialog), on the pattern of TemplateGroup.
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Sms.Design.DialogService;

namespace Sms.Design.Views
{
    public partial class Templates : UserControl, IDialogViewGuest
    {
        public Templates()
        {
            InitializeComponent();
        }

        public string Title { get; set; }

        public ImageSource ImageHeader { get; set; }

        public event EventHandler Closing;

        public event EventHandler Accepted;

        private void DataGridCell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Accepted?.Invoke(this, EventArgs.Empty);
        }
    }
}
