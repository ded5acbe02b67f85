/*
 * A WPF message box window that shows one of two button rows depending on the requested button set
 * and exposes its title, message, link and button texts as properties over named controls. Button
 * clicks store a three-way nullable result and then close the window. The dialog-service modal
 * window interface is implemented by forwarding each member to the window's own Show, ShowDialog,
 * Close, Closed and DataContext.
 */
namespace Sms.Design.Views.Dialogs
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using Sms.Common.Utilities;
    using Sms.Design.DialogService;

    /// <summary>
    /// Interaction logic for MessageBox.xaml
    /// </summary>
    public partial class MessageBox : IModalWindow
    {
        public MessageBox(GenericMessageBoxButton buttons)
        {
            InitializeComponent();
            // YesNoCancel gets its own grid, and every other button set shares Grid1.
            var isYesNoCancel = (buttons == GenericMessageBoxButton.YesNoCancel);

            if (isYesNoCancel)
            {
                Grid1.Visibility = Visibility.Collapsed;
                GridYesNoCancel.Visibility = Visibility.Visible;
            }
            else
            {
                GridYesNoCancel.Visibility = Visibility.Collapsed;
                Grid1.Visibility = Visibility.Visible;
            }

            var isOk = (buttons == GenericMessageBoxButton.Ok);

            // For Ok alone, Cancel is hidden, the first column shrinks to zero width and Ok spans
            // both columns so it fills the row.
            if (isOk)
            {
                btnCancel.Visibility = Visibility.Collapsed;
                Grid1.ColumnDefinitions[0].Width = new GridLength(0);
                Grid.SetColumnSpan(btnOk, 2);
            }

            // Runs last, after the button layout is settled, passing the application's main window
            // and this dialog to the overlay helper.
            WpfHelpers.ShowOrHideOverlay(Application.Current.MainWindow, this);
        }

        #region IModalWindow Members

        event EventHandler IModalWindow.Closed
        {
            add { this.Closed += value; }
            remove { this.Closed -= value; }
        }

        void IModalWindow.Show()
        {
            this.Show();
        }

        System.Nullable<bool> IModalWindow.ShowDialog()
        {
            return this.ShowDialog();
        }

        object IModalWindow.DataContext
        {
            get { return this.DataContext; }
            set { this.DataContext = value; }
        }

        void IModalWindow.Close()
        {
            this.Close();
        }

        #endregion

        /// <summary>
        /// This property has its own storage separate from the window's built-in result, so the
        /// click handlers call Close themselves after setting it.
        /// </summary>
        public System.Nullable<bool> DialogResult { get; set; }

        public bool IsDialog { get; set; }

        public string Caption
        {
            // Reading pads the text with one space on each side, so "Hi" reads back as " Hi ", and
            // a read-then-write round trip adds two spaces.
            get { return string.Format("{0}{1}{2}", " ", lblTitle.Content, " "); }
            set { lblTitle.Content = value; }
        }

        public string Message
        {
            get { return string.Format("{0}{1}{2}", " ", lblMessage.Text, " "); }
            set { lblMessage.Text = value; }
        }

        public string Url
        {
            get { return hlUrl.NavigateUri.ToString(); }
            set
            {
                // Only an exactly empty string hides the link; a null or relative string reaches
                // the Uri constructor, which throws.
                if (value != "")
                {
                    hlUrl.NavigateUri  = new Uri(value);
                    rHyperlink.Text = value;
                    lblUrl.Visibility = Visibility.Visible;
                }
                else
                {
                    lblUrl.Visibility = Visibility.Collapsed;
                }
            }
        }

        public string OkButtonCaption
        {
            get { return string.Format("{0}{1}{2}", " ", btnOk.Content, " "); }
            set { btnOk.Content = value; }
        }

        public string NoButtonCaption
        {
            get { return string.Format("{0}{1}{2}", " ", btnNo.Content, " "); }
            set { btnNo.Content = value; }
        }

        public string YesButtonCaption
        {
            get { return string.Format("{0}{1}{2}", " ", btnYes.Content, " "); }
            set { btnYes.Content = value; }
        }

        public string CancelButtonCaption
        {
            get { return string.Format("{0}{1}{2}", " ", btnCancel.Content, " "); }
            set { btnCancel.Content = value; }
        }

        /// <summary>
        /// Sets false, while Yes maps to true and No to null, so callers tell three outcomes apart
        /// by this property.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = null;
            Close();
        }

        private void OnRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Opens the absolute URI in an external process, and marking the event handled stops
            // the hyperlink from navigating on its own.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
