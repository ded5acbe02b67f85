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
            Loaded += (o, o1) =>
            {
                txtServerName.Focus();
            };
        }
    }
}
