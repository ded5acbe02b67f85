/*
 * Lets an EventHandler be raised without a null check at each call site; with no subscribers
 * nothing happens.
 */
using System;

namespace Calbevan.Telegram.Core
{
    public static class EventHandlerExtensions
    {
        public static void SafeInvoke<T>(this EventHandler<T> evt, object sender, T e) where T : EventArgs
        {
            if (evt != null)
            {
                evt(sender, e);
            }
        }
    }
}
