/*
 * Builds the control from its XAML, then gives btnSelectFile keyboard focus once it loads.
 */
using System.Windows.Controls;

namespace Sms.Design.Views.FromDatabaseFile
{
    /// <summary>
    /// Interaction logic for FromExcelFile.xaml
    /// </summary>
    public partial class FromExcelFile : UserControl
    {
        public FromExcelFile()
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
