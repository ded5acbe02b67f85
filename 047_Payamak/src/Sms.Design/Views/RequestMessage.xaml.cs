#region

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Sms.Controls.MyUserControl;

#endregion

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for RequestMessage.xaml
    /// </summary>
    public partial class RequestMessage : UserControl
    {
        public RequestMessage()
        {
            InitializeComponent();
            // Focus is given only once loaded; before then the search box is not shown and cannot
            // take it.
            Loaded += (e, o) => {comSearch.Focus(); };
        }

        // The texts received and sent of the request picked are shown.
        private void grdRequestList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as ViewModels.RequestMessageViewModel)?.SetTextMessageBoxCommand.Execute(grdRequestList.SelectedItem);
        }
    }
}
