/*
 * Code-behind for the auto-answer view: it focuses the search box once loaded, and on each grid
 * selection change it runs the view model's SetTextCommand, skipped if DataContext isn't that
 * type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sms.Design.Views
{
    /// <summary>
    /// AutoAnswer
    /// </summary>
    public partial class AutoAnswer : UserControl
    {
        public AutoAnswer()
        {
            InitializeComponent();
            // Focus waits for Loaded because the control is not yet shown when the constructor
            // runs.
            Loaded += AutoAnswer_Loaded;
        }

        private void AutoAnswer_Loaded(object sender, RoutedEventArgs e)
        {
            comSearch.Focus();
        }

        // The texts of the rule picked are shown.
        private void grdAutoAnswerList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as ViewModels.AutoAnswerViewModel)?.SetTextCommand.Execute(null);
        }
    }
}
