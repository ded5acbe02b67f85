/*
 * Relays messages between one tray-side pipe connection and a feature's device side, which is
 * reached either through a named-pipe client or through two LiteDB collections used as message
 * queues. The constructor opens the chosen transport and subscribes to tray-side messages, which
 * are forwarded to the device unchanged. Device messages first pass through a handshake step that
 * answers a GetArguments request with the stored arguments. After that step they go to the tray
 * socket and to the OnMessageResive event. Synchronous LiteDB requests wait in a static table of
 * response events keyed by message ID, and the background reader fills that table when a reply's
 * RefID matches.
 */
using Calbevan.Communication.IPC;
using Calbevan.Communication.IPC.Client;
using Calbevan.Tray;
using Calbevan.Tray.Defines;
using Calbevan.Tray.Enums;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Calbevan.Loger;
using Calbevan.Tray.Common;
using Calbevan.Feature.Base.Storage;
using Calbevan.Common.Storage;
using System.Web.Script.Serialization;
using System.Threading;
using Exception = System.Exception;

namespace Calbevan.Feature.Router.TraySide
{
    public class RequestHandlerItem : IDisposable, IRequestHandlerItem
    {
        private readonly IPCPipeLineItem SocketFromTraySide;

        /// <summary>
        /// Set once in the constructor from the current millisecond.
        /// </summary>
        private readonly int Handle;
        List<object> Arguments { get; set; }
        public event EventHandler<EventArgIPCMessage> OnMessageResive;
        public enDataFlowType DataFlowType { get; set; }
        public IPCPipeLineClient SocketToDeviceSide { get; }
        public bool HandshakeDone { get; private set; } = false;
        public Thread ReaderTask { get; private set; }
        public bool Exit { get; private set; } = false;

        /// <summary>
        /// Incoming queue polled by ReadDbLite; both LiteDB lists are created only in ViaLiteDB
        /// mode and stay null in ViaIPC mode.
        /// </summary>
        public LiteDbList<DbMessageStringItem> DbListEventsFromDevice;
        /// <summary>
        /// Outgoing queue written by writeMessageToDevice and writeMessageToDeviceSync.
        /// </summary>
        public LiteDbList<DbMessageStringItem> DbListEventsToDevice;

        private readonly string section = "RequestHandlerItem";

        /// <summary>
        /// Only the ViaIPC and ViaLiteDB cases set up a device transport; for any other value
        /// neither the pipe client nor the LiteDB lists are created.
        /// </summary>
        public RequestHandlerItem(ref IIPCPipeLineItem SocketFromTraySide, string featureName, enDataFlowType dataType, List<object> arguments)
        {
            // Millisecond ranges from 0 to 999, so Handle is an even number from 0 to 1998.
            Handle = DateTime.Now.Millisecond * 2;
            Arguments = arguments;
            DataFlowType = dataType;
            switch (DataFlowType)
            {
                case enDataFlowType.ViaIPC:
                    // The pipe name uses the upper-cased feature name on the local machine (".");
                    // for example, "scale" gives CALBEVAN.SCALE.IPC.
                    SocketToDeviceSide = new IPCPipeLineClient($"CALBEVAN.{featureName.ToUpper()}.IPC", System.IO.Pipes.PipeDirection.InOut, ".");
                    // The handshake handler is subscribed first and is swapped for
                    // IPCClient_OnMessageResive once GetArguments has been answered.
                    SocketToDeviceSide.OnMessageResive += Get_Argument_Request_IPCClient_OnMessageResive;
                    SocketToDeviceSide.OnDisconnect += IPCClient_OnDisconnect;
                    // OpenIPC rethrows a connection failure as ExceptionHostCantOpen, so the
                    // constructor fails when the pipe cannot be opened.
                    OpenIPC();
                    break;
                case enDataFlowType.ViaLiteDB:
                    InitDbLiteReader(featureName);
                    break;
            }

            if (SocketFromTraySide != null)
            {
                this.SocketFromTraySide = SocketFromTraySide as IPCPipeLineItem;
                this.SocketFromTraySide.OnMessageResive += SocketFromTraySide_OnMessageResive;
                this.SocketFromTraySide.OnDisconnected += SocketFromTraySide_OnDisconnected;
            }
        }

