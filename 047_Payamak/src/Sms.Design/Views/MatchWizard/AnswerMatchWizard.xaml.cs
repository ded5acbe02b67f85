/*
 * Loads the control's XAML markup, then gives txtSwitchNum keyboard focus whenever the control is
 * loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sms.Design.Views.MatchWizard
{
    /// <summary>
    /// Interaction logic for AnswerMatchWizard.xaml
    /// </summary>
    public partial class AnswerMatchWizard : UserControl
    {
        public AnswerMatchWizard()
        {
            InitializeComponent();
            // Focus waits for Loaded because an element outside a loaded visual tree cannot take
            // keyboard focus.
            this.Loaded += (e, o) => txtSwitchNum.Focus();
        }
    }
}
