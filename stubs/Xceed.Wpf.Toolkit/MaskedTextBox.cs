// Stand-in for the Extended WPF Toolkit's MaskedTextBox (Xceed.Wpf.Toolkit, not served), as Sms.Design's (047) XAML sets
// it: a TextBox that takes only what its Mask allows (0 a digit, 9 a digit or nothing, other characters as they stand).
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class MaskedTextBox : TextBox
    {
        public string Mask { get; set; }
        public bool AllowPrompt { get; set; }
        public bool AsciiOnly { get; set; }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);
            if (!e.Handled && !string.IsNullOrEmpty(Mask))
            {
                string text = Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, e.Text);
                e.Handled = !Fits(text);
            }
        }

        /// <summary>Whether text is a beginning of what the mask allows.</summary>
        public bool Fits(string text)
        {
            if (AsciiOnly && text.Any(c => c > 127))
                return false;
            if (text.Length > Mask.Length)
                return false;
            for (int i = 0; i < text.Length; i++)
            {
                char m = Mask[i];
                if ((m == '0' || m == '9') ? !char.IsDigit(text[i]) : text[i] != m)
                    return false;
            }
            return true;
        }
    }
}
