// Sms.Common.Converters (no first-commit file holds them): the texts Sms.Design prints for a queued or sent message's
// error bit (SMSQueue.ErrorBit), kind (RemType, enumSendMessageMode) and device ("W", "M", "T").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Sms.Common.Converters
{
    /// <summary>
    /// Only a boxed true gives the send-error text; false, null and any value that is not a bool
    /// all give the in-queue text, so an unset error bit reads as a message still waiting.
    /// </summary>
    public class ErrorBitConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? "خطا در ارسال" : "در صف ارسال";
        }

        /// <summary>
        /// Throws NotSupportedException, so this converter, like the other two here, suits one-way
        /// bindings only; a two-way binding would throw when the view writes back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class RemTypeConverter : IValueConverter
    {
        /// <summary>
        /// Keyed by int, not by the byte enum, so a RemType value that arrives boxed as byte, short
        /// or int finds the same entry after Convert.ToInt32. Normal and Text share 0, so only one
        /// key is listed; a second entry with the same number would make the initializer throw when
        /// the type first loads.
        /// </summary>
        private static readonly Dictionary<int, string> texts = new Dictionary<int, string>
        {
            { (int)enumSendMessageMode.Normal, "عادی" },
            { (int)enumSendMessageMode.SendBirtDayMessages, "تبریک تولد" },
            { (int)enumSendMessageMode.GetEndMonthForLoan, "یادآور وام" },
            { (int)enumSendMessageMode.GetEndMonthForChargeMessage, "یادآور فاکتور" },
            { (int)enumSendMessageMode.GetEndMonthForcheck, "یادآور چک" },
            { (int)enumSendMessageMode.Scheduling, "زمان‌بندی شده" },
            { (int)enumSendMessageMode.Secretary, "پاسخگوی خودکار" },
            { (int)enumSendMessageMode.Matching, "مسابقه و نظرسنجی" },
            { (int)enumSendMessageMode.checkinbox, "انتقال پیام دریافتی" },
            { (int)enumSendMessageMode.Operation, "پیام عملیات" },
            { (int)enumSendMessageMode.FactorSale, "فاکتور فروش" },
            { (int)enumSendMessageMode.FactorBuy, "فاکتور خرید" },
            { (int)enumSendMessageMode.FactorReturnBuy, "برگشت از خرید" },
            { (int)enumSendMessageMode.FactorReceipt, "دریافت" },
            { (int)enumSendMessageMode.FactorExpence, "پرداخت" },
            { (int)enumSendMessageMode.RequestMessage, "پاسخ درخواست" },
            { (int)enumSendMessageMode.Voice, "پیام صوتی" },
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text;
            // An unknown number shows as its own digits: a RemType of 6 has no entry and prints
            // "6". A null value prints an empty string, while a non-numeric string makes ToInt32
            // throw.
            return value != null && texts.TryGetValue(System.Convert.ToInt32(value), out text) ? text : System.Convert.ToString(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class SendDeviceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The code is upper-cased first, so "m" and "M" both show the modem text. Null, a
            // non-string value, "W" and any other code fall through to the web-service text.
            switch ((value as string ?? "").ToUpper())
            {
                case "M": return "مودم";
                case "T": return "تلگرام";
                default: return "وب سرویس";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
