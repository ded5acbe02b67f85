// Sms.Common.Utilities.WpfHelpers (no first-commit file holds it): the WPF helpers of Sms.Design, written from its callers.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Sms.Common.Utilities
{
    public static class WpfHelpers
    {
        /// <summary>Dims the main window while a dialog over it is open.</summary>
        public static void ShowOrHideOverlay(Window mainWindow, Window dialog)
        {
            if (mainWindow == null || mainWindow == dialog)
                return;
            mainWindow.Opacity = 0.5;
            dialog.Closed += (s, e) => mainWindow.Opacity = 1;
        }

        /// <summary>Enter in a form moves to its next field, as Tab does.</summary>
        public static void SendKeyToForm(FrameworkElement form)
        {
            form.PreviewKeyDown += EnterAsTab;
        }

        public static void RemoveKeyFromForm(FrameworkElement form)
        {
            form.PreviewKeyDown -= EnterAsTab;
        }

        private static void EnterAsTab(object sender, KeyEventArgs e)
        {
            var element = e.OriginalSource as UIElement;
            var textBox = e.OriginalSource as TextBox;
            if (e.Key != Key.Enter || element == null || e.OriginalSource is Button || (textBox != null && textBox.AcceptsReturn))
                return;
            e.Handled = element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                yield break;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                    yield return (T)child;
                foreach (T grandChild in FindVisualChildren<T>(child))
                    yield return grandChild;
            }
        }
    }
}
