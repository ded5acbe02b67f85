// CommonFunc: the helpers the service's SMS data layer (043) and SMS worker (041) call; no first-commit file holds them.
// Written from their callers: Persian (Shamsi) dates "yyyy/MM/dd" as the SMS tables keep them, mobile numbers, the
// device codes of the queue ("W" web service, "M" modem, "T" Telegram), SMS parts, Persian letters. The settings these
// programs share with the Payamak programs (SMSSetting rows) are read as Sms.Common reads them (Decrypt).
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Calbevan.Tray.Sms.Common
{
    public static class CommonFunc
    {
        private static readonly Random random = new Random();

        public static string MiladiToShamsi(DateTime date)
        {
            PersianCalendar pc = new PersianCalendar();
            return pc.GetYear(date).ToString("0000") + "/" + pc.GetMonth(date).ToString("00") + "/" + pc.GetDayOfMonth(date).ToString("00");
        }

        /// <summary>A mobile number as 09xxxxxxxxx (from +98…, 0098…, 98…, 9… or 09…, Persian digits too); other numbers as their digits.</summary>
        public static string NormalMobileNumber(string mobile)
        {
            string n = new string((mobile ?? "").Select(c => c >= '\u06F0' && c <= '\u06F9' ? (char)('0' + c - '\u06F0') : c).Where(char.IsDigit).ToArray());
            if (n.StartsWith("0098")) n = n.Substring(4);
            else if (n.StartsWith("98") && n.Length == 12) n = n.Substring(2);
            if (n.StartsWith("9") && n.Length == 10) n = "0" + n;
            return n;
        }

        public static bool ValidMobileNumber(string mobile)
        {
            return Regex.IsMatch(NormalMobileNumber(mobile), @"^09\d{9}$");
        }

        public static string ConvertEnumDeviceTypeToDbDeviceType(enumSendMessageDeviceType device)
        {
            switch (device)
            {
                case enumSendMessageDeviceType.GsmModem: return "M";
                case enumSendMessageDeviceType.Telegram: return "T";
                default: return "W";
            }
        }

        public static enumSendMessageDeviceType ConvertDbDeviceTypeToEnumDeviceType(string device)
        {
            switch ((device ?? "").ToUpper())
            {
                case "M": return enumSendMessageDeviceType.GsmModem;
                case "T": return enumSendMessageDeviceType.Telegram;
                default: return enumSendMessageDeviceType.Web;
            }
        }

        public static bool IsNumber(string text)
        {
            return !string.IsNullOrEmpty(text) && text.All(char.IsDigit);
        }

        public static bool ValidEmail(this string email)
        {
            return !string.IsNullOrEmpty(email) && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        /// <summary>Arabic Yeh and Kaf as the Persian letters, so texts compare equal whatever keyboard typed them.</summary>
        public static string EditCharacters(string text)
        {
            return text?.Replace('\u064A', '\u06CC').Replace('\u0649', '\u06CC').Replace('\u0643', '\u06A9');
        }

        /// <summary>Number of SMS parts of a text: 160/153 characters a part in the GSM alphabet, 70/67 in Unicode.</summary>
        public static int PartOfSMS(string text)
        {
            if (string.IsNullOrEmpty(text))
                return 0;
            bool unicode = text.Any(c => c > 127);
            int single = unicode ? 70 : 160;
            int part = unicode ? 67 : 153;
            return text.Length <= single ? 1 : (text.Length + part - 1) / part;
        }

        /// <summary>One of the answers of an auto-answer (one a line, or separated by ';'), picked at random.</summary>
        public static string RandomAnswer(string answers)
        {
            string[] items = (answers ?? "").Split(new[] { '\r', '\n', ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (items.Length == 0)
                return "";
            lock (random)
                return items[random.Next(items.Length)];
        }

        /// <summary>Passwords are kept in the settings as Base64 TripleDES text.</summary>
        public static string Decrypt(string text, bool useHashing)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            byte[] key = Encoding.UTF8.GetBytes("Sms.Common.Calbevan.Payamak");
            using (MD5 md5 = MD5.Create())
            using (TripleDES des = TripleDES.Create())
            {
                des.Key = useHashing ? md5.ComputeHash(key) : key.Take(24).ToArray();
                des.Mode = CipherMode.ECB;
                des.Padding = PaddingMode.PKCS7;
                byte[] data = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}
