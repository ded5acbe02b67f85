using System;
using System.IO;
using System.Linq;
using System.Threading;
using Calbevan.Telegram.Core;
using Calbevan.Telegram.Core.Tools;
using Xunit;

namespace Calbevan.Telegram.Tests
{
    public class TelegramCoreTests
    {
        static void WaitFor(Func<bool> condition, string what)
        {
            // This polls up to 300 × 100 ms, about 30 s. The condition is checked once more for
            // the assertion, so a late success still passes.
            for (int i = 0; i < 300 && !condition(); i++)
                Thread.Sleep(100);
            Assert.True(condition(), "timed out waiting for " + what);
        }

        static void WaitFor(enTelegramAuthStatus status) => WaitFor(() => TelegramCore.AuthStatus == status, status.ToString());

        // The library's jobs in the order a program uses them, against the Telegram.Td stand-in's account.
        [Fact]
        public void ConnectLogInRefreshContactsSendMessageLogOutClose()
        {
            string database = Path.GetFullPath("database"), users = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Users.xml");
            // The test starts from an empty database folder and no Users.xml. The later
            // File.Exists(users) wait and the check after LogOut depend on this run creating the
            // file.
            if (Directory.Exists(database))
                Directory.Delete(database, true);
            Directory.CreateDirectory(database);
            File.Delete(users);
            // The contact line is tab-separated: Id, phone, first and last name. Id 42 is what the
            // contact, message and chat checks look for.
            File.WriteAllText(Path.Combine(database, "contacts.txt"), "42\t989121234567\tAli\tRezaei\n");
            File.WriteAllText(Path.Combine(database, "password.txt"), "secret");   // this account has a password
            string lastError = null;
            // This is a static event, so the handler stays attached after the test. lastError
            // keeps only the latest message.
            TelegramCore.OnError += e => lastError = e.Error.Message;

            // Connect: the dispatcher turns TDLib's updates into the core's statuses.
            TelegramCore.ApiId = 12345;
            TelegramCore.ApiHash = "0123456789abcdef0123456789abcdef";
            TelegramCore.Connect();
            WaitFor(enTelegramAuthStatus.PhoneNeed);
            WaitFor(() => TelegramCore.Status == enTelegramStatus.Connected, "Connected");
            Assert.False(TelegramCore.IsReady);
            Assert.True(TelegramCore.Options.ContainsKey("ignore_sensitive_information_restrictions"));
            // Sending before the auth status reaches Ready throws.
            Assert.ThrowsAny<Exception>(() => TelegramCore.sendMessage("09121234567", "too early"));

            // Log in: phone, code (a wrong one first: TDLib's error reaches OnError, the status stays), the account's password.
            TelegramCore.SendAuthPhoneNumber("+989351112233", false);
            WaitFor(enTelegramAuthStatus.CodeNeed);
            string code = File.ReadAllText(Path.Combine(database, "code.txt"));
            // The code chosen always differs from the real one. If code.txt holds "99999", "11111"
            // is sent.
            TelegramCore.SendAuthCode(code == "99999" ? "11111" : "99999");
            WaitFor(() => lastError == "PHONE_CODE_INVALID", "the wrong code's error");
            // A rejected code leaves the status at CodeNeed, so the right code can be sent next
            // without a new phone number.
            Assert.Equal(enTelegramAuthStatus.CodeNeed, TelegramCore.AuthStatus);
            TelegramCore.SendAuthCode(code);
            WaitFor(enTelegramAuthStatus.PassNeed);
            TelegramCore.SendAuthPassword("secret");
            WaitFor(enTelegramAuthStatus.Ready);
            Assert.True(TelegramCore.IsReady);

            // Refresh contacts: the contact arrives in TDLib's phone format and is saved.
            TelegramCore.RefreshContacts();
            WaitFor(() => TelegramCore.Users.Any(u => u.Id == 42), "the contact");
            // The stored number is in the 98 form, while the message below is sent to the local 0
            // form of the same number.
            Assert.Equal("989121234567", TelegramCore.Users.Single(u => u.Id == 42).PhoneNumber);
            WaitFor(() => File.Exists(users), "Users.xml");

            // Send a message to a phone number written the local way.
            TelegramCore.sendMessage("09121234567", "Salam");
            // Exactly one line "42\tSalam" must be present. It shows the local number reached
            // contact 42 and only one message went out.
            string messages = Path.Combine(database, "messages.txt");
            WaitFor(() => File.Exists(messages) && File.ReadAllText(messages) == "42\tSalam" + Environment.NewLine, "the sent message");
            WaitFor(() => TelegramCore.Chats.Any(c => c.Id == 42), "the chat");
            // A number that matches no contact throws.
            Assert.ThrowsAny<Exception>(() => TelegramCore.sendMessage("09120000000", "nobody"));

            // Log out: the session files go, TDLib closes and the core starts a new client that waits for a phone number.
            TelegramCore.LogOut();
            // Users.xml is already gone when LogOut returns. The new client's PhoneNeed comes
            // later.
            Assert.False(File.Exists(users));
            WaitFor(enTelegramAuthStatus.PhoneNeed);
            Assert.False(TelegramCore.IsReady);

            // An account without a password logs in with phone and code.
            File.Delete(Path.Combine(database, "password.txt"));
            TelegramCore.SendAuthPhoneNumber("+989351112233", false);
            WaitFor(enTelegramAuthStatus.CodeNeed);
            TelegramCore.SendAuthCode(File.ReadAllText(Path.Combine(database, "code.txt")));
            WaitFor(enTelegramAuthStatus.Ready);

            // Close.
            TelegramCore.Close();
            // Close resets AuthStatus to None before it returns.
            Assert.Equal(enTelegramAuthStatus.None, TelegramCore.AuthStatus);
            TelegramCore.Dispose();
        }

        [Fact]
        public void NormalizePhoneNumberKeepsTheLastTenDigitsOfAMobileNumber()
        {
            // All three forms keep the last ten digits behind a 0: "+989121234567" becomes
            // "9121234567", then "09121234567".
            Assert.Equal("09121234567", StringFormat.NormalizePhoneNumber("+989121234567"));
            Assert.Equal("09121234567", StringFormat.NormalizePhoneNumber("09121234567"));
            Assert.Equal("09121234567", StringFormat.NormalizePhoneNumber("9121234567"));
            // A landline number and a number shorter than ten digits are both refused. The
            // exception is matched by its type name.
            Assert.Equal("PhoneFormatException", Record.Exception(() => StringFormat.NormalizePhoneNumber("02112345678")).GetType().Name);
            Assert.Equal("PhoneFormatException", Record.Exception(() => StringFormat.NormalizePhoneNumber("912123")).GetType().Name);
        }
    }
}
