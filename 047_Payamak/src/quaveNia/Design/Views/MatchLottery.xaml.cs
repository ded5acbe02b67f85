/*
 * Hosts a WPF dialog body that a dialog service can show as a guest, holding a title, a header
 * image and a dialog result. InitializeComponent builds the XAML content. Once the control is
 * loaded, keyboard focus moves to btnRandomWinner. Clicking Accept raises Accepted through
 * OnAccepted. Only Title raises PropertyChanged, so only its bindings refresh on change.
 */
#pragma warning disable 1591

namespace Sms.Design.Views {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Sms.Design.DialogService;
    
    
    /// <summary>
    /// MatchLottery
    /// </summary>
    public partial class MatchLottery : System.Windows.Controls.UserControl, IDialogViewGuest, System.ComponentModel.INotifyPropertyChanged {
        private string _Title;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Windows.Media.ImageSource _ImageHeader;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _DialogResult;

        /// <summary>
        /// MatchLottery Constructor
        /// </summary>
        public MatchLottery() {
            // Builds the XAML element tree, including btnRandomWinner, which the Loaded handler
            // later focuses.
            this.InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler(this.MatchLottery_Loaded);
        }
        
        /// <summary>
        /// Runs on Loaded, once the control is part of the shown visual tree, so focus can land on
        /// btnRandomWinner.
        /// </summary>
        private void MatchLottery_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            btnRandomWinner.Focus();
        }
        
        public string Title {
            get {
                return this._Title;
            }
            set {
                this._Title = value;
                // Notifies only after the field is stored, so handlers that read Title see the new
                // value.
                this.NotifyPropertyChanged("Title");
            }
        }
        
        public System.Windows.Media.ImageSource ImageHeader {
            get {
                return this._ImageHeader;
            }
            set {
                // Stores the value without raising PropertyChanged, so bindings read it only when
                // they first evaluate.
                this._ImageHeader = value;
            }
        }
        
        /// <summary>
        /// Closing event handler
        /// </summary>
        public event System.EventHandler Closing;
        
        /// <summary>
        /// Accepted event handler
        /// </summary>
        public event System.EventHandler Accepted;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Get/set the DialogResult
        /// </summary>
        public bool DialogResult {
            get {
                return this._DialogResult;
            }
            set {
                // Only stores the flag; Accept_Click does not change it.
                this._DialogResult = value;
            }
        }
        
        /// <summary>
        /// Handler for Accepted event
        /// </summary>
        protected virtual void OnAccepted() {
            // Copies the delegate to a local so a subscriber removed between the null check and
            // the call cannot cause a null invocation.
            System.EventHandler handler = this.Accepted;
            bool invoke = (handler != null);
            if (invoke) {
                handler(this, System.EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Handler for Closing event
        /// </summary>
        protected virtual void OnClosing() {
            // Uses the same local-copy pattern as OnAccepted; being virtual, a subclass can
            // override how Closing is raised.
            System.EventHandler handler = this.Closing;
            bool invoke = (handler != null);
            if (invoke) {
                handler(this, System.EventArgs.Empty);
            }
        }
        
        private void Accept_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Raises Accepted only; setting DialogResult and closing are left to the Accepted
            // subscribers.
            this.OnAccepted();
        }
        
        private void NotifyPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            bool invoke = (handler != null);
            if (invoke) {
                // Passes the property name as a string, so it must match the property exactly, as
                // in "Title".
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e) {
        }
    }
}

#pragma warning restore 1591
