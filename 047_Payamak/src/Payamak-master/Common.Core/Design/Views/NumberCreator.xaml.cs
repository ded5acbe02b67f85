/*
 * A WPF user control that a dialog hosts: it focuses the first number box once loaded and raises
 * Accepted when OK is clicked. It also moves keyboard focus forward as soon as a text box is
 * filled to its maximum length. Title changes raise PropertyChanged so a host can bind to the
 * title.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Sms.Design.DialogService;

namespace Sms.Design.Views
{
    public partial class NumberCreator : UserControl, IDialogViewGuest, INotifyPropertyChanged
    {
        private string _title;

        public NumberCreator()
        {
            InitializeComponent();
            // Focusing waits for Loaded, since the control is not yet shown while the constructor
            // runs.
            Loaded += NumberCreator_Loaded;
        }

        private void NumberCreator_Loaded(object sender, RoutedEventArgs e)
        {
            txtFromNum.Focus();
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public ImageSource ImageHeader { get; set; }

        public event EventHandler Closing;

        public event EventHandler Accepted;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool DialogResult { get; set; }

        protected virtual void OnAccepted()
        {
            // Copying the delegate to a local keeps an unsubscribe between the null check and the
            // call from causing a null call.
            EventHandler handler = Accepted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnClosing()
        {
            EventHandler handler = Closing;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// OK only raises Accepted; it does not set DialogResult or raise Closing.
        /// </summary>
        private void btnOk_OnClick(object sender, RoutedEventArgs e)
        {
            OnAccepted();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void txtNumber_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Complete only when MaxLength is set (0 means no limit), the text lacks the marker
            // string, and its length equals MaxLength; with MaxLength 4, "0912" moves on but "091"
            // does not.
            bool isComplete = (sender as TextBox).MaxLength > 0
                              && !(sender as TextBox).Text.Contains("PROMPT_PLACEHOLDER")
                              && (sender as TextBox).MaxLength == (sender as TextBox).Text.Length;
            if (!isComplete)
            {
                return;
            }

            FrameworkElement source = e.OriginalSource as FrameworkElement;
            // The event is marked handled, then focus goes to the next element in tab order.
            e.Handled = true;
            source.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
    }
}
