/*
 * Shows a text notification at the bottom-right of the screen work area, holds it opaque for eight
 * seconds, and hides it by setting opacity to zero rather than closing the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Timers;
using System.Windows.Media.Animation;
namespace Sms.Tray
{
    /// <summary>
    /// Interaction logic for ProgressBarWin.xaml
    /// </summary>
    public partial class ProgressBarWin : Window
    {
        public ProgressBarWin()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs from 1 to 1, so it only holds full opacity for eight seconds.
        /// </summary>
        DoubleAnimation showAnimation = new DoubleAnimation() { From = 1, To = 1, Duration = new Duration(TimeSpan.FromSeconds(8)) };
        /// <summary>
        /// Zero duration drops opacity to 0 at once; the window stays open, just transparent.
        /// </summary>
        DoubleAnimation hideAnimation = new DoubleAnimation() { From = 1, To = 0, Duration = new Duration(TimeSpan.FromSeconds(0)) };

        void SetPosition()
        {
            // Leaves a 10-unit gap from the work area's right edge, with the bottom flush.
            Left = SystemParameters.WorkArea.Width - Width - 10;
            Top = SystemParameters.WorkArea.Height - Height;

        }

        public void Show(string BalloonTipText)
        {
            txt.Text = BalloonTipText;
            SetPosition();
            this.Show();
            this.BeginAnimation(Window.OpacityProperty, showAnimation);
        }
        public void Close()
        {
            this.BeginAnimation(Window.OpacityProperty, hideAnimation);
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.BeginAnimation(Window.OpacityProperty, hideAnimation);
        }


    }
}
