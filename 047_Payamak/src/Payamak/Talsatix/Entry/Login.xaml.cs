// Missing from the first commit: the start window App.xaml names: it opens the Shell (the main window, whose view model
// checks the lock and registers this session) and closes.
using System.Windows;

namespace Sms.Design
{
    public partial class Login : Window
    {
        public Login()
        {
            InitializeComponent();
        }

        private void Login_OnLoaded(object sender, RoutedEventArgs e)
        {
            new Shell().Show();
            Close();
        }
    }
}
