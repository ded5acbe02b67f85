// Missing from the first commit: PrepareWindow, which Window1 calls before it is built. The popup comes up beside the
// user's work without taking the focus from it, where SetPosition puts it (the work area's corner).
using System.Windows;

namespace Sms.Tray
{
    public partial class Window1
    {
        private static void PrepareWindow(Window window)
        {
            window.ShowActivated = false;
            window.WindowStartupLocation = WindowStartupLocation.Manual;
        }
    }
}
