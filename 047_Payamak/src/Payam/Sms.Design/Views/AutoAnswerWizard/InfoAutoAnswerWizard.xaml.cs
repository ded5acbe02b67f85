/*
 * Wizard page code-behind that builds its XAML layout and moves keyboard focus to the name text
 * box once the page is displayed.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sms.Design.Views.AutoAnswerWizard
{
    /// <summary>
    /// Interaction logic for InfoAutoAnswerWizard.xaml
    /// </summary>
    public partial class InfoAutoAnswerWizard : UserControl
    {
        public InfoAutoAnswerWizard()
        {
            InitializeComponent();
            // Focus is set in the Loaded handler because the text box cannot take focus before it
            // is part of a displayed tree.
            this.Loaded += (e, o) => { txtName.Focus(); };
        }
    }
}
