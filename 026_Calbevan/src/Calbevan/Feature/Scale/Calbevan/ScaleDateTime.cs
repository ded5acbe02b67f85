/*
 * Converts between scale date-time strings and DateTime; both parsers return 2000-01-01 00:00:00
 * instead of throwing when the text can't be parsed.
 */
using System;
using System.Globalization;

namespace Calbevan.Feature.Scale.Calbevan.Requires
{
    public static class ScaleDateTime
    {
        /// <summary>
        /// Expects exactly the pattern "yy/MM/dd HH:mm:ss" under fa-IR culture rules, e.g.
        /// "92/05/23 18:11:00".
        /// </summary>
        public static DateTime GetDateTime(string CalmeniaDateTime)
        {
            try
            {
                CultureInfo ci = new CultureInfo("fa-IR");
                return DateTime.ParseExact(CalmeniaDateTime, "yy/MM/dd HH:mm:ss", ci);
            }
            catch
            { }
            int second = 0;
            int minut = 0;
            int hour = 0;
            int day = 1;
            int month = 1;
            return new DateTime(2000, month, day, hour, minut, second);
        }
        /// <summary>
        /// GetDateTime
        /// </summary>
        /// <param name="CalmeniaDate">ex: 1392/05/23</param>
        /// <param name="CalmeniaTime">ex: 18:11</param>
        public static DateTime GetDateTime(string CalmeniaDate, string CalmeniaTime)
        {
            try
            {
                // Date and time are joined with a space and parsed by invariant-culture rules.
                return Convert.ToDateTime($"{CalmeniaDate} {CalmeniaTime}", CultureInfo.InvariantCulture);
            }
            catch
            { }
            int second = 0;
            int minut = 0;
            int hour = 0;
            int day = 1;
            int month = 1;
            return new DateTime(2000, month, day, hour, minut, second);
        }
        public static string GetCalmeniaDate(DateTime datetime)
        {
            // In a custom format, "/" and ":" become the current culture's date and time
            // separators, and the current culture's calendar is used.
            return datetime.ToString("yyyy/MM/dd");
        }
        public static string GetCalmeniaTime(DateTime datetime)
        {
            return datetime.ToString("HH:mm");
        }
    }
}
