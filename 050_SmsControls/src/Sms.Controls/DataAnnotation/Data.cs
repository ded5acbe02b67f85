// Missing from the first commit: the attached properties Sms.Design's (047) XAML sets on its input fields: the field's
// Persian name (FaName) and whether the view model's validation messages are translated for it.
using System.Windows;

namespace Sms.Controls.DataAnnotation
{
    public static class Data
    {
        public static readonly DependencyProperty FaNameProperty =
            DependencyProperty.RegisterAttached("FaName", typeof(string), typeof(Data), new PropertyMetadata(null));

        public static readonly DependencyProperty TranslateValidationRulesInVMProperty =
            DependencyProperty.RegisterAttached("TranslateValidationRulesInVM", typeof(bool), typeof(Data), new PropertyMetadata(false));

        public static string GetFaName(DependencyObject element) { return (string)element.GetValue(FaNameProperty); }
        public static void SetFaName(DependencyObject element, string value) { element.SetValue(FaNameProperty, value); }

        public static bool GetTranslateValidationRulesInVM(DependencyObject element) { return (bool)element.GetValue(TranslateValidationRulesInVMProperty); }
        public static void SetTranslateValidationRulesInVM(DependencyObject element, bool value) { element.SetValue(TranslateValidationRulesInVMProperty, value); }
    }
}
