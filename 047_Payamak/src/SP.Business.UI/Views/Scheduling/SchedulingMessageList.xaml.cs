using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Sms.Design.DialogService;

namespace Sms.Design.Views
{
    /// <summary>
    /// interaction logic for SchedulingMessageList.xaml
    /// </summary>
    public partial class SchedulingMessageList : UserControl, IDialogViewGuest, INotifyPropertyChanged
    {
        public SchedulingMessageList()
        {
            InitializeComponent();
            // A WPF user control that a dialog host can show as a guest: it puts focus on the
            // search box once loaded, exposes a title that notifies bindings and a header image,
            // and raises Accepted when its accept handler runs.
            this.Loaded += (s, e) => comSearch.Focus();
        }


        private string _title;

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                // Raising the change lets bindings on the host, such as a dialog caption, show the
                // new title.
                this.NotifyPropertyChanged("Title");
            }
        }

        private ImageSource _imageHeader;

        public ImageSource ImageHeader
        {
            get { return _imageHeader; }
            // No change notification is raised here, so bindings do not see later changes; set it
            // before the control is shown.
            set { _imageHeader = value; }
        }

        public event EventHandler Closing;

        public event EventHandler Accepted;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool DialogResult { get; set; }



        protected virtual void OnAccepted()
        {
            if (this.Accepted != null)
            {
                this.Accepted(this, EventArgs.Empty);
            }
        }


        protected virtual void OnClosing()
        {
            if (this.Closing != null)
            {
                this.Closing(this, EventArgs.Empty);
            }
        }


        private void HandleAccept(object sender, RoutedEventArgs e)
        {
            // Only Accepted is raised; DialogResult is not set here.
            this.OnAccepted();
        }


        private void NotifyPropertyChanged(string info)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // instance if a handler unsubscribes in between.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
