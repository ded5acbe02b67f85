/*
 * Shows queued text notifications one at a time in a small window placed at the bottom-right of
 * the screen's work area. AddMessage appends to Messages and, when nothing is showing,
 * OptimizeTimeBodies takes the first queued item and DisplayOldestMessageBody fills in the text,
 * icon and arrow button, shows the window and starts the opacity fade. When either fade animation
 * completes, fade_Completed clears CurrentMes and pulls the next item, so the queue drains in
 * arrival order. Mouse activity restarts the fade, the close button and a double-click end it at
 * once, and the arrow button toggles between truncated and full text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Sms.Tray
{
    public partial class Window1 : Window
    {
        public delegate void NotifyClickHandler();
        public event NotifyClickHandler NotifyClick;

        /// <summary>
        /// Non-null while a message is on screen; AddMessage checks for null here to decide whether
        /// to show a new item now or leave it queued.
        /// </summary>
        SmsPopupMessageItem CurrentMes;
        public List<SmsPopupMessageItem> Messages = new List<SmsPopupMessageItem>();
        ImageSource CurrentImg;
        int MaxMessage;
        int MinMessage;
        string CurrentMessage;
        ImageBrush ArrowImg;
        static double CurrentMessageShowTime = 8;
        DoubleAnimation fade;
        DoubleAnimation fadeOut;
        #region ctor
        public Window1()
        {
            // Collapsed window height in pixels; btnArrow_Click compares Height against it to tell
            // collapsed from expanded.
            MinMessage = 68;
            // Character limit for the collapsed text; longer messages are truncated and get the
            // arrow button.
            MaxMessage = 40;
            PrepareWindow(this);
            InitializeComponent();
            this.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(ff_MouseDoubleClick);
            CurrentMessage = "";
            this.fade = new DoubleAnimation()
            {
                From = 1,
                To = 0
            };
            this.fade.Duration = new Duration(TimeSpan.FromSeconds(CurrentMessageShowTime));
            this.fade.Completed += new EventHandler(fade_Completed);
            this.fadeOut = new DoubleAnimation()
            {
                From = 1,
                To = 0
            };
            // A zero duration makes the window vanish at once but still raises Completed, which
            // advances the queue through fade_Completed.
            this.fadeOut.Duration = new Duration(TimeSpan.FromSeconds(0));
            this.fadeOut.Completed += new EventHandler(fade_Completed);
            ArrowImg = new ImageBrush();

            this.Messages = new List<SmsPopupMessageItem>();
        }
        #endregion

        void ff_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The event is null when nothing has subscribed.
            if (NotifyClick != null)
                NotifyClick();
            this.BeginAnimation(Window.OpacityProperty, fadeOut);
        }
        void SetPosition()
        {
            // Right edge sits 10 pixels in from the work area's width and the bottom is flush with
            // its height; this is called again whenever Height changes so the bottom edge stays in
            // place.
            this.Left = SystemParameters.WorkArea.Width - this.Width - 10;
            this.Top = SystemParameters.WorkArea.Height - this.Height;
        }

        void ChangeTextBlock()
        {
            int subIndex = 0;
            if (CurrentMessage.Length > MaxMessage)
                subIndex = MaxMessage;
            else
                subIndex = CurrentMessage.Length;
            // For example, a 50-character message shows its first 40 characters with "..."
            // prepended, and a 30-character one is shown whole.
            txt.Text = CurrentMessage.Substring(0, subIndex);
            if (CurrentMessage.Length > MaxMessage)
            {
                txt.Text = "..." + txt.Text;
            }
        }

        public void AddMessage(String BalloonTipText, ImageSource Img = null, double pShowTime = 8)
        {
            Messages.Add(
              new SmsPopupMessageItem()
              {
                  Text = BalloonTipText,
                  Image = Img,
                  ShowTime = pShowTime
              }
            );
            // Otherwise the item waits until the current message's fade completes.
            if (CurrentMes == null)
                OptimizeTimeBodies();
        }

        private void OptimizeTimeBodies()
        {
            SmsPopupMessageItem oldestMessage = null;
            if (Messages.Count > 0)
            {
                // Takes the oldest entry; with an empty queue nothing happens and the window stays
                // at the opacity the last animation ended on.
                oldestMessage = Messages.First();
                Messages.Remove(oldestMessage);
                DisplayOldestMessageBody(oldestMessage);
            }
        }

        void DisplayOldestMessageBody(SmsPopupMessageItem tmpMessageToShow)
        {
            bool existCurrentMessage;
            CurrentMes = tmpMessageToShow;
            CurrentMessage = tmpMessageToShow.Text;
            this.Height = MinMessage;
            CurrentImg = tmpMessageToShow.Image;
            CurrentMessageShowTime = tmpMessageToShow.ShowTime;

            ChangeTextBlock();

            // The arrow is offered only when ChangeTextBlock had to truncate.
            existCurrentMessage = CurrentMessage.Length > MaxMessage;
            if (!existCurrentMessage)
            {
                btnArrow.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                btnArrow.Visibility = System.Windows.Visibility.Visible;
            }
            if (CurrentImg == null)
            {
                imgIcon.Source = (ImageSource)System.Windows.Application.Current.FindResource("Info");
            }
            else
            {
                imgIcon.Source = CurrentImg;
            }

            SetPosition();
            this.Show();
            // Restarts the fade from opacity 1, even if the window was already visible.
            this.BeginAnimation(Window.OpacityProperty, fade);
        }

        void fade_Completed(object sender, EventArgs e)
        {
            CurrentMes = null;
            OptimizeTimeBodies();
        }

        #region Event

        void GridTitle_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Replacing the running fade with a fresh one from full opacity delays the hand-off to
            // the next message while the pointer is over the title.
            this.BeginAnimation(Window.OpacityProperty, fade);
        }

        void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.BeginAnimation(Window.OpacityProperty, fade);
        }
        #endregion

        private void btnArrow_Click(object sender, RoutedEventArgs e)
        {
            // Equality with MinMessage means collapsed; the expanded height is at least 88 because
            // the button is only visible for texts over 40 characters.
            if (this.Height == MinMessage)
            {
                txt.Text = CurrentMessage;
                // One 20-pixel line for each started block of 40 characters, plus 48; a
                // 95-character text gives (2 + 1) * 20 + 48 = 108.
                this.Height = (CurrentMessage.Length / MaxMessage + 1) * 20 + 48;
                ArrowImg.ImageSource = (ImageSource)System.Windows.Application.Current.FindResource("ExpanderDown");
                btnArrow.Background = ArrowImg;
                if (CurrentImg == null)
                    imgIcon.Source = (ImageSource)System.Windows.Application.Current.FindResource("Exploring");
            }
            else
            {
                this.Height = MinMessage;
                ArrowImg.ImageSource = (ImageSource)System.Windows.Application.Current.FindResource("ExpanderDownHighlighted");
                btnArrow.Background = ArrowImg;
                ChangeTextBlock();
                if (CurrentImg == null)
                    imgIcon.Source = (ImageSource)System.Windows.Application.Current.FindResource("Info");
            }
            SetPosition();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Ends the current message at once; its Completed handler then shows the next queued
            // one, if any.
            this.BeginAnimation(Window.OpacityProperty, fadeOut);
        }
    }
}
