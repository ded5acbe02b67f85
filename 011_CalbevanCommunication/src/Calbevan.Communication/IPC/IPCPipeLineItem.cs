/*
 * Wraps one server-side NamedPipeConnection handed over by IPCPipeLineServer and gives the server
 * the send, request–reply and event surface the client has. Connection_ReceiveMessage runs on the
 * library's thread. It routes a message whose RefID matches a pending WriteMessageSync ID to that
 * waiter through SyncEvents and SyncEventResults, under the SyncEvents lock. Every other message
 * raises OnMessageResive with this item as sender. Errors from sends and from event handlers are
 * logged rather than thrown, except in WriteMessageSync.
 */
using Calbevan.Communication.Defines;
using Calbevan.Loger;
using Calbevan.Tray.Defines;
using NamedPipeWrapper;
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;
using System.Threading;

namespace Calbevan.Communication.IPC
{
    public class IPCPipeLineItem : IIPCPipeLineItem
    {

        public event EventHandler<EventArgIPCMessage> OnMessageResive;
        public event EventHandler<EventArgs> OnDisconnected;

        private readonly string section = "IPCPipeLineItem";

        NamedPipeConnection<object, object> connection;

        private readonly Dictionary<long, AutoResetEvent> SyncEvents = new Dictionary<long, AutoResetEvent>();
        private readonly Dictionary<long, IIPCMessage<object>> SyncEventResults = new Dictionary<long, IIPCMessage<object>>();

        /// <summary>
        /// The connection is passed by ref but only stored; the item attaches its own receive and
        /// disconnect handlers to it here.
        /// </summary>
        public IPCPipeLineItem(ref NamedPipeConnection<object, object> connection)
        {
            this.connection = connection;
            this.connection.ReceiveMessage += Connection_ReceiveMessage;
            this.connection.Disconnected += Connection_Disconnected;

        }

        private void Connection_Disconnected(NamedPipeConnection<object, object> connection)
        {
            try
            {

                OnDisconnected?.Invoke(this, new EventArgs());

            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(e);
            }
        }

        public void Disconnect()
        {
            try
            {
                connection.Close();

            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(e);
            }


        }

        private void Connection_ReceiveMessage(NamedPipeConnection<object, object> connection, object message)
        {
            try
            {
                // Every incoming message is logged before it is routed.
                Log.Instance.WriteNew(LogMesssageType.Joint, message);


                lock (SyncEvents)
                {
                    if (SyncEvents.Keys.Count > 0)
                    {

                        IPCMessage<object> msg;
                        if (message is IPCMessage<object>)
                        {
                            msg = (IPCMessage<object>)message;
                        }
                        else
                        {
                            // A message that is neither an IPCMessage<object> nor a
                            // Dictionary<string, object> makes this cast throw; the outer catch
                            // logs it, and no event is raised.
                            msg = new IPCMessage<object>((System.Collections.Generic.Dictionary<string, object>)message);

                        }


                        // A matched reply is consumed here and is not raised as OnMessageResive.
                        if (SyncEvents.ContainsKey(msg.RefID))
                        {
                            SyncEventResults.Add(msg.RefID, msg);
                            SyncEvents[msg.RefID].Set();
                            return;
                        }


                    }


                }


                OnMessageResive?.Invoke(this, new EventArgIPCMessage
                {
                    Message = message
                });


            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(e);
            }
        }

        /// <summary>
        /// Lets code in this assembly raise OnMessageResive with a ready-made message, skipping the
        /// reply matching.
        /// </summary>
        internal void DoMessageResive(IPCMessage<Dictionary<string, dynamic>> message)
        {
            try
            {
                OnMessageResive?.Invoke(this, new EventArgIPCMessage
                {
                    Message = message
                });



            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(e);
            }
        }

        /// <summary>
        /// Push failures are logged and swallowed, so the caller gets no signal that the write
        /// failed.
        /// </summary>
        public void WriteMessage(IIPCMessage<object> message)
        {
            try
            {
                connection.PushMessage(message);

            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(e);

            }
        }

        /// <summary>
        /// A missing reply throws KeyNotFoundException. The catch below wraps that, a push error or
        /// a duplicate-ID error into a plain Exception.
        /// </summary>
        public IIPCMessage<object> WriteMessageSync(IIPCMessage<object> message)
        {
            try
            {

                var stuff = new AutoResetEvent(false);
                IIPCMessage<object> result;

                lock (SyncEvents)
                    SyncEvents.Add(message.ID, stuff);

                connection.PushMessage(message);


                // Waits at most 5 seconds, half the client's limit; the wait's return value is
                // ignored, and only a stored reply counts.
                stuff.WaitOne(5000, true);

                lock (SyncEvents)
                {
                    if (!SyncEventResults.ContainsKey(message.ID))
                    {
                        SyncEvents.Remove(message.ID);
                        throw new KeyNotFoundException("Message =" + message.ToString());
                    }
                    result = SyncEventResults[message.ID];

                    SyncEventResults.Remove(message.ID);
                    SyncEvents.Remove(message.ID);

                }


                return result;

            }
            catch (Exception e)
            {

                Log.Instance.WriteNew(e);
                throw new Exception("Cant Write or Didnt get response from Pipe .", e);
            }
        }

        /// <summary>
        /// Like the other WriteMessage, this logs and swallows push errors.
        /// </summary>
        public void WriteMessage(Dictionary<string, dynamic> message)
        {
            try
            {
                connection.PushMessage(message);

            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(e);

            }
        }
    }
}
