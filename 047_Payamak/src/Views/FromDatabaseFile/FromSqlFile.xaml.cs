using System.Windows.Controls;

namespace Sms.Design.Views.FromDatabaseFile
{
    /// <summary>
    /// Interaction logic for FromSqlFile.xaml
    /// </summary>
    public partial class FromSqlFile : UserControl
    {
        public FromSqlFile()
        {
            InitializeComponent();
            // Focus waits for Loaded because the box can't take it earlier.
            Loaded += (o, o1) =>
            {
                txtServerName.Focus();
            };
            // the password box's Password can't be bound: each change is handed to the view model
            txtPassword.AddHandler(System.Windows.Controls.PasswordBox.PasswordChangedEvent, new System.Windows.RoutedEventHandler((o, o1) =>
            {
                // With no DataContext, or one of another type, the typed password is not passed on
                // anywhere.
                var viewModel = DataContext as ViewModels.FromDatabaseFile.FromSqlFileViewModel;
                if (viewModel != null)
                    viewModel.Password = txtPassword.Password;
            }));
        }
    }
}
