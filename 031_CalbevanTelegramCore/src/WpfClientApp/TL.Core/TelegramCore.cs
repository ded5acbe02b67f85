/*
 * Keeps one shared TDLib client session behind static state and maps TDLib authorization and
 * connection updates onto the app's enTelegramAuthStatus and enTelegramStatus values, raising
 * change events to subscribers. Connect loads the cached user and chat lists from XML beside the
 * assembly, then PrepareTelegram creates the client, sends startup parameters, runs the client
 * loop on a BackgroundWorker and starts a second worker that requests the chat list every five
 * seconds while authorized. Incoming updates are merged into the Users, Chats and Options
 * collections, and the user and chat lists are written back to XML after each merge. Sends go
 * through BeginInvoke; the phone-number overload of sendMessage resolves a cached user before
 * sending.
 */
using Calbevan.Loger;
using Calbevan.Telegram.Core.Tools;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Threading;
using System.Windows;
using Telegram.Td;
using Telegram.Td.Api;
using System.Reflection;
using BaseExceptions;
using FallbackExceptions;
using MessageExceptions;
using PhoneFormatErrors;
using StubExceptions;

namespace Calbevan.Telegram.Core
{
    public static partial class TelegramCore
    {
        #region # Fileds #
        public static int ApiId = 0;
        public static string ApiHash = "YOUR_API_HASH";
        static Client client;
        static DefaultHandler defaultHandler = new DefaultHandler();
        static AuthorizationState _authorizationState;
        static enTelegramAuthStatus _AuthState = enTelegramAuthStatus.None;
        /// <summary>
        /// Signaled in OnUpdateAuthorizationState each time TDLib reports AuthorizationStateReady.
        /// </summary>
        static volatile AutoResetEvent _gotAuthorization = new AutoResetEvent(false);
        public static List<TLUser> Users = new List<TLUser>();
        public static List<TLChat> Chats = new List<TLChat>();
        /// <summary>
        /// Option name to latest value, filled by OnUpdateTgOption as TDLib reports options.
        /// </summary>
        public static Dictionary<string, OptionValue> Options = new Dictionary<string, OptionValue>();
        public static List<Supergroup> SuperGroups = new List<Supergroup>();
        public static List<BasicGroup> BasicGroups = new List<BasicGroup>();

        /// <summary>
        /// Set by each SendAuth method so that the next switch to Updating arms the one-time full
        /// refresh.
        /// </summary>
        public static bool IsRunOnFirstTime { get; private set; } = false;
        /// <summary>
        /// Set when Status becomes Updating while IsRunOnFirstTime is true; cleared together with
        /// IsRunOnFirstTime once that refresh has run.
        /// </summary>
        public static bool IsUpdateOnFirstTime { get; private set; } = false;

        /// <summary>
        /// Polling worker created in PrepareTelegram; kept so a later PrepareTelegram or Dispose
        /// can cancel it.
        /// </summary>
        static BackgroundWorker _refreshWorker;
        static string workingFolder;
        static string _currentSession;
        static enTelegramStatus _Status = enTelegramStatus.WaitingForNetwork;
        static ConnectionState _connectionState;

        public static BackgroundWorker TelegramThread { get; private set; }
        /// <summary>
        /// True only when authorization is Ready and the connection has left WaitingForNetwork;
        /// Updating or Connecting also count.
        /// </summary>
        public static bool IsReady => AuthStatus == enTelegramAuthStatus.Ready && Status != enTelegramStatus.WaitingForNetwork;

        /// <summary>
        /// Both cache files live in workingFolder, which SetWorkingFolder sets to the executing
        /// assembly's directory, so Connect must run before these paths are used.
        /// </summary>
        static string UsersPath => Path.Combine(workingFolder, "Users.xml");
        static string ChatPath => Path.Combine(workingFolder, "Chats.xml");

        #endregion
        #region # Events #

        public static event OnAuthorizationStateChangeEvent OnAuthorizationStateChange;

        public static event OnConnectionStateChangeEvent OnConnectionStateChange;

        public static event OnUpdateUserChangeEvent OnUpdateUser;

        public static event OnUpdateChatChangeEvent OnUpdateChat;

