// Stand-in for the Extended WPF Toolkit's MaskedTextBox (Xceed.Wpf.Toolkit, not served), as Sms.Design's (047) XAML sets
// it: a TextBox that shows its Mask with the prompt character '_' in each place still to be typed (0 a digit, 9 a digit
// or nothing, other characters as they stand), puts what is typed in the next such place, and gives in Value what was
// typed with the mask's other characters (no prompts).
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
        public const char PromptChar = '_';

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(MaskedTextBox));

        private string mask;

        public string Mask
        {
            get { return mask; }
            set
            {
                mask = value;
                if (string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(mask))
                    Text = new string(mask.Select(m => Editable(m) ? PromptChar : m).ToArray());
            }
        }

        public bool AllowPrompt { get; set; }
        public bool AsciiOnly { get; set; }

        /// <summary>What was typed with the mask's other characters, without the prompts.</summary>
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static bool Editable(char m)
        {
            return m == '0' || m == '9';
        }

        private bool Free(int i)
        {
            return i < Text.Length && i < mask.Length && Editable(mask[i]);
        }

        // The typed character replaces the prompt of the next place to be typed (the TextBox puts it over the selection).
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);
            if (e.Handled || string.IsNullOrEmpty(mask) || string.IsNullOrEmpty(e.Text))
                return;
            int i = SelectionStart;
            while (i < mask.Length && !Free(i))
                i++;
            bool fits = i < mask.Length && char.IsDigit(e.Text[0]) && (!AsciiOnly || e.Text[0] < 128);
            if (fits)
                Select(i, 1);
            e.Handled = !fits;
        }

        // Erasing puts the prompt back in the place erased.
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Handled || string.IsNullOrEmpty(mask) || (e.Key != Key.Back && e.Key != Key.Delete))
                return;
            int i = e.Key == Key.Back ? SelectionStart - 1 : SelectionStart;
            while (i >= 0 && i < mask.Length && !Free(i))
                i += e.Key == Key.Back ? -1 : 1;
            if (i >= 0 && i < mask.Length)
            {
                Text = Text.Remove(i, 1).Insert(i, PromptChar.ToString());
                CaretIndex = e.Key == Key.Back ? i : i + 1;
            }
            e.Handled = true;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            SetCurrentValue(ValueProperty, Text.Replace(PromptChar.ToString(), ""));
        }
    }
}
