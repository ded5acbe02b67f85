/*
 * Event arguments that carry a TDLib error object to event subscribers.
 */
using System;

namespace Calbevan.Telegram.Core
{
    public class EventArgTLError : EventArgs
    {
        public global::Telegram.Td.Api.Error Error { get; set; }

        public EventArgTLError()
        {
        }
    }
}
