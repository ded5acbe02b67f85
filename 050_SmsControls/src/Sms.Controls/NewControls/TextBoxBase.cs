/*
 * A WPF TextBox subclass that filters typed input to digits and, optionally, a single decimal
 * point. It moves focus with the Enter, Down and Up keys, and moves focus onward once MaxLength is
 * reached. It calls ShowKeyboard when focus is gained and lost, and substitutes ReplacementText
 * for ReplacedText in typed input. The preview handlers run before the base TextBox inserts text
 * or handles a key, so setting Handled there blocks the input.
 */
using System;
using System.Linq;
using Sms.Common.Utilities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Sms.Controls.MyUserControl
{
    public class TextBoxBase : TextBox
    {
        #region -Properties

        #region Dependency Properties
        public static readonly DependencyProperty ImagesProperty = DependencyProperty.Register("Images", typeof(ImageSource), typeof(TextBoxBase), new PropertyMetadata(null));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(TextBoxBase), new PropertyMetadata(null));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(TextBoxBase), new PropertyMetadata(null));
        /// <summary>
        /// Defaults to true.
        /// </summary>
        public static readonly DependencyProperty AutoSelectTextProperty = DependencyProperty.Register("AutoSelectText", typeof(bool),
            typeof(TextBoxBase), new UIPropertyMetadata(true));
        public bool AutoSelectText
        {
            get { return (bool)GetValue(AutoSelectTextProperty); }
            set { SetValue(AutoSelectTextProperty, value); }
        }
        /// <summary>
        /// Static, so one setting applies to every TextBoxBase instance; the focus handlers read it
        /// on each focus change.
        /// </summary>
        public static bool ShowKeyboardText { get; set; }

        /// <summary>
        /// A plain CLR property rather than a dependency property, so it can be set directly but
        /// cannot be the target of a binding or style setter.
        /// </summary>
        public bool NumberType { get; set; }

        public bool DecimalType { get; set; }
        #endregion

        #region CLR Properties

        public ImageSource Images
        {
            get { return (ImageSource)GetValue(ImagesProperty); }
            set { SetValue(ImagesProperty, value); }
        }
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        #region WorkingEnterLikeTab
        /// <summary>
        /// Defaults to false and only matters while AcceptsReturn is false; see OnPreviewKeyDown.
        /// </summary>
        public static readonly DependencyProperty WorkingEnterLikeTabProperty = DependencyProperty.Register("WorkingEnterLikeTab", typeof(bool), typeof(TextBoxBase), new PropertyMetadata(false));
        public bool WorkingEnterLikeTab
        {
            get { return (bool)GetValue(WorkingEnterLikeTabProperty); }
            set { SetValue(WorkingEnterLikeTabProperty, value); }
        }
        #endregion
        #endregion
        #endregion
        static TextBoxBase()
        {
            // Makes WPF look up a default style keyed by TextBoxBase instead of inheriting the
            // TextBox style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxBase), new FrameworkPropertyMetadata(typeof(TextBoxBase)));
        }



        #region -Methods
        private const string ReplacedText = "<replaced-text>";
        private const string ReplacementText = "<replacement-text>";

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (ShowKeyboardText)
            {
                ShowKeyboard.ShowKeyboards(true);

            }
        }
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            bool temp = ShowKeyboardText;
            if (temp)
            {
                ShowKeyboard.CloseKeyboards();
            }
        }

        protected override void OnGotMouseCapture(MouseEventArgs e)
        {
            base.OnGotMouseCapture(e);
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonDown(e);
        }
        /// <summary>
        /// With NumberType set, whitespace is rejected. A "." passes only with DecimalType set and
        /// no dot already in Text. Any other input passes only if its last character is a digit:
        /// "7" passes, "x" is blocked.
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);
            if (NumberType)
            {
                if (e.Text.Trim() == "")
                {
                    e.Handled = true;
                    return;
                }
                // A second "." skips this return, and the digit check below then blocks it.
                if (DecimalType && e.Text == "." && !Text.Contains("."))
                {
                    return;
                }
                if (!char.IsDigit(e.Text, e.Text.Length - 1))
                {
                    e.Handled = true;
                }
            }
            // Numeric mode always returns here, so the substitution runs only for non-numeric
            // boxes whose input contains ReplacedText.
            if (!e.Text.Contains(ReplacedText) || NumberType)
            {
                return;
            }

            int position = SelectionStart;
            string str = "";
            if (Text.Length > 0)
            {
                // Holds the text from the caret to the end; any selected text is kept rather than
                // overwritten.
                str = Text.Substring(SelectionStart, Text.Length - SelectionStart);
            }
            // Splices the substituted input in at the caret. For example, Text "ab" with the caret
            // at 1 becomes "a" + the substituted input + "b".
            Text = Text.Substring(0, SelectionStart) + e.Text.Replace(ReplacedText, ReplacementText) + str;
            SelectionStart = position + 1;
            // Marks the input handled so the base TextBox does not also insert the unsubstituted
            // text.
            e.Handled = true;
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            #region navigation by Return Down Up

            // Gets the element with keyboard focus.
            UIElement elementWithFocus =
                System.Windows.Input.Keyboard.FocusedElement as UIElement;
            if (elementWithFocus != null)
            {
                // Enter acts like Tab only when AcceptsReturn is false and WorkingEnterLikeTab is
                // true. Down always moves to the next element and Up to the previous one. Handled
                // stops the caret from also moving.
                if ((!AcceptsReturn && WorkingEnterLikeTab && e.Key == Key.Return) ||
                    e.Key == Key.Down)
                {
                    var tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                    elementWithFocus.MoveFocus(tRequest);
                    e.Handled = true;
                }
                else if (e.Key == Key.Up)
                {
                    var tRequest = new TraversalRequest(FocusNavigationDirection.Previous);
                    elementWithFocus.MoveFocus(tRequest);
                    e.Handled = true;
                }
            }
            #endregion

            // Blocks a second decimal point typed with the numeric keypad key.
            if (DecimalType && Text.Contains(".") && e.Key == Key.Decimal)
            {
                e.Handled = true;
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            FrameworkElement ss;
            // A MaxLength of 0 means no limit, so the check is skipped.
            if (MaxLength > 0)
            {
                // With MaxLength 4, typing the fourth character moves focus to the next element.
                if (MaxLength == Text.Length)
                {
                    ss = e.OriginalSource as FrameworkElement;
                    e.Handled = true;

                    ss.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }
        #endregion
    }
}
