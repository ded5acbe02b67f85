/*
 * Code-behind for a WPF user control that serves as a menu of SMS functions. On load, it collapses
 * each button whose whole feature group is denied by Features.CheckAccess, then passes the control
 * to WpfHelpers.SendKeyToForm; on unload it passes it to RemoveKeyFromForm. One button minimizes
 * the host window, and the import button opens its own context menu, handing down the control's
 * data context.
 */
namespace Sms.Design
{
    using System.Windows;
    using System.Windows.Controls;
    using Sms.Common.Lock;
    using Sms.Common.Utilities;

    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : UserControl
    {
        #region +	 Ctor 	+
        /// <summary>
        /// The ctor.
        /// </summary>
        public MainView()
        {
            InitializeComponent();
        }
        #endregion
        #region +	 Events	 	+
        #region # WPF #
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        /// <summary>
        /// WPF Control's event handler
        /// </summary>
        void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            // A group button stays visible if any one feature in its group passes CheckAccess; for
            // example, allowing only SmsOnCheque keeps btnOperationSms shown, and it collapses
            // only when all five checks fail.
            if (!Features.CheckAccess(enumFeatures.SmsOnSaleFactor)
                && !Features.CheckAccess(enumFeatures.SmsOnBuyFactor)
                && !Features.CheckAccess(enumFeatures.SmsOnReceipt)
                && !Features.CheckAccess(enumFeatures.SmsOnPayment)
                && !Features.CheckAccess(enumFeatures.SmsOnCheque))
                btnOperationSms.Visibility = Visibility.Collapsed;

            if (!Features.CheckAccess(enumFeatures.RequestAccountBalance)
                && !Features.CheckAccess(enumFeatures.RequestChequeStatus)
                && !Features.CheckAccess(enumFeatures.RequestProductInventory))
                btnRequestSms.Visibility = Visibility.Collapsed;

            if (!Features.CheckAccess(enumFeatures.ReminderBirthday)
                && !Features.CheckAccess(enumFeatures.ReminderLoan)
                && !Features.CheckAccess(enumFeatures.ReminderCheque)
                && !Features.CheckAccess(enumFeatures.ReminderFactor))
            {
                // Both reminder buttons depend on the same four reminder features, so they are
                // hidden together.
                btnReminder.Visibility = Visibility.Collapsed;
                btnSendAllReminder.Visibility = Visibility.Collapsed;
            }

            if (!Features.CheckAccess(enumFeatures.SendFromAccessFile)
                && !Features.CheckAccess(enumFeatures.SendFromExcelFile)
                && !Features.CheckAccess(enumFeatures.SendFromSqlDatabase)
                && !Features.CheckAccess(enumFeatures.SendFromTextFile))
            {
                btnFromDatabaseFile.Visibility = Visibility.Collapsed;
            }

            // Runs after the visibility checks; it is paired with RemoveKeyFromForm in
            // MainView_Unloaded, so each load is matched by one removal.
            WpfHelpers.SendKeyToForm(this);
        }

        /// <summary>
        /// WPF Control's event handler
        /// </summary>
        void MainView_Unloaded(object sender, RoutedEventArgs e)
        {
            WpfHelpers.RemoveKeyFromForm(this);
        }
        #endregion
        #region # Button's Event #
        private void cmdMinimize_Click(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            window.WindowState = WindowState.Minimized;
        }

        // The four imports (text, Excel, Access, SQL Server) open from the button's menu.
        private void btnFromDatabaseFile_Click(object sender, RoutedEventArgs e)
        {
            // A ContextMenu opens in its own popup tree and does not inherit the button's
            // DataContext. Setting PlacementTarget anchors the menu at the button, and copying
            // DataContext lets the menu items' bindings reach the view's data before IsOpen shows
            // it.
            btnFromDatabaseFile.ContextMenu.PlacementTarget = btnFromDatabaseFile;
            btnFromDatabaseFile.ContextMenu.DataContext = DataContext;
            btnFromDatabaseFile.ContextMenu.IsOpen = true;
        }
        #endregion
        #endregion
    }
}
