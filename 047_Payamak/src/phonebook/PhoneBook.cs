/*
 * Backs a phone book dialog view that a dialog service hosts as a guest. It exposes a title, a
 * header image and a result flag, and raises Accepted or Closing for the host to react to.
 * Pressing OK copies the persons selected in the grid into the PhoneBookViewModel found in
 * DataContext before Accepted fires, so the view model already holds the picks when handlers run.
 * Filtering is handed to the view model's FilterCommand, while select-all and focus moves act on
 * the grid and search box directly. Title changes reach bindings through PropertyChanged.
 */
#pragma warning disable 1591

namespace Sms.Design.Views {
    
    
    /// <summary>
    /// PhoneBook
    /// </summary>
    public partial class PhoneBook : System.Windows.Controls.UserControl, Sms.Design.DialogService.IDialogViewGuest, System.ComponentModel.INotifyPropertyChanged {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _title;
        
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Windows.Media.ImageSource _imageHeader;
        
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.EventHandler _accepted;
        
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.EventHandler _closing;
        
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.ComponentModel.PropertyChangedEventHandler __Binding;
        
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _dialogResult;
        
        /// <summary>
        /// PhoneBook Constructor
        /// </summary>
        public PhoneBook() {
            this.InitializeComponent();
            // Focus is deferred to Loaded because a WPF element must be part of a live visual tree
            // before it can take keyboard focus, so calling it in the constructor would have no
            // effect.
            this.Loaded += new System.Windows.RoutedEventHandler(this.AfterLoaded);
        }
        
        private void AfterLoaded(object sender, System.Windows.RoutedEventArgs e) {
            this.comSearch.Focus();
        }
        
        /// <summary>
        /// Title : Text of the form.
        /// نوشته روی فرم
        /// </summary>
        public string Title {
            get {
                return this._title;
            }
            set {
                // The field is written before the notification, so a binding that reads Title in
                // its handler sees the new text.
                this._title = value;
                this.OnPropertyChanged("Title");
            }
        }
        
        public System.Windows.Media.ImageSource ImageHeader {
            get {
                return this._imageHeader;
            }
            set {
                // Unlike Title, this setter raises no PropertyChanged, so a binding picks up only
                // the value present when it first reads the property.
                this._imageHeader = value;
            }
        }
        
        public event System.EventHandler Closing {
            add {
                System.EventHandler handler2;
                System.EventHandler _closing1 = this._closing;
                // This is a lock-free add. The loop builds a combined delegate from a snapshot and
                // swaps it in only if the field still holds that snapshot. If another thread
                // changed the field meanwhile, CompareExchange returns the newer value and the
                // loop retries with it. Every accessor below uses the same pattern.
                do {
                    handler2 = _closing1;
                    System.EventHandler handler3 = ((System.EventHandler)(System.Delegate.Combine(handler2, value)));
                    _closing1 = System.Threading.Interlocked.CompareExchange(ref this._closing, handler3, handler2);
                }
                while ((_closing1 != handler2));
            }
            remove {
                System.EventHandler handler2;
                System.EventHandler _closing1 = this._closing;
                do {
                    handler2 = _closing1;
                    // Delegate.Remove drops the last matching registration. Removing a handler
                    // that was never added yields the same list, so CompareExchange succeeds and
                    // the loop exits on the first pass.
                    System.EventHandler handler3 = ((System.EventHandler)(System.Delegate.Remove(handler2, value)));
                    _closing1 = System.Threading.Interlocked.CompareExchange(ref this._closing, handler3, handler2);
                }
                while ((_closing1 != handler2));
            }
        }
        
