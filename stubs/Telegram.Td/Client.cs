// Stand-in for Telegram.Td.Client of TDLib's .NET binding (Telegram.Td.dll over native TDLib; neither it nor Telegram's
// servers can be had here). It answers as a Telegram account kept on this machine would:
// - it starts logged out and moves through the authorization states as the phone number and the code are given;
//   the login code is "sent" by writing it to <DatabaseDirectory>/code.txt, as Telegram would send it by SMS;
// - it asks for a password after the code only when the account has one: the text of <DatabaseDirectory>/password.txt;
// - the account's contacts are the lines "userId<TAB>phone<TAB>firstName<TAB>lastName" of <DatabaseDirectory>/contacts.txt;
// - a sent message is stored as the line "chatId<TAB>text" in <DatabaseDirectory>/messages.txt;
// - requests that need a logged-in account get Error 401 until then. Nothing is kept between clients: each starts logged out.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telegram.Td.Api;

namespace Telegram.Td
{
    public interface ClientResultHandler
    {
        void OnResult(BaseObject @object);
    }

    public sealed class Client
    {
        readonly ClientResultHandler updatesHandler;
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Dictionary<long, Chat> chats = new Dictionary<long, Chat>();
        AuthorizationState state;
        string database, phone, code;
        User me;

        Client(ClientResultHandler updatesHandler)
        {
            this.updatesHandler = updatesHandler;
            queue.Add(() => SetState(new AuthorizationStateWaitTdlibParameters()));
        }

        public static Client Create(ClientResultHandler updatesHandler) => new Client(updatesHandler);

        public void Send(Function function, ClientResultHandler handler)
        {
            queue.Add(() =>
            {
                BaseObject result = Answer(function);
                if (handler != null)
                    handler.OnResult(result);
            });
        }

        // Handles the requests and sends the updates until the client is closed.
        public void Run()
        {
            while (!(state is AuthorizationStateClosed))
                queue.Take()();
        }

        /// <summary>
        /// Every function gets this error in this stub. TDLib's Execute instead answers the few
        /// functions it can run synchronously.
        /// </summary>
        public BaseObject Execute(Function function) => new Error(400, "The method can't be executed synchronously");

        void SetState(AuthorizationState newState)
        {
            state = newState;
            updatesHandler.OnResult(new UpdateAuthorizationState(newState));
        }

