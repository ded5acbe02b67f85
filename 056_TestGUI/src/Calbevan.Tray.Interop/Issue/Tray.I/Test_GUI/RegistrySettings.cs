// Missing in the first commit: the window handle of the accounting program's main view, as that program leaves it in
// the registry (HKCU\Software\Calbevan, value MainViewHandle); none there gives IntPtr.Zero.
using System;
using Microsoft.Win32;

namespace Test_GUI
{
    internal static class RegistrySettings
    {
        internal static IntPtr ReadMainViewHandle()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Calbevan"))
                return new IntPtr(Convert.ToInt64(key?.GetValue("MainViewHandle") ?? 0));
        }
    }
}
