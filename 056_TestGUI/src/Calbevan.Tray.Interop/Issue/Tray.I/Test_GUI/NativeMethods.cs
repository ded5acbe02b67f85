// Missing in the first commit: the Win32 call FrmGeneralTest sends the accounting program's main view a message with.
using System;
using System.Runtime.InteropServices;

namespace Test_GUI
{
    internal static class NativeMethods
    {
        [DllImport("user32.dll")]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
    }
}
