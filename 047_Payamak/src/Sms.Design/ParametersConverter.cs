// Missing from the first commit: the converter of the MultiBinding that hands a command its values as one object[]
// (SendVoiceMessage: the voice message, the numbers and the message's title, as SendCommandWithWeb reads them).
using System;
using System.Globalization;
using System.Windows.Data;

namespace Sms.Design
{
    public class ParametersConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.Clone();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
