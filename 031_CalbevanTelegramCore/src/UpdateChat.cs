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
            if (OnChatResult != null)
            {
                OnChatResult.BeginInvoke(this,
                    new EventArgTLUpdateChat { Chat = @object as Chat }, delegate { }, null);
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
