/*
 * Holds a WinForms application context that creates a single NotifyIcon when constructed.
 */
using System.Windows.Forms;

namespace Calbevan.Tray
{
    public class TrayUIApplicationContex : ApplicationContext
    {
        public  NotifyIcon TrayIcon;

        public TrayUIApplicationContex()
        {
            TrayIcon = new NotifyIcon();
        }
 

    }
}