        public static event OnErrorEvent OnError;

        #endregion
        #region # Properties #
        public static enTelegramAuthStatus AuthStatus
        {
            get
            {
                return _AuthState;
            }
            // Assigning the current value returns early, so subscribers are notified only on real
            // changes. The first-time refresh check is repeated in the Status setter because
            // either Ready or Connected may arrive last. When both hold and IsUpdateOnFirstTime is
            // set, contacts and chats are fetched once and both flags are cleared so the refresh
            // does not repeat.
            private set
            {
                if (_AuthState == value)
                    return;

                _AuthState = value;

                if (_AuthState == enTelegramAuthStatus.Ready && _Status == enTelegramStatus.Connected && IsUpdateOnFirstTime)
                {
                    IsRunOnFirstTime = false;
                    IsUpdateOnFirstTime = false;
                    RefreshContacts();
                    RefreshChatList();
                }

                var handler = OnAuthorizationStateChange;
                if (handler != null)
                {
                    // Each subscriber is started separately with Delegate.BeginInvoke, so handlers
                    // run off this thread and the setter does not wait for them.
                    foreach (OnAuthorizationStateChangeEvent item in handler.GetInvocationList())
                    item.BeginInvoke(
                        new EventArgTLAuthorizationState() { AuthorizationState = _authorizationState, AuthorizationStatus = _AuthState },
                        new AsyncCallback((r) => { }),
                        null);
                }

            }
        }
        public static enTelegramStatus Status
        {
            get
            {
                return _Status;
            }
            // Three exclusive branches: the combined Ready-and-Connected case runs the one-time
            // contacts and chats refresh; Updating after a sign-in attempt only arms that refresh;
            // any other switch to Connected fetches the chat list alone. For example, the sequence
            // SendAuthCode, Updating, then Connected with auth Ready takes the first branch on
            // Connected.
            private set
            {
                if (_Status == value)
                    return;

                _Status = value;

                if (_AuthState == enTelegramAuthStatus.Ready && _Status == enTelegramStatus.Connected && IsUpdateOnFirstTime)
                {
                    IsRunOnFirstTime = false;
                    IsUpdateOnFirstTime = false;
                    RefreshContacts();
                    RefreshChatList();
                }
                else if (_Status == enTelegramStatus.Updating && IsRunOnFirstTime)
                {
                    IsUpdateOnFirstTime = true;
                }
                else if (_Status == enTelegramStatus.Connected)
                {
                    RefreshChatList();
                }

                var handler = OnConnectionStateChange;
                if (handler != null)
                {
                    foreach (OnConnectionStateChangeEvent item in handler.GetInvocationList())
                    item.BeginInvoke(
                        new EventArgTLConnectionState() { ConnectionState = _connectionState, Status = _Status },
                        new AsyncCallback((r) => { }),
                        null);
                }

            }
        }

        #endregion

        #region ## Events ##

        public static void Connect()
        {
            // Order matters: the working folder must be set before LoadUsers and LoadChats build
            // their file paths.
            SetWorkingFolder();

            LoadUsers();
            LoadChats();

            client = PrepareTelegram();
        }

        private static void SetWorkingFolder()
        {
            string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            workingFolder = assemblyFolder;
        }

        private static Client PrepareTelegram()
        {
            // createing client
            client = Client.Create(defaultHandler);
            // Removing before adding keeps exactly one subscription when PrepareTelegram runs
            // again after AuthorizationStateClosed on the same shared handler.
            defaultHandler.OnDefaultResult -= OnDefaultHandlerResult;
            defaultHandler.OnDefaultResult += OnDefaultHandlerResult;

            // Parameters and the encryption key check are sent up front, which is why
            // OnUpdateAuthorizationState ignores the two matching wait states.
            SendTdlibParameters();

            // setting database encryption key
            client.Send(new CheckDatabaseEncryptionKey(), defaultHandler);

            TelegramThread = new BackgroundWorker();
            TelegramThread.DoWork += (a, b) =>
            {
                // client.Run blocks for the life of the client, so it gets its own worker thread.
                client.Run();
            };
            TelegramThread.RunWorkerAsync();

            // Any polling worker from an earlier client is asked to stop before being replaced; it
            // exits after its current five-second sleep.
            _refreshWorker?.CancelAsync();
            _refreshWorker = new BackgroundWorker();
            _refreshWorker.WorkerSupportsCancellation = true;
            _refreshWorker.DoWork += (a, b) =>
            {
                // Cancellation is checked only between sleeps, so stopping can take up to five
                // seconds; a refresh is requested only when the network is up and authorization is
                // Ready.
                while (!((BackgroundWorker)a).CancellationPending)
                {
                    Thread.Sleep(5 * 1000);
                    if (Status != enTelegramStatus.WaitingForNetwork && AuthStatus == enTelegramAuthStatus.Ready)
                        RefreshChatList();
                }

            };
            _refreshWorker.RunWorkerAsync();
            return client;
        }

