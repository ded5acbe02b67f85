/*
 * Wizard page code-behind that loads its XAML and then focuses chkOrderKey first.
 */
using System.Windows;
using System.Windows.Controls;
using Sms.Design.ViewModels;

namespace Sms.Design.Views.RequestMessageWizard
{
    /// <summary>
    /// Interaction logic for KeyRequestWizard.xaml
    /// </summary>
    public partial class KeyRequestWizard : UserControl
    {
        public KeyRequestWizard()
        {
            InitializeComponent();
            // The handler is never removed, so focus returns to chkOrderKey each time the page is
            // loaded again.
            this.Loaded += (o, e) => { chkOrderKey.Focus(); };
        }
    }
}
