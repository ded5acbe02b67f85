// CommonFunc: the helpers the service's SMS data layer (043) and SMS worker (041) call; no first-commit file holds them.
// Written from their callers: Persian (Shamsi) dates "yyyy/MM/dd" as the SMS tables keep them, mobile numbers, the
// device codes of the queue ("W" web service, "M" modem, "T" Telegram), SMS parts, Persian letters. What the Payamak
// programs do the same way (dates, parts, letters, the SMSSetting rows' passwords) is Sms.Common's CommonFunc.
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Calbevan.Tray.Sms.Common
{
    public static class CommonFunc
    {
        public static string MiladiToShamsi(DateTime date) => global::Sms.Common.CommonFunc.MiladiToShamsi(date);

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

        public static bool IsNumber(string text) => global::Sms.Common.CommonFunc.IsNumber(text);

        public static bool ValidEmail(this string email) => global::Sms.Common.CommonFunc.ValidEmail(email);

        public static string EditCharacters(string text) => global::Sms.Common.CommonFunc.EditCharacters(text);

        public static int PartOfSMS(string text) => global::Sms.Common.CommonFunc.PartOfSMS(text);

        public static string RandomAnswer(string answers) => global::Sms.Common.CommonFunc.RandomAnswer(answers);

        /// <summary>The settings' passwords, as the Payamak programs keep them.</summary>
        public static string Decrypt(string text, bool useHashing) => global::Sms.Common.CommonFunc.Decrypt(text, useHashing);
    }
}
