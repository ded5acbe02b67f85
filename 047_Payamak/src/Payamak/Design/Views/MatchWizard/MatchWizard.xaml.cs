/*
 * WPF dialog view that hosts the match wizard and relays its view model's close request to the
 * dialog host. Once loaded, it focuses the content and subscribes to the view model's
 * RequestClose, which raises Accepted. Title raises PropertyChanged so bindings to the header text
 * refresh.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using Sms.Design.DialogService;
using Sms.Design.ViewModels;
using Sms.Design.ViewModels.MatchWizard;

namespace Sms.Design.Views.MatchWizard
{
    /// <summary>
    /// Interaction logic for MatchWizard.xaml
    /// </summary>
    public partial class MatchWizard : INotifyPropertyChanged, IDialogViewGuest
    {
        #region Properties
        private string _title;

        public string Title
        {
            get => _title;

            set
            {
                _title = value;
                // The literal must match the property name, or bindings to Title will not update.
                OnPropertyChanged("Title");
            }
        }

        public ImageSource ImageHeader { get; set; }
        #endregion Properties

        #region Events
        public event EventHandler Closing;
        public event EventHandler Accepted;
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion Events

        #region Methods
        public MatchWizard()
        {
            InitializeComponent();
            Loaded += (sender, e) =>
            {
                contentControl1.Focus();
                var vm = DataContext as MatchWizardViewModel;
                vm.RequestClose += vm_RequestClose;
            };
        }

        /// <summary>
        /// Any close request from the view model is reported as acceptance, so the host gets
        /// Accepted and not Closing.
        /// </summary>
        private void vm_RequestClose(object sender, EventArgs e)
        {
            OnAccepted();
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The delegate is read once, so the null check and the call use the same value.
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnAccepted() => Accepted?.Invoke(this, EventArgs.Empty);

        protected virtual void OnClosing() => Closing?.Invoke(this, EventArgs.Empty);
        #endregion Methods

        public bool DialogResult { get; set; }
    }
}
