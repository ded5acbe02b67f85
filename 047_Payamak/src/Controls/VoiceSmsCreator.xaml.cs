/*
 * Code-behind for a user control that builds its XAML-defined content and attaches a handler to
 * its Loaded event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for VoiceSmsCreator.xaml
    /// </summary>
    public partial class VoiceSmsCreator : UserControl
    {
        public VoiceSmsCreator()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(OnLoadSmsDisplayInWindow);

        }

        /// <summary>
        /// Runs when WPF raises Loaded; the body is empty, so loading does nothing further.
        /// </summary>
        private void OnLoadSmsDisplayInWindow(object sender, RoutedEventArgs e)
        {
        }
    }
}
