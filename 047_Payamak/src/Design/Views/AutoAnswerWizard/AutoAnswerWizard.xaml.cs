/*
 * A WPF user control that a dialog host shows as a guest. When the control loads, it focuses the
 * content control and subscribes to the view model's RequestClose event, so a close request from
 * the view model raises Accepted. Closing and Accepted keep their handlers in private delegate
 * fields that are updated without locks. Setting Title raises PropertyChanged so that bindings
 * refresh. DataContext must already be an AutoAnswerWizardViewModel when Loaded fires.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Sms.Design.DialogService;
using System.Windows.Media;

namespace Sms.Design.Views.AutoAnswerWizard
{
    /// <summary>
    /// Interaction logic for AutoAnswerWizard.xaml
    /// </summary>
    public partial class AutoAnswerWizard : UserControl, IDialogViewGuest, System.ComponentModel.INotifyPropertyChanged
    {
        public AutoAnswerWizard()
        {
            InitializeComponent();
            // The subscription waits for Loaded, when DataContext is expected to be set. A
            // RequestClose from the view model raises Accepted, not Closing.
            Loaded += (e, o) =>
            {
                contentControl1.Focus();
                (DataContext as ViewModels.AutoAnswerWizard.AutoAnswerWizardViewModel).RequestClose += (p, t) => OnAccepted();
            };
        }

        private string _title;

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                // The string must match the property name exactly, or bindings to Title will not
                // refresh.
                OnPropertyChanged("Title");
            }
        }

        public System.Windows.Media.ImageSource ImageHeader { get; set; }

        private EventHandler _closing;
        public event EventHandler Closing
        {
            add
            {
                EventHandler handler;
                EventHandler temp = _closing;
                // This compare-and-swap loop reads the current delegate and combines the new
                // handler into it. It stores the result only if _closing still holds the value
                // that was read; otherwise it retries with the newer value. This way, concurrent
                // subscriptions are not lost.
                do
                {
                    handler = temp;
                    EventHandler newHandler = (EventHandler)Delegate.Combine(handler, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref _closing, newHandler, handler);
                } while (temp != handler);
            }
            remove
            {
                EventHandler handler;
                EventHandler temp = _closing;
                // This uses the same retry pattern with Delegate.Remove. Removing a handler that
                // was never added leaves the list unchanged.
                do
                {
                    handler = temp;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(handler, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref _closing, newHandler, handler);
                } while (temp != handler);
            }
        }

        private EventHandler _accepted;
        public event EventHandler Accepted
        {
            add
            {
                EventHandler handler;
                EventHandler temp = _accepted;
                // This applies the same lock-free combine to the Accepted event.
                do
                {
                    handler = temp;
                    EventHandler newHandler = (EventHandler)Delegate.Combine(handler, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref _accepted, newHandler, handler);
                } while (temp != handler);
            }
            remove
            {
                EventHandler handler;
                EventHandler temp = _accepted;
                do
                {
                    handler = temp;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(handler, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref _accepted, newHandler, handler);
                } while (temp != handler);
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public bool DialogResult { get; set; }

        protected virtual void OnAccepted()
        {
            // Copying the field to a local before the null check ensures that an unsubscribe on
            // another thread cannot leave the call invoking null.
            var handler = _accepted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnClosing()
        {
            var handler = _closing;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        private void OnPropertyChanged(string key)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(key));
            }
        }

    }
}
