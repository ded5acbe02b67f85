// Missing from the first commit: ApplyTheme, which the constructor calls before the window is built. The box writes
// Persian (its caption and message are "گزارش نا موفقیت …"), as the programs that show it: it is laid out right to left.
using System.Windows;

namespace Calbevan.UnhandledExceptionHandler
{
    public partial class ErrorMessageBox
    {
        private static void ApplyTheme(Window window)
        {
            window.FlowDirection = FlowDirection.RightToLeft;
        }
    }
}
