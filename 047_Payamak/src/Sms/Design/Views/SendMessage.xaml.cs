/*
 * Sets up a WPF control for composing and sending a message. On load, it hides each send-channel
 * border whose feature fails the access check, then focuses the message box. A dimming overlay is
 * shown while the popup is open and collapsed when it closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Sms.Common.Lock;

namespace Sms.Design.Views;

public partial class SendMessage : UserControl
{
	public SendMessage()
	{
		InitializeComponent();
		// The feature checks run on Loaded rather than in the constructor.
		Loaded += Window_OnLoaded;
	}

	/// <summary>
	/// Checks are independent, so any combination of channels may stay visible.
	/// </summary>
	private void Window_OnLoaded(object sender, RoutedEventArgs e)
	{
		if (!Features.CheckAccess(enumFeatures.SendByWeb))
		{
			brdSendWeb.Visibility = Visibility.Collapsed;
		}
		if (!Features.CheckAccess(enumFeatures.SendByModem))
		{
			brdSendModem.Visibility = Visibility.Collapsed;
		}
		if (!Features.CheckAccess(enumFeatures.SendByTelegram))
		{
			brdSendTelegram.Visibility = Visibility.Collapsed;
		}
		SmsCreator1.txtMessage.Focus();
	}

	private void ClosePopup_Click(object sender, RoutedEventArgs e)
	{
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
