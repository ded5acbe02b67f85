/*
 * Loads the control's XAML markup, then gives comType keyboard focus whenever the control is
 * loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sms.Design.Views.MatchWizard
{
    /// <summary>
    /// Interaction logic for InfoMatchWizard.xaml
    /// </summary>
    public partial class InfoMatchWizard : UserControl
    {
        public InfoMatchWizard()
        {
            // This runs before the handler is attached because it assigns the comType field from
            // the markup.
            InitializeComponent();
            this.Loaded += (e, o) => comType.Focus();
        }
    }
}