        #endregion

        #region ## Methods ##
        /// <summary>
        /// Pages from the last cached chat: with three cached chats the request starts at
        /// Chats[2]'s Order and Id, while an empty cache starts from the top of the list.
        /// </summary>
        private static void RefreshChatList()
        {
            if (Chats.Count > 0)
                RefreshChats(Chats[Chats.Count - 1], 500);
            else
                RefreshChats(null, 500);
        }

        private static void OnUpdateTgOption(UpdateOption e)
        {
            try
            {
                OptionValue oldValue;
                // TryGetValue leaves oldValue null when the name is missing, which picks Add; an
                // existing name is overwritten in place.
                Options.TryGetValue(e.Name, out oldValue);

                if (oldValue == null)
                {
                    Options.Add(e.Name, e.Value);
                }

                else
                {
                    Options[e.Name] = e.Value;
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.KernelProcess, ex);

            }
        }

        /// <summary>
        /// Loading stage shared by the two loading callbacks; its initial value is Ready, and it is
        /// what AuthStatus takes when TDLib reports AuthorizationStateReady.
        /// </summary>
        static enTelegramAuthStatus _state = enTelegramAuthStatus.Ready;
        private static void OnLoadingChatState()
        {
            // Chat loading counts as finished once there are at least as many chats as users: 40
            // users and 35 chats stays ChatLoading, while 40 and 45 moves to Ready.
            if (_state == enTelegramAuthStatus.ChatLoading && Users.Count <= Chats.Count)
                _state = enTelegramAuthStatus.Ready;

            AuthStatus = _state;
        }

        private static void OnLoadingUserState()
        {
            // Advances UserLoading to ChatLoading; any other stage is republished unchanged.
            if (_state == enTelegramAuthStatus.UserLoading)
                _state = enTelegramAuthStatus.ChatLoading;

            AuthStatus = _state;
        }

        private static void SendTdlibParameters()
        {
            TdlibParameters parameters = new TdlibParameters();
            parameters.ApiId = ApiId;
            parameters.ApiHash = ApiHash;
            parameters.SystemLanguageCode = "fa";
            parameters.DeviceModel = "2.8";
            parameters.SystemVersion = Environment.OSVersion.VersionString;
            parameters.ApplicationVersion = Environment.Version.ToString();
            parameters.EnableStorageOptimizer = false;
            parameters.UseSecretChats = true;
            parameters.UseMessageDatabase = true;
            parameters.FilesDirectory = "files";
            parameters.DatabaseDirectory = "database";
            client.Send(new SetTdlibParameters(parameters), defaultHandler);
            // Sent with a null handler, so no result for this option reaches defaultHandler.
            client.Send(new SetOption("ignore_sensitive_information_restrictions", new OptionValueBoolean(true)), null);
        }

