/*
 * Turns phone numbers into an 11-digit local form starting with "09", reporting every failure as
 * one exception type, and round-trips strings through UTF-8 or UTF-16 bytes.
 */
namespace Calbevan.Telegram.Core.Tools
{
    using System;
    using System.Text;
    using PhoneFormatErrors;
    using PhoneNumberErrors;

    public static class StringFormat
    {
        public static string NormalizePhoneNumber(string phoneNumber)
        {
            try
            {
                // Keeps the last ten characters, so a country prefix is dropped: "+989121234567"
                // gives "9121234567", then "09121234567".
                var nation = phoneNumber.Substring(phoneNumber.Length - 10, 10);
                // The throw makes this loop act as a single check that the tail starts with "9".
                while (!nation.StartsWith(string.Format("{0}", 9)))
                    throw new PhoneNumberException(string.Format("InvalidPhoneNumber: {0}", phoneNumber));
                nation = string.Concat("0",nation);
                return nation;
            }
            catch
            {
                // Null input, input under ten characters and the PhoneNumberException above all
                // land here as PhoneFormatException.
                throw new PhoneFormatException(string.Format("BadNormalizedPhoneNumber: {0}", phoneNumber));
            }
        }

        public static string UnicodeToUtf8(string value)
        {
            // Encoding to bytes and decoding again gives back the same text for well-formed
            // strings.
            var enc = new UTF8Encoding();
            var raw = value;
            var byt = enc.GetBytes(raw);
            var theResult = enc.GetString(byt);
            return theResult;
        }
        public static string UnicodeToUtf16(string value)
        {
            var enc = new UnicodeEncoding();
            var raw = value;
            var byt = enc.GetBytes(raw);
            var theResult = enc.GetString(byt);
            return theResult;
        }

    }
}
