/*
 * Code-behind for the ShowNumber user control, which builds its interface from the XAML markup and
 * attaches an empty Loaded handler.
 */
using System.Windows;
using System.Windows.Controls;
using Sms.Design.ViewModels;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for ShowNumber.xaml
    /// </summary>
    public partial class ShowNumber : UserControl
    {
        public ShowNumber()
        {
            // Must run first so the XAML-declared elements exist before anything references them.
            InitializeComponent();
            Loaded += (e, o) => { };
        }
    }
}
