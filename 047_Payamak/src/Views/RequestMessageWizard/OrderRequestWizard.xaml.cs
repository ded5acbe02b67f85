/*
 * Wizard page code-behind that loads its XAML and starts keyboard input at txtDelimiter.
 */
using System.Windows;
using System.Windows.Controls;
using Sms.Design.ViewModels;

namespace Sms.Design.Views.RequestMessageWizard
{
    /// <summary>
    /// Interaction logic for OrderRequestWizard.xaml
    /// </summary>
    public partial class OrderRequestWizard : UserControl
    {
        public OrderRequestWizard()
        {
            InitializeComponent();
            // InitializeComponent must run first because it creates txtDelimiter, and focusing
            // waits for Loaded.
            this.Loaded += (o, e) => { txtDelimiter.Focus(); };

        }
    }
}