        /// <summary>
        /// Stores the arguments and sends them to the device as an ArgumentsSelect message whose
        /// reference ID is RequestMessageID.
        /// </summary>
        void ResponseArgumentsToDevice(List<object> arguments, long RequestMessageID = 0)
        {

            Arguments = arguments;
            var messageData = new MessageParameterItem<MessageArgumentSelect>
            {
                Item = new MessageArgumentSelect
                {
                    Arguments = arguments
                }
            };

            // Select Arguments from user
            var stream = new IPCMessage<object>(
                EnIPCMessageClientAndTray.ArgumentsSelect.ToString(),
                RequestMessageID,
                messageData);
            writeMessageToDevice(stream);
        }
        public void SetArguments(List<object> arguments)
        {
            // A reference ID of 0 sends the arguments without tying them to any particular device
            // request.
            ResponseArgumentsToDevice(arguments, 0);
        }
        public List<object> GetArguments()
        {
            return Arguments;
        }


        #region Read write Messages
        void InitDbLiteReader(string DatabaseName)
        {
            DbListEventsFromDevice = new LiteDbList<DbMessageStringItem>(CalbevanTrayPaths.Instance.DbEventBufferFromDevice, DatabaseName);
            DbListEventsToDevice = new LiteDbList<DbMessageStringItem>(CalbevanTrayPaths.Instance.DbEventBufferToDevice, DatabaseName);
            // Leftover outgoing messages are deleted before the reader starts, so the device does
            // not pick up entries that were queued before this handler existed.
            DbListEventsToDevice.Collection.DeleteAll();
            // A background thread does not keep the process alive after the foreground threads
            // end.
            ReaderTask = new Thread(ReadDbLite)
            {
                IsBackground = true
            };
            ReaderTask.Start();
        }

        /// <summary>
        /// Polls the incoming collection about once per second until Exit is set. Each message is
        /// parsed as JSON and routed either to a waiting synchronous caller or to the handshake or
        /// forwarding handler.
        /// </summary>
        private void ReadDbLite()
        {
            while (!Exit)
            {
                try
                {
                    var messages = DbListEventsFromDevice.Collection.FindAll();
                    foreach (var message in messages)
                    {
                        try
                        {
                            var convertor = new JavaScriptSerializer();
                            var dic = convertor.Deserialize<Dictionary<string, object>>(message.Message);
                            var m = new IPCMessage<Dictionary<string, object>>(dic);
                            // ResponseEvents is static, so this lock is shared with every other
                            // handler instance and with writeMessageToDeviceSync.
                            lock (ResponseEvents)
                            {
                                // A message whose RefID matches a pending synchronous request is
                                // handed to the waiting thread and does not reach the normal
                                // handlers.
                                if (ResponseEvents.ContainsKey(m.RefID))
                                {
                                    ResponseEvents[m.RefID].Response = dic;
                                    ResponseEvents[m.RefID].Set();
                                }

                                else
                                {
                                    // on connected
                                    if (HandshakeDone)
                                    {
                                        IPCClient_OnMessageResive(null, new EventArgIPCMessage() { Message = dic });
                                    }
                                    else
                                    {
                                        Get_Argument_Request_IPCClient_OnMessageResive(null, new EventArgIPCMessage() { Message = dic });
                                    }
                                }
                            }
                            // The message is deleted only after it has been handled without an
                            // exception. A message that fails stays in the collection and is tried
                            // again on the next pass.
                            DbListEventsFromDevice.Collection.Delete(message.ID);

                        }
                        catch (Exception exp)
                        {

                            Log.Instance.WriteNew(exp);
                        }
                    }

                }
                catch (Exception exp)
                {
                    Log.Instance.WriteNew(exp);
                }
                // Exit is checked once per pass, so Dispose can take up to about one second to
                // stop this loop.
                Thread.Sleep(999);
            }
        }
        #endregion Read write Messages
        /// <summary>
        /// Losing the tray connection also closes the device pipe when one exists.
        /// </summary>
        private void SocketFromTraySide_OnDisconnected(object sender, EventArgs e)
        {
            SocketToDeviceSide?.Close();
        }

