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
            Loaded += AutoAnswer_Loaded;
        }

        private void AutoAnswer_Loaded(object sender, RoutedEventArgs e)
        {
            comSearch.Focus();
        }
    }
}
