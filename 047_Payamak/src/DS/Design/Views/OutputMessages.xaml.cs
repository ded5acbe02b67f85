/*
 * Code-behind for a WPF user control that shows outgoing messages in two tabbed lists, queued and
 * sent. It focuses the sent-search box once loaded, and Ctrl+1 or Ctrl+2 switches tabs. Changing
 * the selection in a list runs the matching command on the view model. When a column header's
 * width changes, column 4 of that list is resized to fill the width the other columns leave.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Sms.Controls.MyUserControl;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for OutputMessages.xaml
    /// </summary>
    public partial class OutputMessages : UserControl
    {
        public OutputMessages()
        {
            InitializeComponent();
            // Focus is set in the Loaded handler because it takes effect only once the control is
            // in the visual tree.
            Loaded += OnLoadedFunction;
        }

        #region PublicFunctions
        
        #endregion

        #region PrivateFunctions
        void OnLoadedFunction(object sender, RoutedEventArgs e)
        {
            comSearchSent.Focus();
        }

        private void ucOutputMessages_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            OnKeyDown(e);
            // Either Ctrl key counts, checked from current keyboard state, and both top-row and
            // numpad digits select the tab.
            if (Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                if (e.Key == Key.NumPad1 || e.Key == Key.D1)
                    tabc.SelectedIndex = 0;
                else if (e.Key == Key.NumPad2 || e.Key == Key.D2)
                    tabc.SelectedIndex = 1;
            }
        }

        // The text of the message picked in either list is shown.
        private void grdQueue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as ViewModels.OutputMessagesViewModel)?.SetQueueTextMessageCommand.Execute(null);
        }

        private void grdSent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as ViewModels.OutputMessagesViewModel)?.SetSentTextMessageCommand.Execute(null);
        }

        private void UcMessageColumnHeader_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!e.WidthChanged) return; // Filter any event which isn't a Width change

            GridView gridView = grdQueue.View as GridView;

            // Walks the list's template: first visual child Decorator, then its ScrollViewer, then
            // the ItemsPresenter; returns quietly if any link is missing.
            Decorator addhearder = VisualTreeHelper.GetChild(grdQueue, 0) as Decorator;
            if (addhearder == null) return;
            ScrollViewer scrollContainer = addhearder.Child as ScrollViewer;
            if (scrollContainer == null) return;
            ItemsPresenter itemsPresenter = scrollContainer.Content as ItemsPresenter;
            if (itemsPresenter == null) return;

            // Column 4 starts at the full presenter width, and each other column's width is taken
            // off in turn. For example, 800 with other columns of 100, 150, 120 and 80 gives 350.
            // A subtraction that would leave zero or less is skipped.
            gridView.Columns[4].Width = itemsPresenter.ActualWidth;
            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                if (i == 4)
                    continue;

                if (gridView.Columns[4].Width - gridView.Columns[i].ActualWidth > 0)
                    gridView.Columns[4].Width = gridView.Columns[4].Width - gridView.Columns[i].ActualWidth;
            }
        }

        /// <summary>
        /// Same resizing as the queue list, applied to the sent list.
        /// </summary>
        void UcSentColumnHeader_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!e.WidthChanged) return; // Filter any event which isn't a Width change

            GridView gridView = grdSent.View as GridView;

            Decorator addhearder = VisualTreeHelper.GetChild(grdSent, 0) as Decorator;
            if (addhearder == null) return;
            ScrollViewer scrollContainer = addhearder.Child as ScrollViewer;
            if (scrollContainer == null) return;
            ItemsPresenter itemsPresenter = scrollContainer.Content as ItemsPresenter;
            if (itemsPresenter == null) return;

            gridView.Columns[4].Width = itemsPresenter.ActualWidth;
            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                if (i == 4)
                    continue;

                if (gridView.Columns[4].Width - gridView.Columns[i].ActualWidth > 0)
                    gridView.Columns[4].Width = gridView.Columns[4].Width - gridView.Columns[i].ActualWidth;
            }
        }
        
        #endregion

    }
}
