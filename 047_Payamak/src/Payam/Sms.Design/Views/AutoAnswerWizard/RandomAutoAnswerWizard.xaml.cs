/*
 * Wizard page code-behind that builds its XAML layout and moves keyboard focus to the txtParameter
 * text box once the page is displayed.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sms.Design.Views.AutoAnswerWizard
{
    /// <summary>
    /// Interaction logic for RandomAutoAnswerWizard.xaml
    /// </summary>
    public partial class RandomAutoAnswerWizard : UserControl
    {
        public RandomAutoAnswerWizard()
        {
            InitializeComponent();
            // Focus waits for Loaded because the text box cannot take focus before the page is
            // shown.
            this.Loaded += (e, o) => { txtParameter.Focus(); };

        }
    }
}
