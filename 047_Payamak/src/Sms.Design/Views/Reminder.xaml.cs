#region

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Sms.Controls.MyUserControl;

#endregion

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for Reminder.xaml
    /// </summary>
    public partial class Reminder : UserControl
    {
        public Reminder()
        {
            InitializeComponent();
            // Focus waits for Loaded, since the combo box cannot take it earlier.
            Loaded += (e, o) => {comType.Focus(); };
        }

        // The message's parts follow each change; a parameter is put where the caret was.
        private void txtText_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as ViewModels.ReminderViewModel)?.MessageChangeCommand.Execute(txtText.Text);
        }

        /// <summary>
        /// Each caret move is passed on with its event args so the view model knows where a
        /// parameter goes. Nothing runs unless the DataContext is a ReminderViewModel.
        /// </summary>
        private void txtText_SelectionChanged(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModels.ReminderViewModel)?.MsgSelectionChangedCommand.Execute(e);
        }
    }
}
