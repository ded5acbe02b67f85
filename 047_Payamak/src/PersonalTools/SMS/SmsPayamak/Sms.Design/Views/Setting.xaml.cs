/*
 * Backs a tabbed settings view: whenever a tab becomes selected, it moves keyboard focus to that
 * tab's first combo box. Ctrl plus a digit from 1 to 4 switches tabs, hyperlinks open in an
 * external process, and Enter in the Telegram fields moves focus to their buttons. Tab shortcuts
 * only change tabc.SelectedIndex, so the selection handler still decides where focus lands.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Sms.Common;
using Sms.Controls.MyUserControl;
using Sms.DAL;
using System.Diagnostics;
using Calbevan.Loger;
using Calbevan.Telegram.Core;

namespace Sms.Design.Views
{
	/// <summary>
	/// Interaction logic for Setting.xaml
	/// </summary>
	public partial class Setting : UserControl
	{
		#region Ctor

		public Setting()
		{
            
            // InitializeComponent must run before the subscriptions below, because tabc and the
            // combo boxes only exist once it has built the markup.
            InitializeComponent();

			this.Loaded += Setting_Loaded;
            tabc.SelectionChanged += new SelectionChangedEventHandler(tabc_SelectionChanged);
		}


        #endregion

        #region Events

        /// <summary>
        /// Maps the tab index to the control to focus: 0 service provider, 1 voice provider, 2
        /// port, 3 email server; any other index does nothing. Focus is queued at ApplicationIdle
        /// so it runs after the newly shown tab content is laid out. SelectionChanged is routed, so
        /// a selection change inside a combo box also reaches here and re-queues focus for the
        /// current tab.
        /// </summary>
        void tabc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabc.SelectedIndex == 0)
                this.Dispatcher.BeginInvoke(
                    ((Action<UIElement>)delegate(UIElement x) { x.Focus(); }),
                                System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                                new Object[] { cmbServieceProvider });

            if (tabc.SelectedIndex == 2)
                this.Dispatcher.BeginInvoke(
                                ((Action<UIElement>)delegate(UIElement x) { x.Focus(); }),
                                System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                                new Object[] { cmbPort});

            if (tabc.SelectedIndex == 3)
                this.Dispatcher.BeginInvoke(
                                ((Action<UIElement>)delegate(UIElement x) { x.Focus(); }),
                                System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                                new Object[] { cmbEmailServer });

            if (tabc.SelectedIndex == 1)
                this.Dispatcher.BeginInvoke(
                                ((Action<UIElement>)delegate(UIElement x) { x.Focus(); }),
                                System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                                new Object[] { cmbVoiceServieceProvider });
        }

		#endregion

        private void Setting_Loaded(object sender, RoutedEventArgs e)
        {
            // Gives first focus to the same control that index 0 targets in the selection handler.
            cmbServieceProvider.Focus();
        }

        private void tabc_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        private void tabc_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

        }

        private void txtPhoneNumber_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        private void txtPhoneNumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

        }

        private void Setting_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
            // Either Ctrl key counts, and both the top-row digit and the numpad digit work; for
            // example, Ctrl+3 sets index 2, which focuses cmbPort.
            bool isCtrl = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
            if (isCtrl && (e.Key == Key.NumPad1 || e.Key == Key.D1))
                this.tabc.SelectedIndex = 0;
            else if (isCtrl && (e.Key == Key.NumPad2 || e.Key == Key.D2))
                this.tabc.SelectedIndex = 1;
            else if (isCtrl && (e.Key == Key.NumPad3 || e.Key == Key.D3))
                this.tabc.SelectedIndex = 2;
            else if (isCtrl && (e.Key == Key.NumPad4 || e.Key == Key.D4))
                this.tabc.SelectedIndex = 3;
        }

        private void requestNaviget(object sender, RequestNavigateEventArgs e)
        {
            // The absolute URI is started as a new process, and marking the event handled keeps
            // the hyperlink from navigating inside the application.
            System.Diagnostics.Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void BtnTelegramSignIn_Click(object sender, RoutedEventArgs e)
        {
            
        }

        #region TelegramNumberTextbox
        private void TelegramOnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The flag is true only for Return, which moves focus to the sign-in button without
            // clicking it.
            bool isShift = e.Key == System.Windows.Input.Key.Return;
            if (isShift)
            {
                BtnTelegramSignIn.Focus();
            }
        }

        private void TelegramCodeOnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            bool isShift = e.Key == System.Windows.Input.Key.Return;
            // Any key other than Return leaves focus where it is.
            if (!isShift)
            {
                return;
            }
            BtnTelegramCode.Focus();
        }
        #endregion
    }
}