        public event System.EventHandler Accepted {
            add {
                System.EventHandler handler2;
                System.EventHandler _accepted1 = this._accepted;
                do {
                    handler2 = _accepted1;
                    System.EventHandler handler3 = ((System.EventHandler)(System.Delegate.Combine(handler2, value)));
                    _accepted1 = System.Threading.Interlocked.CompareExchange(ref this._accepted, handler3, handler2);
                }
                while ((_accepted1 != handler2));
            }
            remove {
                System.EventHandler handler2;
                System.EventHandler _accepted1 = this._accepted;
                do {
                    handler2 = _accepted1;
                    System.EventHandler handler3 = ((System.EventHandler)(System.Delegate.Remove(handler2, value)));
                    _accepted1 = System.Threading.Interlocked.CompareExchange(ref this._accepted, handler3, handler2);
                }
                while ((_accepted1 != handler2));
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler2;
                System.ComponentModel.PropertyChangedEventHandler _binding1 = this.__Binding;
                do {
                    handler2 = _binding1;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(handler2, value)));
                    _binding1 = System.Threading.Interlocked.CompareExchange(ref this.__Binding, handler3, handler2);
                }
                while ((_binding1 != handler2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler2;
                System.ComponentModel.PropertyChangedEventHandler _binding1 = this.__Binding;
                do {
                    handler2 = _binding1;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(handler2, value)));
                    _binding1 = System.Threading.Interlocked.CompareExchange(ref this.__Binding, handler3, handler2);
                }
                while ((_binding1 != handler2));
            }
        }
        
        public bool DialogResult {
            get {
                return this._dialogResult;
            }
            set {
                // The value is only stored here; nothing else in this class sets or reads it.
                this._dialogResult = value;
            }
        }
        
        /// <summary>
        /// این متد که در سطح لایه
        /// mode view
        /// وجود دارد در وقت تایید فراخوانی می شود
        /// </summary>
        protected virtual void OnAccepted() {
            // The handler list is copied to a local so that a concurrent unsubscribe between the
            // null check and the call cannot leave a null to invoke.
            System.EventHandler handler2 = this._accepted;
            if ((handler2 != null)) {
                handler2(this, System.EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// این متد که در سطح لایه
        /// mode view
        /// وجود دارد در هنگام بسته شدن فرم فراخوانی می شود
        /// </summary>
        protected virtual void OnClosing() {
            System.EventHandler handler2 = this._closing;
            if ((handler2 != null)) {
                handler2(this, System.EventArgs.Empty);
            }
        }
        
        private void OkButtonClick(object sender, System.Windows.RoutedEventArgs e) {
            // the persons picked in the list are the ones the dialog hands back (SelectedItems can't be bound)
            var viewModel = this.DataContext as Sms.Design.ViewModels.PhoneBookViewModel;
            // When DataContext is not a PhoneBookViewModel the copy is skipped, but Accepted is
            // still raised below. Cast throws if any selected row is not a Person.
            if (viewModel != null)
                viewModel.SelItemPersonList = new System.Collections.ObjectModel.ObservableCollection<Sms.DAL.Person>(System.Linq.Enumerable.Cast<Sms.DAL.Person>(this.grdPersonList.SelectedItems));
            // This is raised after the copy so that Accepted handlers read the new
            // SelItemPersonList.
            this.OnAccepted();
        }

        // The list is filtered again on Enter in the search or a change of "with mobile".
        private void Filter(object sender, System.Windows.RoutedEventArgs e) {
            (this.DataContext as Sms.Design.ViewModels.PhoneBookViewModel)?.FilterCommand.Execute(this);
        }

        private void Filter_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            // Other keys pass through untouched, so typing in the search box does not refilter on
            // each keystroke.
            if (e.Key == System.Windows.Input.Key.Enter)
                this.Filter(sender, e);
        }
        
        private void OnPropertyChanged(string info) {
            // This uses the same local-copy guard as OnAccepted, and each call allocates new event
            // args carrying the property name.
            System.ComponentModel.PropertyChangedEventHandler handler1 = this.__Binding;
            if ((handler1 != null)) {
                handler1(this, new System.ComponentModel.PropertyChangedEventArgs(info));
            }
        }
        
        private void FocusPersonList(object sender, System.Windows.RoutedEventArgs e) {
            this.grdPersonList.Focus();
        }
        
        private void chkSelectAll_Clicked(object sender, System.Windows.RoutedEventArgs e) {
            // IsChecked is a nullable bool, so an indeterminate (null) state falls to the else
            // branch and clears the selection.
            if ((this.chkSelectAll.IsChecked == true)) {
                this.grdPersonList.SelectAll();
            }
            else {
                this.grdPersonList.UnselectAll();
            }
        }
    }
}

#pragma warning restore 1591
