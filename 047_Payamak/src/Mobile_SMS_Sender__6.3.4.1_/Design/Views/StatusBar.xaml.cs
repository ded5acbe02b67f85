using System.Windows;
using System.Windows.Controls;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for StatusBar.xaml
    /// </summary>
    public partial class StatusBar : UserControl
    {
        /// <summary>
        /// Builds the control from its XAML; this file adds no behaviour.
        /// </summary>
        public StatusBar()
        {
            InitializeComponent();
        }
    }
}
