/*
 * Event data that carries a TDLib UpdateUser with an IsAdded flag.
 */
using System;
using Telegram.Td.Api;

namespace Calbevan.Telegram.Core
{
    public class EventArgTLUpdateUser : EventArgs
    {
        public UpdateUser UpdateUser { get; set; }
        public bool IsAdded;
    }
}