        /// <summary>
        /// Before the handshake, any device message other than GetArguments is ignored. The message
        /// is cast to a dictionary, so a payload of another type throws here.
        /// </summary>
        void Get_Argument_Request_IPCClient_OnMessageResive(object sender, EventArgIPCMessage e)
        {
            if (new IPCMessage<MessageParameter>((Dictionary<string, object>)e.Message).Message == EnIPCMessageClientAndTray.GetArguments.ToString())
            {
                try
                {
                    // The argument list given to the constructor, or the one last set, is sent
                    // back to the device.
                    SetArguments(Arguments);
                    HandshakeDone = true;
                    // In LiteDB mode there is no pipe client, and the HandshakeDone flag by itself
                    // switches routing in ReadDbLite.
                    if (SocketToDeviceSide != null)
                    {
                        this.SocketToDeviceSide.OnMessageResive -= Get_Argument_Request_IPCClient_OnMessageResive;
                        this.SocketToDeviceSide.OnMessageResive += IPCClient_OnMessageResive;
                    }
                }
                catch (Exception exp)
                {
                    // The exception text is wrapped in an argument parameter and sent toward the
                    // tray side.
                    ExceptionCantSendArgumentToFeatureDeviceSide exc = new ExceptionCantSendArgumentToFeatureDeviceSide("Cant send connection Arguments to Device side!", exp);
                    var errMsg = new MessageParameterItem<MessageArgumentParameter<string>>
                    {
                        Item = new MessageArgumentParameter<string>()
                        {
                            Parameter = exc.ToString()
                        }
                    };
                    new IPCMessage<object>
                        (
                        EnIPCMessageClientAndTray.Disconnect.ToString(),
                        0,
                        errMsg
                        );
                    writeMessageToClient(errMsg);
                }

            }
        }

        /// <summary>
        /// A device-side disconnect drops the tray connection and raises OnDisconnected.
        /// </summary>
        private void IPCClient_OnDisconnect(object sender, EventArgs e)
        {
            SocketFromTraySide?.Disconnect();
            OnDisconnected?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Runs after the handshake and forwards each device message to the tray. Failures are
        /// logged and not rethrown to the pipe client.
        /// </summary>
        private void IPCClient_OnMessageResive(object sender, EventArgIPCMessage e)
        {
            try
            {
                writeMessageToClient(e.Message);
                Log.Instance.WriteNew(LogMesssageType.Debug, "IPCClient_OnMessageResive", "Done");
            }
            catch (Exception exp)
            {

                Log.Instance.WriteNew(exp);
            }
        }

        public void OpenIPC()
        {
            try
            {
                // Any failure here is logged and rethrown as ExceptionHostCantOpen.
                SocketToDeviceSide.Connect(true);
            }
            catch (Exception exp)
            {
                Log.Instance.WriteNew(exp);
                throw new ExceptionHostCantOpen($"Cant open the host = {"CALBEVAN.SCALE.CALMENIA.IPC"} !", exp);

            }
        }

        #region Events
        /// <summary>
        /// Forwards every tray-side message to the device through the active transport.
        /// </summary>
        private void SocketFromTraySide_OnMessageResive(object sender, EventArgIPCMessage e)
        {
            writeMessageToDevice(e.Message);
        }
        #endregion Events
        public void writeMessageToClient(dynamic value)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "writeMessageToClient", "Start");
            // The tray write is outside the try block, so its exceptions reach the caller. Only
            // exceptions from event subscribers are caught and logged.
            SocketFromTraySide?.WriteMessage(value);

            try
            {
                EventArgIPCMessage eArgs = new EventArgIPCMessage() { Message = value };
                OnMessageResive?.Invoke(this, eArgs);
            }
            catch (Exception exp)
            {

                Log.Instance.WriteNew(exp);
            }
            Log.Instance.WriteNew(LogMesssageType.Debug,
                "writeMessageToClient", "End Send message to system tray");
        }

