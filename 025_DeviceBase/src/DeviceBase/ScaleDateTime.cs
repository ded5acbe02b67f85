// Calmenia clock text (missing from the first commit; the copies in 024/026/027/028 are the model, here with a 24-hour "HH",
// as the scale's clock runs to 23:59).
using System;
using System.Globalization;

namespace Calbevan.Feature.Scale.Calmenia
{
    public static class ScaleDateTime
    {
        public static DateTime GetDateTime(string CalmeniaDateTime)
        {
            try
            {
                CultureInfo ci = new CultureInfo("fa-IR");
                return DateTime.ParseExact(CalmeniaDateTime, "yy/MM/dd HH:mm:ss", ci);
            }
            catch
            { }
            return new DateTime(2000, 1, 1, 0, 0, 0);
        }
    }
}