        BaseObject Answer(Function function)
        {
            switch (function)
            {
                case SetTdlibParameters f when state is AuthorizationStateWaitTdlibParameters:
                    if (f.Parameters.ApiId <= 0 || string.IsNullOrEmpty(f.Parameters.ApiHash))
                        return new Error(400, "Valid api_id and api_hash must be provided");
                    database = Path.GetFullPath(f.Parameters.DatabaseDirectory);
                    Directory.CreateDirectory(database);
                    SetState(new AuthorizationStateWaitEncryptionKey());
                    return new Ok();
                case CheckDatabaseEncryptionKey f when state is AuthorizationStateWaitEncryptionKey:
                    SetState(new AuthorizationStateWaitPhoneNumber());
                    updatesHandler.OnResult(new UpdateConnectionState(new ConnectionStateReady()));
                    return new Ok();
                case SetOption f:
                    updatesHandler.OnResult(new UpdateOption(f.Name, f.Value));
                    return new Ok();
                case SetAuthenticationPhoneNumber f when state is AuthorizationStateWaitPhoneNumber:
                    string digits = new string((f.PhoneNumber ?? "").Where(char.IsDigit).ToArray());
                    if (digits.Length < 10 || digits.Length > 15 || digits.Length + (f.PhoneNumber.StartsWith("+") ? 1 : 0) != f.PhoneNumber.Length)
                        return new Error(400, "PHONE_NUMBER_INVALID");
                    phone = digits;
                    code = new Random().Next(10000, 100000).ToString();
                    File.WriteAllText(Path.Combine(database, "code.txt"), code);
                    SetState(new AuthorizationStateWaitCode());
                    return new Ok();
                case CheckAuthenticationCode f when state is AuthorizationStateWaitCode:
                    if (f.Code != code)
                        return new Error(400, "PHONE_CODE_INVALID");
                    if (File.Exists(PasswordFile))
                        SetState(new AuthorizationStateWaitPassword());
                    else
                        LogIn();
                    return new Ok();
                case CheckAuthenticationPassword f when state is AuthorizationStateWaitPassword:
                    if (f.Password != File.ReadAllText(PasswordFile).TrimEnd('\r', '\n'))
                        return new Error(400, "PASSWORD_HASH_INVALID");
                    LogIn();
                    return new Ok();
                case LogOut f when state is AuthorizationStateReady:
                    SetState(new AuthorizationStateLoggingOut());
                    SetState(new AuthorizationStateClosing());
                    SetState(new AuthorizationStateClosed());
                    return new Ok();
                case Close f:
                    SetState(new AuthorizationStateClosing());
                    SetState(new AuthorizationStateClosed());
                    return new Ok();
                case Function f when !(state is AuthorizationStateReady):
                    return new Error(401, "Unauthorized");
                case SearchContacts f:
                    int[] found = Contacts().Where(u => (u.FirstName + " " + u.LastName).IndexOf(f.Query, StringComparison.OrdinalIgnoreCase) >= 0)
                        .Take(f.Limit).Select(u => u.Id).ToArray();
                    return new Users(found);
                case GetUser f:
                    return FindUser(f.UserId) ?? (BaseObject)new Error(404, "User not found");
                case GetChats f:
                    return new Chats(chats.Values.OrderByDescending(c => c.Order).ThenByDescending(c => c.Id)
                        .Where(c => c.Order < f.OffsetOrder || (c.Order == f.OffsetOrder && c.Id < f.OffsetChatId))
                        .Take(f.Limit).Select(c => c.Id).ToArray());
                case GetChat f:
                    // In this stub, GetChat also creates the private chat of a contact that has
                    // not been seen yet and announces it. In TDLib a chat must already be known,
                    // for instance through CreatePrivateChat.
                    if (!chats.ContainsKey(f.ChatId) && f.ChatId <= int.MaxValue && FindUser((int)f.ChatId) is User user)
                    {
                        // A private chat has the id of its user.
                        chats[user.Id] = new Chat { Id = user.Id, Title = (user.FirstName + " " + user.LastName).Trim(), Order = DateTime.UtcNow.Ticks };
                        updatesHandler.OnResult(new UpdateNewChat(chats[user.Id]));
                    }
                    return chats.TryGetValue(f.ChatId, out Chat chat) ? chat : (BaseObject)new Error(400, "Chat not found");
                case OpenChat f:
                    return chats.ContainsKey(f.ChatId) ? new Ok() : (BaseObject)new Error(400, "Chat not found");
                case SendMessage f:
                    if (!chats.ContainsKey(f.ChatId))
                        return new Error(400, "Chat not found");
                    if (!(f.InputMessageContent is InputMessageText text))
                        return new Error(400, "Unsupported message content");
                    File.AppendAllText(Path.Combine(database, "messages.txt"), f.ChatId + "\t" + text.Text.Text.Replace("\n", " ") + Environment.NewLine);
                    // This stub answers with an empty Message and sends no update for the new
                    // message, whereas TDLib returns the sent message and reports it through its
                    // updates.
                    return new Message();
                default:
                    return new Error(400, "Unexpected " + function.GetType().Name);
            }
        }

        string PasswordFile => Path.Combine(database, "password.txt");

        void LogIn()
        {
            // The logged-in account is always user 1, named "Me", whatever the phone number. TDLib
            // instead gets the account's user from Telegram.
            me = new User { Id = 1, PhoneNumber = phone, FirstName = "Me", HaveAccess = true };
            updatesHandler.OnResult(new UpdateUser(me));
            SetState(new AuthorizationStateReady());
        }

        User FindUser(int id) => id == me.Id ? me : Contacts().FirstOrDefault(u => u.Id == id);

        IEnumerable<User> Contacts()
        {
            string path = Path.Combine(database, "contacts.txt");
            if (!File.Exists(path))
                yield break;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Split('\t');
                if (f.Length >= 4 && int.TryParse(f[0], out int id))
                    yield return new User { Id = id, PhoneNumber = f[1], FirstName = f[2], LastName = f[3], HaveAccess = true };
            }
        }
    }
}