        /// <summary>
        /// In LiteDB mode the message is stored as value.ToString(). For a DataFlowType other than
        /// the two handled ones, nothing is sent and only the log lines are written.
        /// </summary>
        public void writeMessageToDevice(dynamic value)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "writeMessageToDevice", "Start");
            switch (DataFlowType)
            {
                case enDataFlowType.ViaIPC:
                    Log.Instance.WriteNew(LogMesssageType.Debug, "writeMessageToDevice", "start Send message to Device by IPC", value);
                    SocketToDeviceSide?.WriteMessage(value);
                    break;

                case enDataFlowType.ViaLiteDB:
                    Log.Instance.WriteNew(LogMesssageType.Debug, "writeMessageToDevice", "start Send message to Device by DbLite", value);
                    DbListEventsToDevice.UpsetItem(new DbMessageStringItem
                    {
                        Message = value.ToString()
                    });
                    break;
            }
            Log.Instance.WriteNew(LogMesssageType.Debug, "writeMessageToDevice", "End Send message to Device");
        }
        /// <summary>
        /// Over IPC, returns the pipe client's synchronous reply, or null when there is no client.
        /// Over LiteDB, queues the message, registers a ResponseEvent under value.ID, and waits up
        /// to 5000 ms for ReadDbLite to set a reply with a matching RefID.
        /// </summary>
        public object writeMessageToDeviceSync(dynamic value)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "writeMessageToDeviceSync", "Start");
            Log.Instance.WriteNew(LogMesssageType.Debug, "writeMessageToDeviceSync", "start Send message to Device", value);
            IPCMessage<MessageParameterItem<MessageArgumentParameter<object>>> m;
            switch (DataFlowType)
            {
                case enDataFlowType.ViaIPC:
                    Log.Instance.WriteNew(LogMesssageType.Debug, "writeMessageToDeviceSync", "start Send message to Device by IPC Sync", value);
                    try
                    {
                        return SocketToDeviceSide?.WriteMessageSync(value);
                    }
                    catch (Exception exp)
                    {

                        throw exp;
                    }

                case enDataFlowType.ViaLiteDB:
                    Log.Instance.WriteNew(LogMesssageType.Debug, "writeMessageToDeviceSync", "start Send message to Device by DbLite Sync", value);
                    DbListEventsToDevice.UpsetItem(new DbMessageStringItem
                    {
                        Message = value.ToString()
                    });

                    lock (ResponseEvents)
                    {
                        // Dictionary.Add throws if another request with the same ID is already
                        // pending in any handler instance.
                        ResponseEvents.Add(value.ID, new ResponseEvent());
                    }
                    ResponseEvents[value.ID].Wait(5000);
                    var dic = (Dictionary<string, object>)ResponseEvents[value.ID].Response;
                    // A null Response means the wait ended without a reply. The entry is removed
                    // so the ID can be used again, and a TimeoutException is thrown.
                    if (dic == null)
                    {
                        lock (ResponseEvents)
                            ResponseEvents.Remove(value.ID);
                        throw new TimeoutException("Device side did not respond in time!");
                    }
                    m = new IPCMessage<MessageParameterItem<MessageArgumentParameter<object>>>(dic);
                    lock (ResponseEvents)
                        ResponseEvents.Remove(value.ID);
                    return m;
            }
            // Reached only for a DataFlowType that neither case handles.
            throw new Exception($"Data Flow Type '{DataFlowType}' is didnt handle");
        }

        public bool IsConnectedToDevice()
        {
            // Returns false in LiteDB mode, where no pipe client exists.
            return SocketToDeviceSide?.isConnected ?? false;
        }

        /// <summary>
        /// Shared by every instance, so message IDs must be unique across all handlers for replies
        /// to reach the right waiter.
        /// </summary>
        private static Dictionary<long, ResponseEvent> ResponseEvents = new Dictionary<long, ResponseEvent>();

        private void CheckMessage(IIPCMessage<object> message)
        {

        }

        /// <summary>
        /// Compares only the common prefix of the two argument lists by object.Equals. For example,
        /// [a, b] and [a] are equal, and an object with an empty list equals any handler. Other
        /// types fall back to the base comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is RequestHandlerItem)
            {
                RequestHandlerItem tmp = obj as RequestHandlerItem;
                if (tmp.Arguments.Count == 0)
                {
                    return true;
                }
                int count = tmp.Arguments.Count;
                if (Arguments.Count < count)
                {
                    count = Arguments.Count;
                }
                for (int i = 0; i < count; i++)
                {
                    if (!object.Equals(Arguments[i], tmp.Arguments[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            int num = 0;
            foreach (var item in Arguments)
            {
                // Order-dependent fold over the lower-cased string form of each argument. An empty
                // list gives 0, and a single argument s gives the string hash of s.
                num = num * -1324214452 + EqualityComparer<string>.Default.GetHashCode(item.ToString().ToLower());
            }
            return num;
        }

        /// <summary>
        /// Raised from IPCClient_OnDisconnect when the device pipe disconnects.
        /// </summary>
        public event EventHandler<EventArgs> OnDisconnected;

        public void Dispose()
        {
            // Ends ReadDbLite after its current pass before both connections are closed.
            Exit = true;
            SocketToDeviceSide?.Close();
            SocketFromTraySide?.Disconnect();
        }
    }
}