        private static void OnUpdateAuthorizationState(AuthorizationState authorizationState)
        {
            // A null argument re-evaluates the last stored state instead of clearing it.
            if (authorizationState != null)
                _authorizationState = authorizationState;

            if (_authorizationState is AuthorizationStateWaitTdlibParameters)
                return;

            if (_authorizationState is AuthorizationStateWaitEncryptionKey)
                return;

            if (_authorizationState is AuthorizationStateReady)
            {
                AuthStatus = _state;
                _gotAuthorization.Set();
                return;
            }

            if (_authorizationState is AuthorizationStateLoggingOut)
            {
                AuthStatus = enTelegramAuthStatus.LoggingOut;
                return;
            }

            if (_authorizationState is AuthorizationStateClosing)
            {
                AuthStatus = enTelegramAuthStatus.None;
                return;
            }

            if (_authorizationState is AuthorizationStateWaitPhoneNumber)
            {
                AuthStatus = enTelegramAuthStatus.PhoneNeed;
                return;
            }

            if (_authorizationState is AuthorizationStateWaitCode)
            {
                AuthStatus = enTelegramAuthStatus.CodeNeed;
                return;
            }

            if (_authorizationState is AuthorizationStateWaitPassword)
            {
                AuthStatus = enTelegramAuthStatus.PassNeed;
                return;
            }

            // An unexpected close rebuilds the whole client, including its workers; Close sets
            // isClosed first so a deliberate shutdown is not restarted.
            if (_authorizationState is AuthorizationStateClosed && !isClosed)
            {
                client = PrepareTelegram();
            }
        }

        private static void OnUpdateNewChat(Chat chat)
        {
            try
            {
                // Chats are matched by Id: a new Id appends a TLChat, an existing one is updated
                // in place, and IsAdded tells subscribers which case happened.
                TLChat oldItem = Chats.Find(item => item.Id == chat.Id);

                bool isAdding = oldItem == null;
                if (isAdding)
                    Chats.Add(new TLChat(chat));
                else
                    oldItem.ApplyChat(chat);

                // The whole chat list is rewritten to Chats.xml on every chat update.
                SaveChats();

                var handler = OnUpdateChat;
                if (handler != null)
                {
                    foreach (OnUpdateChatChangeEvent item in handler.GetInvocationList())
                    item.BeginInvoke(
                        new EventArgTLUpdateChat() { Chat = chat, IsAdded = isAdding },
                        new AsyncCallback((r) => { }),
                        null);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.KernelProcess, ex);

            }
        }

        private static void OnUpdateUserState(UpdateUser updateUser)
        {
            Log.Instance.WriteNew(LogMesssageType.Info, "Update User ", updateUser.ToString());
            try
            {
                User user = updateUser.User;

                // Insert New User If It's Not Exist On Client
                TLUser oldItem = Users.Find(item => item.Id == user.Id);
                bool isAdding = oldItem == null;
                if (isAdding)
                    Users.Add(new TLUser(user));
                else
                    oldItem.ApplyUser(user);

                var handler = OnUpdateUser;
                if (handler != null)
                {
                    foreach (OnUpdateUserChangeEvent item in handler.GetInvocationList())
                    item.BeginInvoke(
                    new EventArgTLUpdateUser() { UpdateUser = updateUser, IsAdded = isAdding },
                    new AsyncCallback((r) => { }),
                    null);
                }

                SaveUsers();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.KernelProcess, ex);

            }


        }

        /// <summary>
        /// Adapts the user update event signature to OnUpdateUserState.
        /// </summary>
        private static void OnUpdateUserEvent(object sender, EventArgTLUpdateUser e)
        {
            OnUpdateUserState(e.UpdateUser);
        }

        #endregion
        #region ## Storage ##
        public static void SaveUsers()
        {
            try
            {
                var serializer = new XmlSerializer(typeof(List<TLUser>));
                // File.Create truncates any existing file, so the XML always holds the full
                // current list; errors are logged, not thrown.
                using (var outputStream = File.Create(UsersPath))
                {
                    serializer.Serialize(outputStream, Users);
                    outputStream.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.KernelProcess, ex);
            }
        }

