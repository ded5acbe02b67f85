/*
 * Code-behind for a user control that builds its XAML content and, once loaded, puts keyboard
 * focus on chkDivToEmail.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using Sms.Controls.MyUserControl;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for MoveMessage.xaml
    /// </summary>
    public partial class MoveMessage : UserControl
    {
        public MoveMessage()
        {
            InitializeComponent();
            // Focus is deferred to Loaded because the element cannot take focus before it is in a
            // visible tree.
            Loaded += (e, o) => chkDivToEmail.Focus();

        }

    }
}
