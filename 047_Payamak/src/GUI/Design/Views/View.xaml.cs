/*
 * A WPF header bar control that shows a bindable title and offers close and minimize buttons for
 * the window that hosts it. The close button runs Close, which depends on DialogWindow: when
 * false, it asks the HeaderBarViewModel in DataContext to navigate to the Main view; when true, it
 * closes the host window. Title and DialogWindow both raise PropertyChanged when set through their
 * setters.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for HeadeBar.xaml
    /// </summary>
    public partial class HeadeBar : UserControl, INotifyPropertyChanged
    {
        #region properties need to bind

        /// <summary>
        /// XAML bindings and styles write this property through SetValue directly and skip the
        /// Title wrapper below.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(HeadeBar));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set
            {
                SetValue(TitleProperty, value);
                // This runs only when code assigns Title through the wrapper, not when a binding
                // or style changes the dependency property.
                OnPropertyChanged("Title");
            }
        }

        private bool _dialogWindow;
        /// <summary>
        /// This is a plain CLR property, so it can be set in XAML but cannot be the target of a
        /// binding.
        /// </summary>
        public bool DialogWindow
        {
            get { return _dialogWindow; }
            set { _dialogWindow = value; OnPropertyChanged("DialogWindow"); }
        }
        #endregion
        #region constructor

        /// <summary>
        /// Initializes a new instance of the HeaderBar class.
        /// </summary>
        public HeadeBar()
        {
            this.InitializeComponent();
        }

        #endregion
        #region Event

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Get current window and close it
        /// </summary>
        public void Close()
        {
            // Non-dialog headers navigate back to Main instead of closing their window.
            if (!DialogWindow)
                (this.DataContext as ViewModels.HeaderBarViewModel).NavigateToCommand.Execute(NavigationService.Views.Main);
            else
                Window.GetWindow(this).Close();
        }

        private void Minimize_Click(object sender, RoutedEventArgs e)
        {
            // Minimizes the window that contains this control, not the control itself.
            Window.GetWindow(this).WindowState = System.Windows.WindowState.Minimized;
        }
        #endregion

        #region Events
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region EventInvokers

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps a handler that unsubscribes between the null check and the call
            // from causing a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