        public static void LoadUsers()
        {
            try
            {
                // A missing file leaves the in-memory list untouched; a successful read replaces
                // the list object itself, so references taken earlier keep the old list.
                if (File.Exists(UsersPath))
                {
                    var serializer = new XmlSerializer(typeof(List<TLUser>));
                    using (FileStream fs = File.OpenRead(UsersPath))
                    {
                        Users = (List<TLUser>)serializer.Deserialize(fs);
                        fs.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.KernelProcess, ex);

            }
        }

        public static void SaveChats()
        {
            try
            {
                var serializer = new XmlSerializer(typeof(List<TLChat>));
                // Same full rewrite as SaveUsers, targeting ChatPath.
                using (var outputStream = File.Create(ChatPath))
                {
                    serializer.Serialize(outputStream, Chats);
                    outputStream.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.KernelProcess, ex);

            }
        }

        public static void LoadChats()
        {
            try
            {
                // Same replace-on-success behavior as LoadUsers; a failed read is logged and keeps
                // the current list.
                if (File.Exists(ChatPath))
                {
                    var serializer = new XmlSerializer(typeof(List<TLChat>));
                    using (FileStream fs = File.OpenRead(ChatPath))
                    {
                        Chats = (List<TLChat>)serializer.Deserialize(fs);
                        fs.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.KernelProcess, ex);

            }
        }
        #endregion
        #region ## Refresher ##

        public static void RefreshContacts()
        {
            // An empty query with Int32.MaxValue as the limit asks TDLib for as many contacts as
            // it will return; results come back through defaultHandler.
            BeginInvoke(new Action(() => client.Send(new SearchContacts("", Int32.MaxValue), defaultHandler)));


        }

        public static void RefreshChats(TLChat chat = null, int limit = 500)
        {
            BeginInvoke(new Action(() =>
            {
                if (chat != null)
                {
                    // Continues after the given chat using its Order and Id as the offset; the
                    // chatless branch always asks for 500 from the top, ignoring limit.
                    client.Send(new GetChats(chat.Order, chat.Id, limit), defaultHandler);

                }
                else
                {
                    client.Send(new GetChats(long.MaxValue, 0, 500), defaultHandler);
                }
            }));
        }
        #endregion

        #region ## Network ##
        public static void sendMessage(long chatId, string message)
        {
            BeginInvoke(new Action(() =>
            {
                // This check runs inside the BeginInvoke action, not on the caller's thread, so a
                // failure is raised wherever that action executes.
                if (AuthStatus != enTelegramAuthStatus.Ready)
                    throw new MessageException("Telegram in not Authorized related user" + AuthStatus.ToString());

                var _InlineKeyboardButton = new InlineKeyboardButton[]{
                           new InlineKeyboardButton("test.com", new InlineKeyboardButtonTypeUrl()),
                          new InlineKeyboardButton("test.com", new InlineKeyboardButtonTypeUrl()),
                            new InlineKeyboardButton("test.com",new InlineKeyboardButtonTypeUrl()),
            };

                var replyMarkup = new ReplyMarkupInlineKeyboard(new[] { _InlineKeyboardButton, _InlineKeyboardButton, _InlineKeyboardButton });

                // The text passes through UnicodeToUtf16 before becoming a FormattedText with no
                // entities; clearDraft empties any draft in the chat.
                var inputMessageContent = new InputMessageText(new FormattedText(Tools.StringFormat.UnicodeToUtf16(message), null), disableWebPagePreview: false, clearDraft: true);

                // Arguments after chatId are literal defaults: reply-to message 0, two false flags
                // and a null reply markup.
                client.Send(new SendMessage(chatId, 0, false, false, null, inputMessageContent), defaultHandler);
            }
            ));
        }

        public static void sendMessage(string PhoneNumber, string message)
        {
            // Unlike the chat-id overload, authorization is checked synchronously, so this throws
            // to the caller.
            if (AuthStatus != enTelegramAuthStatus.Ready)
                throw new MessageException("Telegram in not Authorized related user" + AuthStatus.ToString());

            string formatedPhone = "";
            try { formatedPhone = Tools.StringFormat.NormalizePhoneNumber(PhoneNumber); }
            catch (PhoneFormatException) { throw new BaseMessageException(string.Format("Format Phone Number Error. Use +[CountryCode][AreaCode][Number] format ", PhoneNumber)); }

            // Drops the first character of the normalized number and matches by suffix: if
            // normalization yields "+15550100", a stored "15550100" or "0015550100" both match,
            // and the first cached match wins.
            var user = Users.Find(item => item.PhoneNumber != null && item.PhoneNumber.EndsWith(formatedPhone.Substring(1)));
            if (user == null)
                throw new StubException(string.Format("User with phone number {0} not found", PhoneNumber));

            // The chat is fetched and opened before the send so TDLib knows it when SendMessage
            // arrives; the user Id is used directly as the chat Id.
            WriteMessageClick(user.Id);
            AddAutoWriteTimer(user.Id);
            sendMessage(user.Id, message);

            Log.Instance.WriteNew(LogMesssageType.Info, "Send Message", user.ToString(), message);
        }

        private static void WriteMessageClick(long e)
        {
            BeginInvoke(new Action(() =>
            {
                try
                {
                    Log.Instance.WriteNew(LogMesssageType.Info, "Open Chat id :", e.ToString(), "Open Chat id :");

                    client.Send(new GetChat(e), defaultHandler);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.KernelProcess, ex);
                }
            }
            ));
        }

        private static void AddAutoWriteTimer(long e)
        {
            BeginInvoke(new Action(() =>
            {
                try
                {
                    Log.Instance.WriteNew(LogMesssageType.Info, "Auto Message Chat id :", e.ToString(), "Open Chat id :");
                    client.Send(new GetChat(e), defaultHandler);
                    client.Send(new OpenChat(e), defaultHandler);

                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.KernelProcess, ex);
                }
            }
            ));
        }

