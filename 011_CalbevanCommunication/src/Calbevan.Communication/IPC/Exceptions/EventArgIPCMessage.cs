/*
 * Holds one received IPCMessage for the handlers of a message event.
 */
using System;

namespace Calbevan.Communication.IPC
{
    public class EventArgIPCMessage : EventArgs
    {
        public IPCMessage Message { get; set; }

    }
}
