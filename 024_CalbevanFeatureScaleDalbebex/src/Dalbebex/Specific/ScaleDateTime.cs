/*
 * Converts between the device's date-time strings and DateTime. Either parser returns midnight, 1
 * January 2000, on any parse error, including null input, so callers cannot tell a bad string from
 * that date.
 */
using System;
using System.Globalization;

namespace Calbevan.Feature.Scale.Dalbebex.Requires
{
    public static class ScaleDateTime
    {
        public static DateTime GetDateTime(String DateTimeDevice)
        {
            try
            {
                CultureInfo culture = new CultureInfo("fa-IR");
                // The text must match this exact shape, with a two-digit year; separators and
                // calendar follow fa-IR.
                return DateTime.ParseExact(DateTimeDevice, "yy/MM/dd HH:mm:ss", culture);
            }
            catch { }

            int Sec = 00;
            int Min = 00;
            int Hour = 00;
            int Day = 01;
            int month = 01;
            return new DateTime(2000, month, Day, Hour, Min, Sec);
        }

        public static DateTime GetDateTime(String DeviceDate, String DeviceTime)
        {
            try
            {
                // Date and time are joined with one space and parsed under invariant culture
                // rules.
                return Convert.ToDateTime(String.Format("{0} {1}", DeviceDate, DeviceTime), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }

            int Sec = 00;
            int Min = 00;
            int Hour = 00;
            int Day = 01;
            int month = 01;
            return new DateTime(2000, month, Day, Hour, Min, Sec);
        }

        public static String GetDeviceDate(DateTime datetime)
        {
            // No provider is given, so '/' becomes the current culture's date separator.
            return datetime.ToString("yyyy/MM/dd");
        }

        public static String GetDeviceTime(DateTime datetime)
        {
            // This gives a 24-hour clock, and seconds are dropped.
            return datetime.ToString("HH:mm");
        }
    }
}
