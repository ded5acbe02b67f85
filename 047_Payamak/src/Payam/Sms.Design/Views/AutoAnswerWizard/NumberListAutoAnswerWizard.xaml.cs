/*
 * Wizard page code-behind that only builds its XAML layout and, unlike the other pages, sets no
 * starting focus.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sms.Design.Views.AutoAnswerWizard
{
    /// <summary>
    /// Interaction logic for NumberListAutoAnswerWizard.xaml
    /// </summary>
    public partial class NumberListAutoAnswerWizard : UserControl
    {
        public NumberListAutoAnswerWizard()
        {
            // Builds the control tree declared in the XAML, so its named elements exist from here
            // on.
            InitializeComponent();
        }
    }
}
