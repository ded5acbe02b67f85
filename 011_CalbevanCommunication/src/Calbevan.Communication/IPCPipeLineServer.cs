/*
 * Wraps a named pipe server for IPCMessage values under the name given at construction, tracking
 * connected client names in a set and forwarding each received message to subscribers of
 * OnMessageResive. Connect starts listening and Close stops it, while WriteMessage broadcasts only
 * while the set is non-empty.
 */
using NamedPipeWrapper;
using System;
using System.Collections.Generic;
using System.IO.Pipes;



namespace Calbevan.Communication.IPC
{
  public   class IPCPipeLineServer
    {
      private readonly NamedPipeServer<IPCMessage> pserver;
      /// <summary>
      /// Names of currently connected clients; a HashSet keeps one entry per name, so connections
      /// sharing a name count once.
      /// </summary>
      private readonly ISet<string> _clients;
      private string _PrimaryKey;
      private PipeDirection _PipeDirection;


        public IPCPipeLineServer(string PrimaryKey,PipeDirection PipeDirection, int CLientNum=1)
        {
            _clients = new HashSet<string>();
            _PrimaryKey = PrimaryKey;
            _PipeDirection = PipeDirection;

            pserver = new NamedPipeServer<IPCMessage>(_PrimaryKey);

            pserver.ClientConnected += ConnectionEstablished;
            pserver.ClientDisconnected += ConnectionLost;
            pserver.ClientMessage += ClientMessageReceived;
        }

        private void ClientMessageReceived(NamedPipeConnection<IPCMessage,IPCMessage> connection,IPCMessage message2)
        {
            try
            {
                // Handler exceptions are caught and logged here, so they do not propagate into the
                // pipe library's message callback.
                if (OnMessageResive != null)
                    OnMessageResive(connection, new EventArgIPCMessage { Message=message2 });
            }
            catch (Exception ex) { Calbevan.Loger.Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.error, ex); }
        }
        public event EventHandler<EventArgIPCMessage> OnMessageResive;

        private void ConnectionLost(NamedPipeConnection<IPCMessage, IPCMessage> connection)
        {
            _clients.Remove(connection.Name);
        }

        private void ConnectionEstablished(NamedPipeConnection<IPCMessage,IPCMessage> connection)
        {
            _clients.Add(connection.Name);
        }


        public  void Connect()
        {
            pserver.Start();
        }

        public  void Close()
        {
            pserver.Stop();
        }

        public void WriteMessage(IPCMessage Message)
        {
              // With no client connected the message is dropped silently, not queued.
              if   (_clients.Count>0)
              {
                  pserver.PushMessage(Message);
              }
        }
    }
}
