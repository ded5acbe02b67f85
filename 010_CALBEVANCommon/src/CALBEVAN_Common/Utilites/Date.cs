using System;
using System.Globalization;
using FarsiLibrary.Utils;

namespace Calbevan.Common.Utilites
{
    public static class Date
    {
        /// <summary>
        /// Convert a miladi date to a shamsi date string
        /// </summary>
        public static string MiladiToShamsi(DateTime date, string Format = "yyyy/MM/dd")
        {
            // A fixed en-US culture keeps digits and format output independent of the thread's
            // current culture.
            var ci = CultureInfo.CreateSpecificCulture("en-US");
            return date.ToPersianDate().ToString(Format, ci);
        }
    }
}
