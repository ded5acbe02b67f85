// Stand-in for FarsiLibrary.Utils (not served): a date in the Persian (Shamsi) calendar, built on System.Globalization.PersianCalendar.
using System;
using System.Globalization;

namespace FarsiLibrary.Utils
{
    public class PersianDate
    {
        private static readonly PersianCalendar calendar = new PersianCalendar();
        private readonly DateTime date;

        public PersianDate(DateTime date)
        {
            this.date = date;
        }

        /// <summary> Writes the Persian year, month and day in place of yyyy, MM and dd </summary>
        public string ToString(string format, IFormatProvider provider)
        {
            return format
                .Replace("yyyy", calendar.GetYear(date).ToString("0000", provider))
                .Replace("MM", calendar.GetMonth(date).ToString("00", provider))
                .Replace("dd", calendar.GetDayOfMonth(date).ToString("00", provider));
        }
    }

    public static class PersianDateExtensions
    {
        public static PersianDate ToPersianDate(this DateTime date)
        {
            return new PersianDate(date);
        }
    }
}
