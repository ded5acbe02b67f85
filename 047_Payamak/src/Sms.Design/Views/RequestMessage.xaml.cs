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
            Loaded += (e, o) => {comSearch.Focus(); };
        }
    }
}
