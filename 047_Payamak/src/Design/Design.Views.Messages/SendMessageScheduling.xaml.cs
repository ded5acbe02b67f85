/*
 * Code-behind for a scheduling send view. On load it hides each send option the current user's
 * feature access does not allow and puts focus on the message type box. The overlay grid is shown
 * while the popup is open and hidden when it closes or the toggle is clicked.
 */
using Sms.Common.Lock;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for SendMessageScheduling.xaml
    /// </summary>
    public partial class SendMessageScheduling
    {
        public SendMessageScheduling()
        {
            // Loaded fires only after the view enters the visual tree, so subscribing before
            // InitializeComponent still runs the handler once the named controls exist.
            Loaded += Localhost_Loaded;
            InitializeComponent();
        }

        private void Localhost_Loaded(object sender, RoutedEventArgs e)
        {
           
            // Each border has its own feature check, so both can be collapsed and leave no send
            // option visible.
            if (!Features.CheckAccess(enumFeatures.Voice_Queue_Menu_Can_Send_All))
            { 
                brdSendWeb.Visibility=Visibility.Collapsed;
            }
            if (!Features.CheckAccess(enumFeatures.Scheduled_Menu_Can_Send_All))
            { 
                brdSendModem.Visibility = Visibility.Collapsed;
            }

            comMessageType.Focus();
        }

        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes the popup and hides the overlay together so the two stay in step.
            popup.IsOpen = false;
            OverlayGrid.Visibility = Visibility.Collapsed;
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            OverlayGrid.Visibility = Visibility.Visible;
   
        }
        private void Popup_Closed(object sender, EventArgs e)
        {
            OverlayGrid.Visibility = Visibility.Collapsed;
        }
    }
}
