/*
 * Wizard page code-behind that loads its XAML and sets the initial keyboard focus.
 */
using System.Windows;
using System.Windows.Controls;
using Sms.Design.ViewModels;

namespace Sms.Design.Views.RequestMessageWizard
{
    /// <summary>
    /// Interaction logic for InfoRequestWizard.xaml
    /// </summary>
    public partial class InfoRequestWizard : UserControl
    {
        public InfoRequestWizard()
        {
            InitializeComponent();
            // Focus waits for Loaded, because an element that is not yet in the visual tree cannot
            // take focus.
            this.Loaded += (o, e) => { chkValidateByMobile.Focus(); };
        }
    }
}
