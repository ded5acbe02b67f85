using System;
using System.Globalization;

namespace Calbevan.Feature.Scale.TozinLabel.Requires
{
    public static class ScaleDateTime
    {
        #region Constructors (3) 

        /// <summary>
        /// Accepts only the exact pattern "yy/MM/dd HH:mm:ss", read with the fa-IR culture. Any
        /// other input, including null, yields the fallback below, which callers cannot tell apart
        /// from a real value.
        /// </summary>
        public static DateTime GetDateTime(string CalmeniaDateTime)
        {
            try
            {
                CultureInfo _Culture = new CultureInfo("fa-IR");

                // اگر فرمت تاریخ مانند نقل شده در زیر نباشد
                // یک خطای تبدیل فرمت ایجاد می شود

                return DateTime.ParseExact(CalmeniaDateTime, "yy/MM/dd HH:mm:ss", _Culture);
            }
            catch
            {
            }

            // Fallback for unparsable input: midnight on day 1 of month 1, year 2000.
            int second = 0;
            int minute = 0;
            int hour = 0;
            int day = 1;
            int month = 1;

            return new DateTime(2000, month, day, hour, minute, second);
        }

        /// <summary>
        /// Date and time are joined with one space and parsed with the current culture. Any failure
        /// gives the same fallback as the single-string overload.
        /// </summary>
        public static DateTime GetDateTime(string CalmeniaDate, string CalmeniaTime)
        {
            try
            {
                return Convert.ToDateTime(string.Format("{0} {1}", CalmeniaDate, CalmeniaTime));
            }
            catch
            {
            }

            int second = 0;
            int minute = 0;
            int hour = 0;
            int day = 1;
            int month = 1;

            return new DateTime(2000, month, day, hour, minute, second);
        }

        #endregion Constructors 

        #region Methods (2) 

        // Public Methods (2) 

        /// <summary>
        /// تاریخ باید به صورت میلادی ارائه شود
        /// این متد تاریخ میلادی تقاضا شده را به تاریخ قرینه ترازو تبدیل می کند
        /// </summary>
        public static string GetCalmeniaDate(DateTime datetime)
        {
            // Formats with the current thread culture, so '/' becomes that culture's date
            // separator and its calendar decides the numbers.
            return datetime.ToString("yyyy/MM/dd");
        }

        /// <summary>
        /// این متد زمان ارائه شده را به قرایر زمان مانند ترازو کارین تبدیل می کند
        /// </summary>
        public static string GetCalmeniaTime(DateTime datetime)
        {
            return datetime.ToString("HH:mm");
        }

        #endregion Methods 
    }
}
