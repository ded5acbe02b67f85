/*
 * A user control that passes edits and caret moves in its message text box to commands on its view
 * model. It also offers a DisplaySimple visibility dependency property that raises
 * PropertyChanged. When the DataContext is not an SmsCreatorViewModel, both handlers do nothing.
 */
using System.Windows;
using System.Windows.Controls;

using System.ComponentModel;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for SmsCreator.xaml
    /// </summary>
    public partial class SmsCreator : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Registered without metadata, so the value starts as Visibility.Visible, the enum's zero
        /// value.
        /// </summary>
        public static readonly DependencyProperty DisplaySimpleProperty = DependencyProperty.Register("DisplaySimple", typeof(Visibility), typeof(SmsCreator));
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the handler first keeps an unsubscribe between the null check and the call
            // from causing a null call.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public Visibility DisplaySimple
        {
            get { return (Visibility)GetValue(DisplaySimpleProperty); }
            set
            {
                SetValue(DisplaySimpleProperty, value);
                // PropertyChanged fires only through this setter; a binding or a direct SetValue
                // call skips it.
                OnPropertyChanged("DisplaySimple");
            }
        }

        public SmsCreator()
        {
            InitializeComponent();
            Loaded += SmsCreator_Loaded;
        }

        private void SmsCreator_Loaded(object sender, RoutedEventArgs e)
        {
        }

        // The message's parts and plain text follow each change; a parameter is put where the caret was.
        private void txtMessage_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Pushing the text to the source first lets the command read the current text, not the
            // last committed value.
            txtMessage.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            (DataContext as ViewModels.SmsCreatorViewModel)?.MessageChangeCommand.Execute(null);
        }

        /// <summary>
        /// The routed event args themselves are the command's parameter.
        /// </summary>
        private void txtMessage_SelectionChanged(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModels.SmsCreatorViewModel)?.MsgSelectionChangedCommand.Execute(e);
        }
    }
}
