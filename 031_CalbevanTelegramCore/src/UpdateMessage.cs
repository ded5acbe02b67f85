/*
 * Event data that carries a TDLib Message to subscribers.
 */
using System;
using Telegram.Td.Api;

namespace Calbevan.Telegram.Core
{
    public class EventArgTLUpdateMessage : EventArgs
    {
        public Message Message { get; set; }
    }
}
