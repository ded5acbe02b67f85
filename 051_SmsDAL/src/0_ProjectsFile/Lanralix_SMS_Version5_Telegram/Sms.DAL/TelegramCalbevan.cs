/*
 * Wraps the static TelegramCore client for the SMS data layer. The constructor gives it the API id
 * and hash from settings, connects it and subscribes to its events, and Dispose closes it.
 * Authorization and connection changes are passed on through this class's own events. Errors are
 * filtered and reworded before OnError is raised, and user and chat updates go to the system tray
 * over IPC. The SendMessage overloads report results as strings instead of throwing, and every
 * instance shares the same static client state.
 */
using System;
using System.Linq;
using Sms.Common;
using Calbevan.Telegram.Core;
using Calbevan.Loger;
using Calbevan.Communication.IPC;
using Telegram.Td.Api;

namespace Sms.DAL
{
    public class TelegramCalbevan : IDisposable
    {
        public delegate void OnAuthorizationStateChangeEvent(EventArgTLAuthorizationState evn);
        public event OnAuthorizationStateChangeEvent OnAuthorizationStateChange;

        public delegate void OnConnectionStateChangeEvent(EventArgTLConnectionState evn);
        public event OnConnectionStateChangeEvent OnConnectionStateChange;

        public event EventHandler<UnhandledExceptionEventArgs> OnError;
        public int TelegramApiID
        {
            get
            {
                return Settings.Default.TelegramApiID;
            }
        }

        public bool is_ready
        {
            get
            {
                return TelegramCore.IsReady;
            }
        }
        public string TelegramApiHash
        {
            get
            {
                return Settings.Default.TelegramApiHash;
            }
        }

        public string SignInTelegramPhoneNumber
        {
            get
            {
                return Settings.Default.CurrentTelegramSession;
            }
        }

        /// <summary>
        /// True when a stored session value exists and is not empty; a value of only spaces still
        /// counts as set.
        /// </summary>
        public bool is_settingsSet
        {
            get
            {
                return (SignInTelegramPhoneNumber != null && SignInTelegramPhoneNumber != "");
            }
        }



        /// <summary>
        /// ApiId and ApiHash are set before Connect so the client has its credentials when it
        /// starts. Failures are logged and swallowed, so the object is still built and callers
        /// should check is_ready.
        /// </summary>
        public TelegramCalbevan()
        {
            try
            {
              TelegramCore.ApiId = TelegramApiID;
              TelegramCore.ApiHash = TelegramApiHash;
              TelegramCore.Connect();

                TelegramCore.OnAuthorizationStateChange += new Calbevan.Telegram.Core.OnAuthorizationStateChangeEvent(TelegramCore_OnAuthorizationStateChange);
                TelegramCore.OnConnectionStateChange += new Calbevan.Telegram.Core.OnConnectionStateChangeEvent(TelegramCore_OnConnectionStateChange);
                TelegramCore.OnUpdateChat += new OnUpdateChatChangeEvent(TelegramCore_OnUpdateChat);
                TelegramCore.OnUpdateUser += new Calbevan.Telegram.Core.OnUpdateUserChangeEvent(TelegramCore_OnUpdateUser);
                TelegramCore.OnError += TelegramCore_OnError;

            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);

            }
        }

