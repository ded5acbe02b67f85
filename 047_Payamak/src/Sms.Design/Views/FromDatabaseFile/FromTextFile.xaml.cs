/*
 * User control whose only added behaviour is putting keyboard focus on its file-selection button
 * once it is shown.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sms.Design.Views.FromDatabaseFile
{
    /// <summary>
    /// Interaction logic for FromTextFile.xaml
    /// </summary>

    public partial class FromTextFile : UserControl
    {
        public FromTextFile()
        {
            InitializeComponent();
            // Focus waits for Loaded, because a WPF element cannot take focus before it is in a
            // visible tree.
            this.Loaded += (s, e) =>
            {
                btnSelectFile.Focus();
            };
        }
    }
}
