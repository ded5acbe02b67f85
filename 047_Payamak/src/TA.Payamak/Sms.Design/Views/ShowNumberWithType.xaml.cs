/*
 * Code-behind for the ShowNumberWithType control, which builds its interface from XAML and then
 * gives txtAddNum keyboard focus.
 */
using System.Windows;
using System.Windows.Controls;
using Sms.Design.ViewModels;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for ShowNumberWithType.xaml
    /// </summary>
    public partial class ShowNumberWithType : UserControl
    {
        public ShowNumberWithType()
        {
            InitializeComponent();
            // Focus waits for Loaded because a WPF element cannot take focus before it is in the
            // visual tree.
            Loaded += (e, o) => { txtAddNum.Focus(); };
        }
    }
}
