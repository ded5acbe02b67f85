/*
 * Tray-side feature contract: it raises incoming messages, registers requesters and returns their
 * handlers, accepts status changes, and writes messages to a requester by integer ID.
 */
using Calbevan.Communication.IPC;
using Calbevan.Tray.Defines;
using Calbevan.Tray.Defines.Enums;
using System;
using System.Collections.Generic;

namespace Calbevan.Tray
{
    public interface IFeatureTraySide
    {
        event EventHandler<EventArgIPCMessage> OnMessageResive;

        void init();
        void dispose();
        /// <summary>
        /// The pipeline item is passed by ref, so an implementation may replace the caller's
        /// variable.
        /// </summary>
        IRequestHandlerItem AddRequester( ref IIPCPipeLineItem requster, enDataFlowType dataFlow, List<object> argumnets );
        void FeatureStatusChange( enFeatureStatus status );
        void WriteMessage( int RequesterID, IIPCMessage<object> iPCMessage );

    }
}
