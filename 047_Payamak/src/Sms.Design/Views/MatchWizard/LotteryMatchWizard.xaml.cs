/*
 * Loads the control's XAML markup, then gives comLotteryTime keyboard focus whenever the control
 * is loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sms.Design.Views.MatchWizard
{
    /// <summary>
    /// Interaction logic for LotteryMatchWizard.xaml
    /// </summary>
    public partial class LotteryMatchWizard : UserControl
    {
        public LotteryMatchWizard()
        {
            InitializeComponent();
            // The handler is never removed, so focus returns here each time Loaded fires again,
            // for example after re-adding the control.
            this.Loaded += (e, o) => comLotteryTime.Focus();
        }
    }
}
