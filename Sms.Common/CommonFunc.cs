// Sms.Common.CommonFunc: the shared helpers of the Payamak programs (no first-commit file holds them), written from
// their callers in 047, 051 and 053: Persian (Shamsi) dates "yyyy/MM/dd", mobile numbers, SMS parts, Persian letters.
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Calbevan.Loger;

namespace Sms.Common
{
    public static partial class CommonFunc
    {
        private static readonly Random random = new Random();

        public static string MiladiToShamsi(DateTime date)
        {
            PersianCalendar pc = new PersianCalendar();
            return pc.GetYear(date).ToString("0000") + "/" + pc.GetMonth(date).ToString("00") + "/" + pc.GetDayOfMonth(date).ToString("00");
        }

        /// <summary>"yyyy/MM/dd" Shamsi to the Miladi date.</summary>
        public static DateTime ShamsiToMiladi(this string shamsi)
        {
            string[] parts = shamsi.Split('/');
            return new PersianCalendar().ToDateTime(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), 0, 0, 0, 0);
        }

        /// <summary>Digits only, Persian and Arabic digits as Latin ones.</summary>
        public static string FilterNumber(string number)
        {
            if (number == null)
                return "";
            StringBuilder sb = new StringBuilder();
            foreach (char c in number)
            {
                if (c >= '\u06F0' && c <= '\u06F9') sb.Append((char)('0' + c - '\u06F0'));
                else if (c >= '\u0660' && c <= '\u0669') sb.Append((char)('0' + c - '\u0660'));
                else if (c >= '0' && c <= '9') sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>A mobile number as 09xxxxxxxxx (from +98…, 0098…, 98…, 9… or 09…); other numbers as their digits.</summary>
        public static string NormalMobileNumber(string mobile)
        {
            string n = FilterNumber(mobile);
            if (n.StartsWith("0098")) n = n.Substring(4);
            else if (n.StartsWith("98") && n.Length == 12) n = n.Substring(2);
            if (n.StartsWith("9") && n.Length == 10) n = "0" + n;
            return n;
        }

        public static bool ValidMobileNumber(string mobile)
        {
            return Regex.IsMatch(NormalMobileNumber(mobile), @"^09\d{9}$");
        }

        /// <summary>The device code of the queue and sent tables: "W" web service, "M" GSM modem, "T" Telegram.</summary>
        public static string ConvertEnumDeviceTypeToDbDeviceType(enumSendMessageDeviceType device)
        {
            switch (device)
            {
                case enumSendMessageDeviceType.Modem: return "M";
                case enumSendMessageDeviceType.Telegram: return "T";
                default: return "W";
            }
        }

        /// <summary>"HH:mm", the time of a scheduled message.</summary>
        public static string GetHourAndMinuteNormalStringFormat(int hour, int minute)
        {
            return hour.ToString("00") + ":" + minute.ToString("00");
        }

        public static int GetHour(string time)
        {
            return int.Parse(time.Split(':')[0]);
        }

        public static int GetMinute(string time)
        {
            return int.Parse(time.Split(':')[1]);
        }

        /// <summary>The price of one SMS part from the settings (FASMSCost), when the gateway is not asked.</summary>
        public static int GetCostOfUnitMessageOffline()
        {
            int cost;
            int.TryParse(Settings.Default.FASMSCost, out cost);
            return cost;
        }

        /// <summary>A number from "from" to "to", both included.</summary>
        public static long GetLongRandom(long from, long to, Random random)
        {
            byte[] bytes = new byte[8];
            random.NextBytes(bytes);
            ulong range = (ulong)(to - from) + 1;
            return range == 0 ? from + BitConverter.ToInt64(bytes, 0) : from + (long)(BitConverter.ToUInt64(bytes, 0) % range);
        }

        public static bool IsNumber(string text)
        {
            return !string.IsNullOrEmpty(text) && text.All(char.IsDigit);
        }

        public static bool ValidEmail(string email)
        {
            return !string.IsNullOrEmpty(email) && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        /// <summary>Arabic Yeh and Kaf as the Persian letters, so texts compare equal whatever keyboard typed them.</summary>
        public static string EditCharacters(string text)
        {
            if (text == null)
                return null;
            return text.Replace('\u064A', '\u06CC').Replace('\u0649', '\u06CC').Replace('\u0643', '\u06A9');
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

        public static void SaveLog(string text)
        {
            Log.Instance.WriteNew(LogMesssageType.Info, text);
        }

        private static byte[] Key(bool useHashing)
        {
            byte[] key = Encoding.UTF8.GetBytes("Sms.Common.Calbevan.Payamak");
            if (useHashing)
                using (MD5 md5 = MD5.Create())
                    return md5.ComputeHash(key);
            return key.Take(24).ToArray();
        }

        /// <summary>Passwords are kept in the settings as Base64 TripleDES text.</summary>
        public static string Encrypt(string text, bool useHashing)
        {
            using (TripleDES des = TripleDES.Create())
            {
                des.Key = Key(useHashing);
                des.Mode = CipherMode.ECB;
                des.Padding = PaddingMode.PKCS7;
                byte[] data = Encoding.UTF8.GetBytes(text ?? "");
                return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string Decrypt(string text, bool useHashing)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            using (TripleDES des = TripleDES.Create())
            {
                des.Key = Key(useHashing);
                des.Mode = CipherMode.ECB;
                des.Padding = PaddingMode.PKCS7;
                byte[] data = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}
