// The texts Sms.DAL asks for by key (no first-commit file holds them): the one TelegramCalbevan shows when Telegram asks
// to wait before sending again ({0} hours, {1} minutes, {2} seconds).
using System.Collections.Generic;

namespace Sms.DAL
{
    internal static class Lang
    {
        private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
        {
            { "Message_pleasewaitaftersomehours", "Telegram allows no more messages now: please wait {0} hours, {1} minutes and {2} seconds." },
        };

        public static string Get(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