        /// <summary>
        /// Subscribers are started through BeginInvoke, so this returns without waiting for them.
        /// </summary>
        void TelegramCore_OnConnectionStateChange(EventArgTLConnectionState c)
        {
            var handler = OnConnectionStateChange;
            if (handler != null)
                handler.BeginInvoke(c, null, null);
        }
        /// <summary>
        /// Only codes 6, 8 and 429 reach OnError, and every other code is only logged. Code 6 keeps
        /// its message, code 8 gets a fixed authentication notice, and code 429 has its message
        /// rebuilt from a wait in seconds.
        /// </summary>
        void TelegramCore_OnError(EventArgTLError c)
        {
            int floodCount = 0;
            int intcode = c.Error.Code;


            if (intcode != 6)
            {
                if (intcode == 8)
                {
                    string error = "You cannot send this type of file because \nyou should authenticate before.";
                    c.Error.Message = error;
                }
                else if (intcode == 429)
                {
                    // The wait is read from the last space-separated word. If that word is not a
                    // number, TryParse leaves 0 and the original message is kept.
                    string[] strWaitTimes = c.Error.Message.Split(' ');
                    floodCount = 0;
                    int.TryParse(strWaitTimes.Last(), out floodCount);

                    if (floodCount != 0)
                    {
                        // Splits seconds into hours, minutes and seconds. For example, 3725 gives
                        // 1 hour with 125 left, then 2 minutes with 5 left, so the format gets 1,
                        // 2 and 5.
                        int hours = floodCount / 3600;
                        floodCount = floodCount - (hours * 3600);
                        int minutes = floodCount / 60;
                        floodCount = floodCount - (minutes * 60);

                        c.Error.Message = string.Format(Lang.Get("Message_pleasewaitaftersomehours"), hours, minutes, floodCount);
                    }
                }
                else
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, new Exception(c.Error.Message));
                    return;
                }
            }

            var handler = OnError;
            if (handler != null)
                handler(this, new UnhandledExceptionEventArgs(new Exception(c.Error.Message), false));
        }
        void TelegramCore_OnUpdateUser(EventArgTLUpdateUser c)
        {
            try
            {

                if (c.IsAdded)
                {
                    // The raw update is cast to UpdateUser and wrapped in TLUser, and the current
                    // user count is sent with it.
                    CommonVariables.IpcSysTray.WriteMessage(new IPCMessage("AddUser", new object[] { new Calbevan.Telegram.Core.TLUser(((Telegram.Td.Api.UpdateUser)c.UpdateUser).User), (int)Calbevan.Telegram.Core.TelegramCore.Users.Count() }));
                }
                else
                {
                    CommonVariables.IpcSysTray.WriteMessage(new IPCMessage("UpdateUser", new object[] { new Calbevan.Telegram.Core.TLUser(((Telegram.Td.Api.UpdateUser)c.UpdateUser).User), (int)Calbevan.Telegram.Core.TelegramCore.Users.Count() }));
                }


            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }


        void TelegramCore_OnUpdateChat(EventArgTLUpdateChat c)
        {
            try
            {
                // Chat messages carry null instead of a chat, with only the chat count, so the
                // tray learns that the list changed but not which chat changed.
                if (c.IsAdded == false)
                {
                    CommonVariables.IpcSysTray.WriteMessage(new IPCMessage("UpdateChat", new object[] { null, TelegramCore.Chats.Count() }));
                }
                else
                {
                    CommonVariables.IpcSysTray.WriteMessage(new IPCMessage("AddChat", new object[] { null, TelegramCore.Chats.Count() }));
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }
        /// <summary>
        /// Raised synchronously, unlike connection changes, so exceptions from subscribers are
        /// caught and logged here.
        /// </summary>
        void TelegramCore_OnAuthorizationStateChange(EventArgTLAuthorizationState c)
        {
            try
            {
                var evn = OnAuthorizationStateChange;
                if (evn != null)
                    evn(c);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        /// <summary>
        /// Pairs arrMessages[i] with arrNumbers[i]. An empty result means sent, and a fixed text
        /// means failed. Each send has its own try, so a failure, including an arrNumbers shorter
        /// than arrMessages, marks only that item and the loop goes on.
        /// </summary>
        public void SendMessage(out string[] arrResultSend, string[] arrMessages, string[] arrNumbers)
        {
            // Allocated before the length check, so an empty input still returns a zero-length
            // array and not null.
            arrResultSend = new string[arrMessages.Length];

            if (arrMessages.Length == 0)
                return;

            try
            {
                for (int i = 0; i < arrMessages.Length; i++)
                {
                    try
                    {
                        TelegramCore.sendMessage(arrNumbers[i], arrMessages[i]);
                        arrResultSend[i] = "";
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(LogMesssageType.Error, ex);
                        arrResultSend[i] = "خطا در ارسال";
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        /// <summary>
        /// ResultSend stays empty when Number is empty or the send throws, and holds a fixed
        /// success text otherwise. A null Number passes the empty check.
        /// </summary>
        public void SendMessage(out string ResultSend, string Message, string Number)
        {
            ResultSend = "";

            if (Number == "")
                return;

            try
            {
                TelegramCore.sendMessage(Number, Message);
                ResultSend = "ارسال شد";
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }
        #region IDisposable implementation

        /// <summary>
        /// Closes the client before disposing it. Because the client is static, this affects every
        /// instance, and failures are only logged.
        /// </summary>
        public void Dispose()
        {
            try
            {
                TelegramCore.Close();
                TelegramCore.Dispose();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        #endregion
    }
}
