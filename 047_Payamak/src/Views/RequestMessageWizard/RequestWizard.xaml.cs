/*
 * A user-control wizard view that a dialog service hosts. Once loaded, it focuses its content and
 * listens for its view model's RequestClose event, which it turns into its own Accepted event for
 * the host. Title changes are announced through PropertyChanged. ImageHeader and DialogResult are
 * plain stored values.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Sms.Design.DialogService;
using Sms.Design.ViewModels;
using Sms.Design.ViewModels.RequestMessageWizard;
using Media = System.Windows.Media;

namespace Sms.Design.Views.RequestMessageWizard
{
    public partial class RequestWizard : UserControl, IDialogViewGuest, INotifyPropertyChanged
    {
    #region Constructor
        public RequestWizard()
        {
            this.InitializeComponent();
            // Waits for Loaded to subscribe because the DataContext is expected to be a
            // RequestWizardViewModel by then, not during construction.
            Loaded += delegate(object e, RoutedEventArgs o)
            {
                this.contentControl1.Focus();
                (this.DataContext as RequestWizardViewModel).RequestClose += new EventHandler<EventArgs>(this.ViewModel_RequestClose);
            };
        }

        /// <summary>
        /// Any close request from the view model is reported as acceptance; DialogResult is left
        /// untouched here.
        /// </summary>
        private void ViewModel_RequestClose(object sender, EventArgs e)
        {
            this.OnAccepted();
        }
        #endregion

        #region IDialogViewGuest
        #region Title
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
                // Notification comes after the field is stored, so listeners reading Title see the
                // new value.
                OnPropertyChanged(P8t309kfPED8Poi1qp.d8Jyh9eEO6ASfbkjp3.WTSCnJg8xc(1412));
            }
        }

        /// <summary>
        /// No change notification is raised, so bindings read this only when they first evaluate
        /// it.
        /// </summary>
        public Media.ImageSource ImageHeader
        {
            get
            {
                return this.imageHeader;
            }
            set
            {
                this.imageHeader = value;
            }
        }

        public event EventHandler Closing;
        #endregion

        #region Accepted
        public event EventHandler Accepted;
        #endregion

        protected virtual void OnAccepted()
        {
            // Copying the handler to a local means an unsubscribe between the null check and the
            // call cannot lead to invoking null.
            EventHandler accepted = Accepted;
            if (accepted != null)
            {
                accepted(this, EventArgs.Empty);
            }
        }

        protected virtual void OnClosing()
        {
            EventHandler closing = Closing;
            if (closing != null)
            {
                closing(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Plain stored flag with no notification; whatever sets it must do so before the host
        /// reads it.
        /// </summary>
        public bool DialogResult
        {
            get
            {
                return this.dialogResult;
            }
            set
            {
                this.dialogResult = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    #endregion

        #region Private Properties
        private string title;

        private Media.ImageSource imageHeader;

        private bool dialogResult;
        #endregion
    }
}
