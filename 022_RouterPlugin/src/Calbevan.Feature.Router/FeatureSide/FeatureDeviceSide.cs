/*
 * Hosts a feature's device engine, loaded by reflection, and connects it to its clients in one of
 * two modes chosen at construction. In Router mode, a named-pipe server accepts connections. Each
 * connection is wrapped in a RequestHandlerItem kept in the Requests set, and every device event
 * is passed to all of them. In DatabaseBuffer mode, two LiteDB lists, cleared on start, act as
 * mailboxes: a background thread polls the to-device list, hands each request to the last handler
 * in the set and writes responses to the from-device list, where device events and handler
 * messages also go. Requests is shared by the event, connection and reader paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Calbevan.Common.Storage;
using Calbevan.Communication.IPC;
using Calbevan.Communication.IPC.Server;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Storage;
using Calbevan.Tray;
using System.Runtime.Serialization;
using System.Collections;
using Calbevan.Tray.Enums;
using Calbevan.Tray.Defines;
using System.Threading;
using LiteDB;
using Calbevan.Loger;
using System.Web.Script.Serialization;
using Calbevan.Tray.Common;

namespace Calbevan.Feature.Router.FeatureSide
{
    public class FeatureDeviceSide : ApplicationContext, IFeatureDeviceSide
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor; it selects the transport and the branch taken in
        /// FeatureDeviceSide_OnEvent and Item_OnMessage.
        /// </summary>
        private enDataFlowType DataFlowType;
        private IPCPipeLineServer IPCServer;
        /// <summary>
        /// Live handlers: added on connection, removed on disconnect, and locked in those paths and
        /// while events are passed on.
        /// </summary>
        private ISet<RequestHandlerItem> Requests = new HashSet<RequestHandlerItem>();
        private readonly string section = "FeatureDeviceSide";

        public LiteDbList<DbMessageStringItem> DbListEventsFromDevice;
        public LiteDbList<DbMessageStringItem> DbListEventsToDevice;

        #endregion

        #region Properties

        /// <summary>
        /// Loop condition for the reader thread; the loop in ReadDbLite ends once this is true.
        /// </summary>
        public bool Exit { get; private set; }
        public Thread ReaderTask { get; private set; }

        #endregion

        #region Constructor

        public FeatureDeviceSide()
        {

        }

        /// <summary> Hosts one feature: loads Calbevan.Feature.&lt;featureName&gt;.dll (from the host's folder, or by reference), hands its events on,
        /// and serves it on the pipe CALBEVAN.&lt;FEATURENAME&gt;.IPC (or through the LiteDB buffer) </summary>
        public FeatureDeviceSide(string featureName, enDataFlowType dataFlowType, bool loadFromFile)
        {
            DataFlowType = dataFlowType;
            if (loadFromFile)
                DeviceEngineLoader.Instance.LoadAssembelyFromFile(featureName);
            else
                DeviceEngineLoader.Instance.LoadAssembelyFromReference(featureName);
            // The handler is attached by reflection. If the loaded type has no event named
            // OnEvent, the null-conditional skips the call and no device events are forwarded.
            DeviceEngineLoader.Instance.DeviceType.GetEvent("OnEvent")?.AddEventHandler(DeviceEngineLoader.Instance.DeviceInstance, new EventHandler<EventArgsOnEvent>(FeatureDeviceSide_OnEvent));

            // Only Router mode gets a pipe server; with IPCServer left null, Open does nothing in
            // buffer mode.
            if (DataFlowType == enDataFlowType.Router)
                IPCServer = new IPCPipeLineServer($"CALBEVAN.{featureName.ToUpper()}.IPC", System.IO.Pipes.PipeDirection.InOut);
            else
                InitDbLiteReader(featureName);
            init();
        }

        #endregion

        #region Event Handler

        private void FeatureDeviceSide_OnEvent(object sender, EventArgsOnEvent e)
        {
            lock (Requests)
            {
                switch (DataFlowType)
                {
                    case enDataFlowType.Router:
                        {
                            lock (Requests)
                            {
                                // A handler that throws is logged and skipped, so the remaining
                                // handlers still get the event.
                                foreach (var Request in Requests)
                                {
                                    try
                                    {
                                        Request.RequestHandlerItem_OnEvent(sender, e);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Instance.WriteNew(ex);
                                    }
                                }
                            }
                            break;
                        }
                    case enDataFlowType.DatabaseBuffer:
                        {
                            // Events are stored with ID 0 rather than a request's ID, unlike the
                            // Response messages written by ReadDbLite.
                            var message = new IPCMessage<object>(EnIPCMessageClientAndTray.FeatureRouterEncourage.ToString(), 0, e.Argument, true);
                            DbListEventsFromDevice.UpsetItem(new DbMessageStringItem() { Message = message.ToString() });
                            break;
                        }
                }

            }
        }

        private void InitDbLiteReader(string databaseName)
        {
            DbListEventsFromDevice = new LiteDbList<DbMessageStringItem>(CalbevanTrayPaths.Instance.DbEventBufferFromDevice, databaseName);
            // Both buffers are emptied on start, so entries left from a previous run are never
            // replayed.
            DbListEventsFromDevice.Collection.DeleteAll();
            DbListEventsToDevice = new LiteDbList<DbMessageStringItem>(CalbevanTrayPaths.Instance.DbEventBufferToDevice, databaseName);
            DbListEventsToDevice.Collection.DeleteAll();
            // Buffer mode has no pipe, so a handler with a null item is created here by calling
            // the connection handler directly. ReadDbLite calls Requests.Last() and needs at least
            // one handler in the set.
            if (Requests.Count == 0)
            {
                IPCServer_OnConnected(this, new EventArgIPCItem() { Item = null });
            }
            ReaderTask = new Thread(new ThreadStart(ReadDbLite));
            // A background thread, so it does not keep the process alive on its own.
            ReaderTask.IsBackground = true;
            ReaderTask.Start();
        }

        private void ReadDbLite()
        {
            // Each pass drains the to-device list, then waits about one second before polling
            // again.
            while (!Exit)
            {
                try
                {
                    foreach (var item in DbListEventsToDevice.Collection.FindAll())
                    {
                        try
                        {
                            // The entry is deleted before it is processed, so one that fails below
                            // is logged and not tried again.
                            DbListEventsToDevice.Collection.Delete(item.ID);

                            var messageToDevice = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(item.Message);
                            // Only the last handler in the set answers buffered requests.
                            var findResult = Requests.Last().WriteMessageToDevice(messageToDevice);
                            var messageReceived = new IPCMessage<Dictionary<string, object>>(messageToDevice);
                            var result = new MessageParameterItem<MessageArgumentParameter<object>>() { Item = new MessageArgumentParameter<object>() };
                            // Strings are excluded because they are IEnumerable of char. An
                            // enumerable result is streamed: with three elements it yields three
                            // Response messages, one per element, plus a fourth whose Parameter is
                            // null to mark the end. All four carry the request's ID.
                            if (!(findResult is string) && typeof(IEnumerable).IsAssignableFrom(findResult.GetType()))
                            {
                                foreach (var cell in (IEnumerable)findResult)
                                {
                                    // Parameter is overwritten for each element; each message is
                                    // turned into a string and stored before the next assignment.
                                    result.Item.Parameter = cell;
                                    var message = new IPCMessage<object>("Response", messageReceived.ID, result, true);
                                    DbListEventsFromDevice.UpsetItem(new DbMessageStringItem() { Message = message.ToString() });
                                }
                                result.Item.Parameter = null;
                                var message2 = new IPCMessage<object>("Response", messageReceived.ID, result, true);
                                DbListEventsFromDevice.UpsetItem(new DbMessageStringItem() { Message = message2.ToString() });
                            }
                            else
                            {
                                // Any other result goes back as a single Response with no end
                                // marker.
                                result.Item.Parameter = findResult;
                                var message = new IPCMessage<object>("Response", messageReceived.ID, result, true);
                                DbListEventsFromDevice.UpsetItem(new DbMessageStringItem() { Message = message.ToString() });
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Instance.WriteNew(ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors while reading the collection are logged, and the loop goes on to the
                    // next pass.
                    Log.Instance.WriteNew(ex);
                }
                Thread.Sleep(999);
            }
        }
        #endregion

        #region IFeatureDeviceSide Methods

        public void dispose()
        {

        }

        public void init()
        {
            Open();
        }

        public void Open()
        {
            if ((IPCServer != null))
            {
                try
                {
                    IPCServer.Connect();
                    IPCServer.OnConnected += IPCServer_OnConnected;
                }
                catch (Exception ex)
                {
                    // Connection failures are logged and then rethrown as ExceptionHostCantOpen,
                    // so construction through init fails.
                    Log.Instance.WriteNew(ex);
                    throw new ExceptionHostCantOpen(string.Format("Cant open the host = {0} !", "CALBEVAN.SCALE.CALMENIA.IPC"), ex);
                }
            }
        }

        private void IPCServer_OnConnected(object sender,EventArgIPCItem e)
        {
            lock (Requests)
            {
                try
                {
                    RequestHandlerItem Item = null;
                    var itinerary = e.Item;

                    // Each connection's item gets its own handler, whose message and disconnect
                    // events feed back into this class. If construction throws, the error is
                    // logged and nothing is added.
                    Item = new RequestHandlerItem(ref itinerary);
                    Item.OnDisconnected += Item_OnDisconnected;
                    Item.OnMessage += Item_OnMessage;
                    Requests.Add(Item);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
            }
        }

        private void Item_OnMessage(object sender,EventArgIPCMessage e)
        {
            switch (DataFlowType)
            {
                // In Router mode, messages from handlers are not acted on here.
                case enDataFlowType.Router:
                    {

                        break;
                    }
                case enDataFlowType.DatabaseBuffer:
                    {
                        // In buffer mode, a handler's message is stored as text in the from-device
                        // list.
                        DbListEventsFromDevice.UpsetItem(new DbMessageStringItem() { Message = e.Message.ToString() });
                        break;
                    }
            }
        }

        private void Item_OnDisconnected(object sender, EventArgs e)
        {
            lock (Requests)
            {
                // A sender that is not a RequestHandlerItem becomes null, and nothing is removed.
                Requests.Remove(sender as RequestHandlerItem);
            }
        }

        #endregion
    }

    #region Exceptions

    /// <summary>
    /// A serializable exception with the usual constructors; the protected one rebuilds it from
    /// serialized data.
    /// </summary>
    [Serializable]
    class ExceptionMethodParameterRequired : Exception
    {
        public ExceptionMethodParameterRequired()
        {
        }

        public ExceptionMethodParameterRequired(string message) : base(message)
        {
        }

        public ExceptionMethodParameterRequired(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ExceptionMethodParameterRequired(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    #endregion Exceptions
}
