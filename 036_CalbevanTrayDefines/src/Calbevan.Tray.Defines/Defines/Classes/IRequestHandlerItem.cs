/*
 * Request handler contract: it has disconnect and message events, a HandshakeDone flag and an
 * OpenIPC call, gets or replaces an object argument list, and writes to either client or device.
 */
using Calbevan.Communication.IPC;
using Calbevan.Tray.Defines;
using System;
using System.Collections.Generic;

namespace Calbevan.Tray
{
    public interface IRequestHandlerItem
    {
        event EventHandler<EventArgs> OnDisconnected;
        event EventHandler<EventArgIPCMessage> OnMessageResive;
        bool HandshakeDone { get; }
        void OpenIPC();
        List<object> GetArguments();
        void SetArguments( List<object> Arguments );
        void writeMessageToClient( object value );
        void writeMessageToDevice( object value );

    }
}
