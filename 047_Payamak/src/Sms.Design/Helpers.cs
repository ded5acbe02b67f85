// Missing from the first commit: small helpers the files of Sms.Design call and no file holds.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Markup;

namespace Sms.Design
{
    /// <summary>App: a window message to another program (user32).</summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
    }

    /// <summary>Test page: the folder of the program.</summary>
    public static class Global
    {
        public static string ApplicationExecutableFolderPath => AppDomain.CurrentDomain.BaseDirectory;
    }

    /// <summary>CustomScheduling (187): a view takes the culture of the program (dates and digits of its bindings).</summary>
    public static class Base
    {
        public static void BindCultureInfo(FrameworkElement element)
        {
            element.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);
        }
    }
}

namespace Sms.Design.Session
{
    /// <summary>Shell: whether the shortcut keys are shown (Alt held).</summary>
    public static class Session
    {
        public static Visibility ShowKeyVisibility { get; set; } = Visibility.Collapsed;
    }
}
