#region

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Sms.Controls.MyUserControl;

#endregion

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for Reminder.xaml
    /// </summary>
    public partial class Reminder : UserControl
    {
        public Reminder()
        {
            InitializeComponent();
            Loaded += (e, o) => {comType.Focus(); };
        }
    }
}
