/*
 * Event arguments that pass an untyped message object to handlers through the settable Message
 * property.
 */
using Calbevan.Communication.IPC;
using System;

namespace Calbevan.Tray.Defines
{
    public class EventArgIPCMessage : EventArgs, IEventArgIPCMessage
    {
        #region Properties

        public object Message { get; set; }
        #endregion
    }
}