        private static TLChat LoadSelectedChat(object user)
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Info, "Open Chat id :", user.ToString(), "Open Chat id :");
                // Finds the chat whose Id equals the user's Id; the argument must be a TLUser or
                // the cast throws, and that exception is logged and rethrown like the not-found
                // case.
                var selectedChat = Chats.Find(item => item.Id == ((TLUser)user).Id);
                if (selectedChat == null)
                    throw new FallbackException(string.Format("Chat Not found {0}", user.ToString()));


                return selectedChat;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.KernelProcess, ex);
                throw ex;
            }
        }

        public static void SendAuthPhoneNumber(string phoneNumber, bool isCurrentPhoneNumber)
        {
            IsRunOnFirstTime = true;
            // isCurrentPhoneNumber is passed for both boolean arguments of
            // SetAuthenticationPhoneNumber.
            client.Send(new SetAuthenticationPhoneNumber(phoneNumber, isCurrentPhoneNumber, isCurrentPhoneNumber), defaultHandler);
        }

        public static void SendAuthCode(string code)
        {
            IsRunOnFirstTime = true;
            // The two empty strings are passed as CheckAuthenticationCode's remaining string
            // arguments.
            client.Send(new CheckAuthenticationCode(code, "", ""), defaultHandler);
        }

        public static void SendAuthPassword(string password)
        {
            IsRunOnFirstTime = true;

            client.Send(new CheckAuthenticationPassword(password), defaultHandler);
        }

        public static void LogOut()
        {
            BeginInvoke(new Action(() =>
            {
                {
                    // Local state is dropped before TDLib is asked to log out, so cached users and
                    // chats are gone even if the logout request fails.
                    _currentSession = null;
                    DeleteSessionFiles();
                    Users.Clear();
                    Chats.Clear();
                    client.Send(new global::Telegram.Td.Api.LogOut(), defaultHandler);
                }

            }));

        }

        private static void DeleteSessionFiles()
        {
            if (File.Exists(UsersPath))
                File.Delete(UsersPath);

            if (File.Exists(ChatPath))
                File.Delete(ChatPath);
        }

        static bool isClosed = false;
        public static void Close()
        {
            // Status is reset and isClosed set before sending Close, so the resulting
            // AuthorizationStateClosed does not rebuild the client.
            AuthStatus = enTelegramAuthStatus.None;
            isClosed = true;
            client.Send(new global::Telegram.Td.Api.Close(), defaultHandler);
            try
            {
                // Close is also executed synchronously; errors from that call are logged and do
                // not stop shutdown.
                client.Execute(new global::Telegram.Td.Api.Close());
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.KernelProcess, ex);
            }
        }

        public static void Dispose()
        {
            // Close is skipped while still WaitingForNetwork; the polling worker is stopped and
            // released in both cases.
            if (Status != enTelegramStatus.WaitingForNetwork)
            {
                Close();
            }

            _refreshWorker.CancelAsync();
            _refreshWorker.Dispose();

        }


        #endregion
    }
}
