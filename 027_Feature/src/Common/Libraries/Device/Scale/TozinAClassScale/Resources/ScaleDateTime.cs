/*
 * Converts between DateTime values and the text forms used for the scale's clock. The two parsers
 * never throw: any failure returns the fixed fallback of year 2000, month 1, day 1 at midnight.
 */
using System;

using System.Globalization;

namespace Calbevan.Feature.Scale.TozinAClass.Requires
{
    public static class ScaleDateTime
    {
        #region Get from WeightScale

        #region DateTime

        public static DateTime GetDateTime(string TozinAClassDateTime)
        {
            try
            {
                // ParseExact reads the fields in the fa-IR culture's calendar, and that calendar's
                // rules expand the two-digit yy year.
                CultureInfo culture = new CultureInfo("fa-IR");
                return
                    DateTime.ParseExact(TozinAClassDateTime, "yy/MM/dd HH:mm:ss", culture);
            }
            catch
            { }

            // Any parse error lands here, including one from a null string.
            int TozinAClassSecond = 0;
            int TozinAClassMinut = 0;
            int TozinAClassHour = 0;
            int TozinAClassDay = 1;
            int TozinAClassMonth = 1;

            return new DateTime(2000, TozinAClassMonth, TozinAClassDay, TozinAClassHour, TozinAClassMinut, TozinAClassSecond);
        }

        public static DateTime GetDateTime(string TozinAClassDate, string TozinAClassTime)
        {
            try
            {
                // Date and time are joined with one space and parsed with invariant culture, so a
                // date part and a time part such as "14:30" become "<date> 14:30".
                return Convert.ToDateTime(string.Format("{0} {1}", TozinAClassDate, TozinAClassTime),
                    CultureInfo.InvariantCulture);
            }
            catch
            { }

            int TozinAClassSecond = 0;
            int TozinAClassMinut = 0;
            int TozinAClassHour = 0;
            int TozinAClassDay = 1;
            int TozinAClassMonth = 1;

            return new DateTime(2000, TozinAClassMonth, TozinAClassDay, TozinAClassHour, TozinAClassMinut, TozinAClassSecond);
        }

        public static string GetTozinAClassDate(DateTime datetime)
        {
            // The / in the format is replaced by the current culture's date separator, so the
            // output depends on the thread's culture.
            return datetime.ToString("yyyy/MM/dd");
        }

        public static string GetTozinAClassTime(DateTime datetime)
        {
            // Seconds are dropped; only hours (00-23) and minutes are written.
            return datetime.ToString("HH:mm");
        }
        #endregion DateTime

        #endregion Get from WeightScale
    }
}
