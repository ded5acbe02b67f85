/*
 * Wizard page code-behind that builds its XAML layout and moves keyboard focus to the
 * move-to-email check box once the page is displayed.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sms.Design.Views.AutoAnswerWizard
{
    /// <summary>
    /// Interaction logic for MoveAutoAnswerWizard.xaml
    /// </summary>
    public partial class MoveAutoAnswerWizard : UserControl
    {
        public MoveAutoAnswerWizard()
        {
            InitializeComponent();
            // Focus waits for Loaded because the check box cannot take focus before the page is
            // shown.
            this.Loaded += (e, o) => { chkMoveToEmail.Focus(); };
        }
    }
}
