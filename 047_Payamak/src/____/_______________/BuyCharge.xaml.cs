/*
 * Code-behind for a view whose embedded browser opens the charge-purchase web page when the
 * control is built.
 */
using System.Windows.Controls;

namespace Sms.Design.Views
{
    /// <summary>
    /// BuyCharge
    /// </summary>
    public partial class BuyCharge : UserControl
    {
        public BuyCharge()
        {
            InitializeComponent();
            wbBuyCharge.Navigate("https://charge.example/");
        }
    }
}
