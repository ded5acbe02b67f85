/*
 * Sends each TDLib result that reaches the shared default handler to the updater for its type.
 * Connection-state updates are turned into a Status value. User and chat lists are expanded into
 * one GetUser or GetChat request per ID, sent back through the same handler. Errors are logged and
 * then passed to every OnError subscriber asynchronously. The whole dispatch runs under a lock on
 * defaultHandler, so results are handled one at a time. BeginInvoke queues work on the WPF
 * dispatcher when an application exists and otherwise runs it inline.
 */
using Calbevan.Loger;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using Telegram.Td.Api;

namespace Calbevan.Telegram.Core
{
    public static partial class TelegramCore
    {
        // Hands every TDLib update and result that reaches defaultHandler to its handler.
        private static void OnDefaultHandlerResult(object sender, EventArgTLUpdateBaseObject e)
        {
            // Locking on the handler object puts this dispatch in series with any other code that
            // locks it. The per-ID requests sent below reuse the same handler, so their answers
            // also come back through this method.
            lock (defaultHandler)
            {
                var result = e.ResultObject;
                if (result is UpdateAuthorizationState authorization)
                    OnUpdateAuthorizationState(authorization.AuthorizationState);
                else if (result is UpdateConnectionState connection)
                {
                    // The raw state is kept before it is mapped. Any state other than Ready,
                    // Updating or WaitingForNetwork, for example ConnectionStateConnectingToProxy,
                    // counts as Connecting.
                    _connectionState = connection.State;
                    if (connection.State is ConnectionStateReady)
                        Status = enTelegramStatus.Connected;
                    else if (connection.State is ConnectionStateUpdating)
                        Status = enTelegramStatus.Updating;
                    else if (connection.State is ConnectionStateWaitingForNetwork)
                        Status = enTelegramStatus.WaitingForNetwork;
                    else
                        Status = enTelegramStatus.Connecting;
                }
                else if (result is UpdateOption option)
                    OnUpdateTgOption(option);
                else if (result is UpdateNewChat newChat)
                    OnUpdateNewChat(newChat.Chat);
                else if (result is Chat chat)
                    OnUpdateNewChat(chat);
                else if (result is UpdateUser updateUser)
                    OnUpdateUserState(updateUser);
                else if (result is User user)
                    OnUpdateUserState(new UpdateUser(user));
                else if (result is Users users)
                {
                    // A Users result holds only IDs. Each ID is fetched with its own GetUser, and
                    // the User answers are wrapped in UpdateUser above. OnLoadingUserState runs
                    // once the requests are sent, not when their answers arrive.
                    foreach (var id in users.UserIds)
                        client.Send(new GetUser(id), defaultHandler);
                    OnLoadingUserState();
                }
                else if (result is Chats chats)
                {
                    // Same pattern for chats: each Chat answer goes to OnUpdateNewChat, and
                    // OnLoadingChatState runs right after the requests are sent.
                    foreach (var id in chats.ChatIds)
                        client.Send(new GetChat(id), defaultHandler);
                    OnLoadingChatState();
                }
                else if (result is Error error)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, "Telegram", error.Code, error.Message);
                    // The delegate is copied first so the null check and the loop see the same
                    // subscriber list. Each subscriber is started with BeginInvoke and an empty
                    // callback, so dispatch does not wait for any of them.
                    var handler = OnError;
                    if (handler != null)
                        foreach (OnErrorEvent item in handler.GetInvocationList())
                            item.BeginInvoke(new EventArgTLError() { Error = error }, new AsyncCallback((r) => { }), null);
                }
            }
        }

        // Runs a request on the WPF application's dispatcher; where there is no WPF application (a test host,
        // or Mono, which has no PresentationFramework) it runs on the caller's thread.
        private static void BeginInvoke(Action action)
        {
            try
            {
                // FileNotFoundException is caught because touching Application loads the WPF
                // assembly, which may be absent. Any other exception still propagates to the
                // caller.
                if (BeginInvokeOnApplication(action))
                    return;
            }
            catch (FileNotFoundException)
            {
            }
            action();
        }

        /// <summary>
        /// NoInlining keeps the Application reference in this method, so the assembly load happens
        /// when this method is compiled. The load failure therefore surfaces inside BeginInvoke's
        /// try block.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool BeginInvokeOnApplication(Action action)
        {
            if (Application.Current == null)
                return false;
            // Dispatcher.BeginInvoke only queues the action and returns; the action later runs on
            // the UI thread.
            Application.Current.Dispatcher.BeginInvoke(action);
            return true;
        }
    }
}
