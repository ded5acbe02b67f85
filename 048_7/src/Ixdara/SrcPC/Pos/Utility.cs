/*
 * Holds the Win32 message number and user32 imports that adapters use to notify the host window
 * asynchronously.
 */
using System;

namespace Pos
{
    static class Utility
    {
        internal const Int32 WM_USER = 0x400;
        /// <summary>
        /// 2025 falls inside the private WM_USER range of 0x400 to 0x7FFF.
        /// </summary>
        internal const Int32 WM_PosEvent = 2025;


        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);


        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "PostMessage")]
        public static extern IntPtr PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);


    }
}//end namespace
