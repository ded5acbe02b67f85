/*
 * WPF user control hosted as a dialog guest: it holds a title that raises PropertyChanged, a
 * header image and a DialogResult flag, and reports Accepted or Closing through protected virtual
 * raisers. Once loaded it puts keyboard focus in comSearch.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using System.ComponentModel;
using System.Windows.Markup;
using Calbevan.Loger;
using Sms.Design;
using Sms.Design.DialogService;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for MatchParticipantList.xaml
    /// </summary>
    public partial class MatchParticipantList : UserControl, IDialogViewGuest, INotifyPropertyChanged
    {

    private string _title;
        private ImageSource _imageHeader;

        public string Title
        {
            get { return _title; }
            set
            {
                // The property name comes from CS.General.TitleName, so bindings to Title refresh
                // only if that string equals "Title".
                this._title = value; PropertyChangedNotification(CS.General.TitleName);
            }
        }

        public ImageSource ImageHeader
        {
            get { return _imageHeader; }
            // No change notification here, so a binding keeps the image it first read.
            set { _imageHeader = value; }
        }



        public event EventHandler Closing;
        public event EventHandler Accepted;
        public event PropertyChangedEventHandler PropertyChanged;

        private bool _dialogResult;

        public bool DialogResult
        {
            get { return _dialogResult; }
            set { this._dialogResult = value; }
        }


        public MatchParticipantList()
        {
            InitializeComponent();
            
            // Focus is deferred to Loaded because an element not yet in the visual tree cannot
            // take focus.
            this.Loaded += (o, e) => {
                
                comSearch.Focus(); };
        }

        protected virtual void OnAccepted()
        {
            // Copying the delegate first means an unsubscribe after the null check cannot make the
            // call throw.
            EventHandler handler = Accepted;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        protected virtual void OnClosing()
        {
            EventHandler handler = Closing;
            if (handler != null) handler(this, EventArgs.Empty);
        }



        private void MyUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This handler raises Accepted whenever it runs for a Loaded event, not in response to
            // user input.
            OnAccepted();
        }

        private void PropertyChangedNotification(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }


        }

        private void ucMatch_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
