// Missing from the first commit: small helpers the files of Sms.Design call and no file holds.
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace Sms.Design
{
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
