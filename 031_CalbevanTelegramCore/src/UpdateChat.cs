/*
 * Takes a TDLib result as a Chat, starts each OnChatResult subscriber asynchronously, then signals
 * GotResult so a waiting thread can read UpdateResult.
 */
using System;
using System.Threading;
using Calbevan.Loger;
using Telegram.Td;
using Telegram.Td.Api;

namespace Calbevan.Telegram.Core
{
    public class UpdateChatHandler : ClientResultHandler
    {
        public volatile AutoResetEvent GotResult;
        public event EventHandler<EventArgTLUpdateChat> OnChatResult;

     

        public Chat UpdateResult { get; private set; }

        #region IResultHandler implementaion

        void ClientResultHandler.OnResult(BaseObject @object)
        {
            // A result that isn't a Chat leaves UpdateResult null.
            UpdateResult = @object as Chat;
            // The local copy keeps an unsubscribe on another thread from nulling the delegate
            // between check and loop.
            var chatResult = OnChatResult;
            if (chatResult != null)
            {
                var args = new EventArgTLUpdateChat { Chat = UpdateResult };
                // Subscribers start via BeginInvoke, so GotResult is set without waiting for any
                // handler to finish.
                foreach (EventHandler<EventArgTLUpdateChat> handler in chatResult.GetInvocationList())
                    handler.BeginInvoke(this, args, handler.EndInvoke, null);
            }
            GotResult.Set();
        }
        #endregion
        public UpdateChatHandler()
        {
            GotResult = new AutoResetEvent(false);
            UpdateResult = null;
           }
    }
}
