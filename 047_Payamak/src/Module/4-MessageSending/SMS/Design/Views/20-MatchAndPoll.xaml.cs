/*
 * Code-behind for the match-and-poll view, which puts keyboard focus in the search box once the
 * control has loaded.
 */
using System.Windows.Controls;
using System.Windows;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for MatchAndPoll.xaml
    /// </summary>
    public partial class MatchAndPoll : UserControl
    {
        public MatchAndPoll()
        {
            InitializeComponent();


            this.Loaded += new RoutedEventHandler(MatchAndPoll_Loaded);

        }

        /// <summary>
        /// Focus is set on Loaded because the box must be in the visual tree first.
        /// </summary>
        void MatchAndPoll_Loaded(object sender, RoutedEventArgs e)
        {
            comSearch.Focus();
        }
    }
}
