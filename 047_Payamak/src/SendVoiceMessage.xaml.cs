/*
 * Code-behind for a voice message view. On load it focuses the title box inside the embedded
 * creator control. The overlay grid is visible only while the popup is open.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for SendVoiceMessage.xaml
    /// </summary>
    public partial class SendVoiceMessage
    {
        public SendVoiceMessage()
        {
            Loaded += Localhost_Loaded;
            InitializeComponent();
        }

        private void Localhost_Loaded(object sender, RoutedEventArgs e)
        {
            // Reaches into the child control's named text box, so renaming that box in the child's
            // XAML breaks this line.
            VoiceSmsCreator1.txtMessageTitle.Focus();
        }

        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // Hides the overlay along with the popup so they never disagree.
            popup.IsOpen = false;
            OverlayGrid.Visibility = Visibility.Collapsed;
        }
        private void Popup_Opened(object sender, System.EventArgs e)
        {
            OverlayGrid.Visibility = Visibility.Visible;
        }
        private void Popup_Closed(object sender, System.EventArgs e)
        {
            OverlayGrid.Visibility = Visibility.Collapsed;
        }
    }
}
