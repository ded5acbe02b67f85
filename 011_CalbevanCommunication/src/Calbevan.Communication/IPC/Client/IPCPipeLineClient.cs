/*
 * Wraps a NamedPipeWrapper client for one named pipe and adds blocking request–reply calls on top
 * of its fire-and-forget PushMessage. WriteMessageSync registers an AutoResetEvent in SyncEvents
 * under the ID of the message it sends, pushes the message, and blocks. Client_ServerMessage runs
 * on the library's callback thread and turns each incoming message into an IPCMessage. If that
 * message's RefID matches a waiting ID, it stores the message in SyncEventResults and signals the
 * event instead of raising OnMessageResive. Both dictionaries are shared between those threads and
 * are touched only under the SyncEvents lock. Connect starts the client and must run before any
 * write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calbevan.Loger;
using NamedPipeWrapper;
using System.IO.Pipes;
using System.Threading;
using Calbevan.Communication.Exceptions;
using Calbevan.Tray.Defines;

namespace Calbevan.Communication.IPC.Client
{
    public class IPCPipeLineClient
    {
        private NamedPipeClient<Object> Client;


        /// <summary>
        /// Connect sets this to true once Start returns, and the library's Disconnected event sets
        /// it back to false; it never probes the pipe itself.
        /// </summary>
        public bool isConnected
        {
            get
            {
                return _isConnected;
            }
        }

        private bool _isConnected = false;
        private string _PrimaryKey;
        private PipeDirection _PipeDirection;

        public event EventHandler<EventArgIPCMessage> OnMessageResive;
        public event EventHandler<EventArgs> OnDisconnect;

        string section = "IPCPipeLineClient";


        Dictionary<long, DateTime> KeyGarbage = new Dictionary<long, DateTime>();

        /// <summary>
        /// Holds pending synchronous requests, keyed by the ID of the sent message; a reply matches
        /// when its RefID equals one of these keys.
        /// </summary>
        private readonly Dictionary<long, AutoResetEvent> SyncEvents = new Dictionary<long, AutoResetEvent>();
        /// <summary>
        /// Passes replies from the receive callback to the waiting sender; an entry lives only
        /// between the signal and the waiter removing it.
        /// </summary>
        private readonly Dictionary<long, IIPCMessage<MessageParameterItem<MessageArgumentParameter<object>>>> SyncEventResults = new Dictionary<long, IIPCMessage<MessageParameterItem<MessageArgumentParameter<object>>>>();

        public IPCPipeLineClient(string PrimaryKey, PipeDirection PipeDirection,string serverName=".")
        {
            _PrimaryKey = PrimaryKey;
            _PipeDirection = PipeDirection;




            // A serverName of "." addresses the local machine, the usual named-pipe convention.
            Client = new NamedPipeClient<Object>( PrimaryKey, serverName);
            Client.Disconnected += Client_Disconnected;
            Client.Error += Client_Error;
            Client.ServerMessage += Client_ServerMessage;
        }

        private void Client_Error(Exception exception)
        {
            Log.Instance.WriteNew(exception);

        }

        private void Client_ServerMessage(NamedPipeConnection<Object, Object> connection, Object message)
        {
            EventArgIPCMessage E = new EventArgIPCMessage
            {
                Message = message
            };


       

            lock (SyncEvents)
            {
                // Matching is tried only while some WriteMessageSync is waiting, so at other times
                // messages go straight to the event without being converted.
                if (SyncEvents.Keys.Count>0)
                {

                    IPCMessage<MessageParameterItem<MessageArgumentParameter<object>>> msg;
                    if (message is IPCMessage<MessageParameterItem<MessageArgumentParameter<object>>>)
                    {
                        msg = (IPCMessage<MessageParameterItem<MessageArgumentParameter<object>>>)message;

                    }
                    else if (message is System.Collections.Generic.Dictionary<string, dynamic>)
                    {
                        // A plain dictionary is rebuilt through the IPCMessage dictionary
                        // constructor, which needs Message, ID, RefID and LastPart entries plus an
                        // Argument or ArgumentJson entry.
                        msg = new IPCMessage<MessageParameterItem<MessageArgumentParameter<object>>>((System.Collections.Generic.Dictionary<string, dynamic>)message);

                    }
                    else
                    {
                        msg = null;
                    }

                    // A matched reply is consumed here and never reaches OnMessageResive; any
                    // other message, including one whose RefID is unknown, falls through to the
                    // event.
                    if (msg != null && SyncEvents.ContainsKey(msg.RefID))
                    {
                        SyncEventResults.Add(msg.RefID, msg);
                        SyncEvents[msg.RefID].Set();
                        return;
                    }


                }
               

            }
            // The sender passed to handlers is the pipe connection, not this client.
            OnMessageResive?.Invoke(connection, E);
            E = null;

          

        }

        private void Client_Disconnected(NamedPipeConnection<object, object> connection)
        {
            _isConnected = false;
            OnDisconnect?.Invoke(this, new EventArgs());
        }

        public void Connect(bool TryOnDisconnect=true)
        {

            _isConnected = false;


            
               
                // Start opens the library's connection; AutoReconnect is set afterwards, so a lost
                // pipe is reopened only when TryOnDisconnect is true.
                Client.Start();
                Client.AutoReconnect = TryOnDisconnect;
            
                _isConnected = true;

        }

        public void Close( )
        {
            Client.Stop();
        }

        public void WriteMessage(IPCMessage<Object> Message)
        {

            Client.PushMessage(Message);
        }

        public void WriteMessage(Dictionary<string,dynamic> Message) {

            Client.PushMessage(Message);
        }


        public IIPCMessage<MessageParameterItem<MessageArgumentParameter<object>>> WriteMessageSync(Dictionary<string, dynamic> message)
        {

            // The reply is awaited under the dictionary's "ID" entry, so that entry must exist and
            // convert to long.
            long id= Convert.ToInt64(message["ID"]);

           var stuff = new AutoResetEvent(false);
            IIPCMessage<MessageParameterItem<MessageArgumentParameter<object>>> result;
           // The waiter is registered before the push so that an immediate reply still finds it; a
           // duplicate ID makes Dictionary.Add throw ArgumentException here, outside the try.
           lock (SyncEvents)
                SyncEvents.Add(id, stuff);

            try
            {
               

                Client.PushMessage(message);
               
            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(e);
                lock (SyncEvents)
                    SyncEvents.Remove(id);

                throw new Exception("Cant Write or Didnt get response from Pipe .", e);

            }

            

            // Waits at most 10 seconds; the wait's return value is not used, and only the presence
            // of a stored result decides success.
            stuff.WaitOne(10000, true);

            lock (SyncEvents)
            {
                // With no stored reply the waiter is removed, and in this overload
                // MessageResponseDidNotResiveException reaches the caller unwrapped.
                if (!SyncEventResults.ContainsKey(id))
                {
                    SyncEvents.Remove(id);
                    throw new MessageResponseDidNotResiveException("Message ="+ message.ToString());
                }
                result = SyncEventResults[id];
                   
                SyncEventResults.Remove(id);
                SyncEvents.Remove(id);

            }


            return result;
        }



        /// <summary>
        /// Follows the same flow as the dictionary overload but is keyed by message.ID. Because
        /// everything sits in one try, a timeout or a duplicate ID reaches the caller as a plain
        /// Exception whose InnerException holds the original.
        /// </summary>
        public IIPCMessage<MessageParameterItem<MessageArgumentParameter<object>>> WriteMessageSync(IIPCMessage<object> message)
        {
            try
            {

                
              
                 var stuff = new AutoResetEvent(false);
                IIPCMessage<MessageParameterItem<MessageArgumentParameter<object>>> result;

                lock (SyncEvents)
                    SyncEvents.Add(message.ID,stuff);
                
                Client.PushMessage(message);
                
                stuff.WaitOne(10000, true);

                lock (SyncEvents)
                {
                    if (!SyncEventResults.ContainsKey(message.ID))
                    {
                        SyncEvents.Remove(message.ID);
                        throw new MessageResponseDidNotResiveException("Message =" + message.ToString());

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

    }
}
