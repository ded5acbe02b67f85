/*
 * Code-behind for the incoming-messages view: it focuses the search box once loaded, forwards list
 * selection to the view model's command, and on width changes stretches column 4 of the message
 * grid to fill the space the other columns leave.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Sms.Controls.MyUserControl;
using Sms.Common;
using Sms.Design.ViewModels;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for InputMessages.xaml
    /// </summary>
    public partial class InputMessages : UserControl
    {
        public InputMessages()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(InputMessages_Loaded);
        }

        void InputMessages_Loaded(object sender, RoutedEventArgs e)
        {
            comSearch.Focus();
        }

        // The text of the message picked is shown (and the message marked read).
        private void grdMessageList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as InputMessagesViewModel)?.SetTextMessageBoxCommand.Execute(null);
        }

        private void grdMessageList_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.WidthChanged)
            {
                 GridView myGridView = grdMessageList.View as GridView;

                // Walks the ListView template (Decorator, ScrollViewer, ItemsPresenter) to get the
                // usable content width; if any step does not match, the columns are left
                // unchanged.
                Decorator border = VisualTreeHelper.GetChild(grdMessageList, 0) as Decorator;
                if (border != null)
                {
                    ScrollViewer scroll = border.Child as ScrollViewer;
                    if (scroll != null)
                    {
                        ItemsPresenter scrollContent = scroll.Content as ItemsPresenter;
                        if (scrollContent != null)
                        {
                            // Column 4 starts at the full content width and is then reduced by
                            // every other column's rendered width.
                            myGridView.Columns[4].Width = scrollContent.ActualWidth;
                            for (int i = 0; i < myGridView.Columns.Count; i++)
                            {
                                if (i == 4)
                                    continue;
                                // A subtraction is skipped when it would not leave a positive
                                // width, e.g. 800 minus 100, 150, 200 and 120 gives 230, but 230
                                // minus a 300 column would be skipped.
                                if (myGridView.Columns[4].Width - myGridView.Columns[i].ActualWidth > 0)
                                    myGridView.Columns[4].Width = myGridView.Columns[4].Width -
                                                                  myGridView.Columns[i].ActualWidth;

                            }

                        }
                    }
                }
            }
        }
    }
}
