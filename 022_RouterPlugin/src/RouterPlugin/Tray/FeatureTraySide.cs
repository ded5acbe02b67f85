/*
 * Tracks one request handler for each connected IPC requester of a feature and routes traffic
 * through them. Handlers are added with the feature name, data flow and arguments, relay their
 * incoming messages through OnMessageResive, and remove themselves from the list when they
 * disconnect. Status changes go to every client, while WriteMessage picks one handler by ID and
 * passes a message to the device. Every access to the list happens under a lock on the list
 * itself.
 */
using Calbevan.Common;
using Calbevan.Communication;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Exceptions;
using Calbevan.Loger;
using Calbevan.Tray;
using Calbevan.Tray.Defines;
using Calbevan.Tray.Defines.Enums;
using Calbevan.Tray.Enums;
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;

namespace Calbevan.Feature.Router.TraySide
{
    public class FeatureTraySide : IFeatureTraySide
    {
        List<RequestHandlerItem> Requesters = new List<RequestHandlerItem>();
        public event EventHandler<EventArgIPCMessage> OnMessageResive;

        public string FeatureName { get; set; }

        private readonly string section = nameof(FeatureTraySide);

        public FeatureTraySide() { }
        public FeatureTraySide(string featureName) { FeatureName = featureName; }

        /// <summary>
        /// The ref requester is passed through unchanged to the handler's constructor.
        /// </summary>
        public IRequestHandlerItem AddRequester(ref IIPCPipeLineItem requster, enDataFlowType dataFlow, List<object> arquments)
        {
            lock (Requesters)
            {
                var newitem = new RequestHandlerItem(ref requster, FeatureName, dataFlow,arquments);

                newitem.OnDisconnected += Item_OnDisconnected;
                newitem.OnMessageResive += Item_OnMessageResive;

                Requesters.Add(newitem);
                return newitem;
            }
        }

        private void Item_OnMessageResive(object sender, EventArgIPCMessage e)
        {
            // The handler that received the message is passed on as the sender.
            OnMessageResive?.Invoke(sender, e);
        }

        private void Item_OnDisconnected(object sender, EventArgs e)
        {
            lock (Requesters)
            {
                Requesters.Remove(sender as RequestHandlerItem);
            }
        }

        public void dispose()
        {
        }

        public void init()
        {
        }

        public void FeatureStatusChange(enFeatureStatus status)
        {
            lock (Requesters)
            {
                foreach (var item in Requesters)
                {
                    // A fresh Event message, named OnStatusChange and carrying the status, is
                    // built for each handler.
                    item.writeMessageToClient(new IPCMessage<object>(EnIPCMessageClientAndTray.Event.ToString(), 0, new MessageParameterItem<MessageArgumentEventItem<enFeatureStatus>>()
                    {
                        Item = new MessageArgumentEventItem<enFeatureStatus>()
                        {
                            Name = nameof(Constants.Events.OnStatusChange),
                            Item = status,
                        }
                    }, true));
                }
            }
        }



        public void WriteMessage(int RequesterID, IIPCMessage<object> iPCMessage)
        {
            lock (Requesters)
            {
                try
                {
                    // Requester IDs are matched against each handler's hash code; with no match,
                    // requester is null and the next call throws, so the catch turns the call into
                    // a silent no-op, as it does for any send failure.
                    var requester = Requesters.FirstOrDefault(item => { return item.GetHashCode() == RequesterID; });
                    requester.writeMessageToDevice(iPCMessage);
                }
                catch (Exception)
                {
                    return;
                }
            }
        }
    }
}
