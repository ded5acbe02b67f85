/*
 * Builds the control from its XAML, then gives btnSelectFile keyboard focus once it loads.
 */
using System.Windows.Controls;

namespace Sms.Design.Views.FromDatabaseFile
{
    /// <summary>
    /// Interaction logic for FromAccessFile.xaml
    /// </summary>
    public partial class FromAccessFile : UserControl
    {
        public FromAccessFile()
        {
            InitializeComponent();
            // Focus waits for Loaded, when the control is in the visual tree.
            Loaded += (o, o1) =>
            {
                btnSelectFile.Focus();
            };
        }
    }
}
