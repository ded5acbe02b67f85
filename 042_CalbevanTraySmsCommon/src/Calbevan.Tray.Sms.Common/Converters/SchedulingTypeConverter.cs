/*
 * WPF binding converter that turns a scheduling type number into display text taken from the
 * application's resources. Convert returns a fixed fallback text for null and for numbers it does
 * not list. ConvertBack always throws, so a binding that uses it must be one-way.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using Calbevan.Tray.Sms.Common;

namespace Calbevan.Tray.Sms.Common.Converters
{
    public class SchedulingTypeConverter:IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Fallback text, returned for null and for any number other than the four scheduling
            // types, e.g. 7.
            string description = "نامشخص";
            if (value == null)
                return description;
            else
            {
                // The value is turned into a 16-bit integer before matching, so a boxed int or a
                // numeric string works. Non-numeric text or a number outside the short range
                // throws instead of falling back.
                switch (System.Convert.ToInt16(value))
                {
                    case (short)enumSchedulingType.OnlyThis:
                        // FindResource throws if the key is missing. For example, value 2 matches
                        // Weekly and returns the text stored under StringCustomSchedulingWeekly.
                        description = Application.Current.FindResource("StringCustomSchedulingOnlyThis").ToString();
                                          
                        break;
                    case (short)enumSchedulingType.Daily:
                        description = Application.Current.FindResource("StringCustomSchedulingDaily").ToString();
                                           
                        break;
                    case (short)enumSchedulingType.Weekly:
                        description = Application.Current.FindResource("StringCustomSchedulingWeekly").ToString();
                                         
                        break;
                    case (short)enumSchedulingType.Monthly:
                        description = Application.Current.FindResource("StringCustomSchedulingMonthly").ToString();
                                   
                        break;
                    default:
                        break;

                }
                return description;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
