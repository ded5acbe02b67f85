/*
 * Takes a TDLib result as an UpdateUser, raises OnUserResult synchronously on the calling thread,
 * then signals GotResult so a waiting thread can read UpdateResult.
 */
using System;
using System.Threading;
using Telegram.Td;
using Telegram.Td.Api;

namespace Calbevan.Telegram.Core
{
    public class UpdateUserHandler : ClientResultHandler
    {
        public volatile AutoResetEvent GotResult;
        public event EventHandler<EventArgTLUpdateUser> OnUserResult;


        public UpdateUser UpdateResult { get; private set; }
        #region IResultHandler implementaion

        void ClientResultHandler.OnResult(BaseObject @object)
        {
            // A result of any other type sets UpdateResult to null, and subscribers receive that
            // null.
            UpdateResult = @object as UpdateUser;
            var handler = OnUserResult;
            try
            {
                if (handler != null)
                {
                    handler(this,
                        new EventArgTLUpdateUser { UpdateUser = UpdateResult });
                }
            }
            finally
            {
                // In finally so a throwing subscriber still releases the waiter; AutoResetEvent
                // frees one waiting thread, then resets.
                GotResult.Set();
            }
        }
        #endregion
        public UpdateUserHandler()
        {
            GotResult = new AutoResetEvent(false);
            UpdateResult = null;
         }
    }
}
