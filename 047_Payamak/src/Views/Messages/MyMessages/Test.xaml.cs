/*
 * Code-behind for a user control whose constructor builds its XAML content, then adds two list
 * entries, each showing Global.ApplicationExecutableFolderPath.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for Test.xaml
    /// </summary>
    public partial class Test : UserControl
    {
        public Test()
        {
            // Must come first: it assigns the named element lst, which is null before this call.
            this.InitializeComponent();

            this.lst.Items.Add(new ListViewItem
                {
                    Content = Global.ApplicationExecutableFolderPath
                });

            this.lst.Items.Add(new ListViewItem
                {
                    Content = Global.ApplicationExecutableFolderPath
                });
        }
    }
}
