/*
 * Wraps a NamedPipeWrapper client that sends and receives IPCMessage objects over a named pipe,
 * and re-raises its server-message and disconnect callbacks as .NET events. The constructor builds
 * the pipe and wires up the callbacks, Connect starts it, WriteMessage pushes outgoing messages
 * and Close stops it. The connected flag is shared by Connect, which sets it, and the disconnect
 * callback, which clears it.
 */
using System;
using NamedPipeWrapper;
using System.IO.Pipes;
using Calbevan.Communication.IPC;

namespace Calbevan.Communication.IPC
{
    public class IPCPipeLineClient
    {
        public bool isConnected
        {
            get { return _IsConnected; }
        }

        public event EventHandler<EventArgIPCMessage> OnMessageResive;
        public event EventHandler<EventArgs> OnDisconnect;

        private NamedPipeClient<IPCMessage> _Pipe;
        private bool _IsConnected = false;
        private string _PrimaryKey;
        private PipeDirection _PipeDirection;


        public IPCPipeLineClient(string PrimaryKey, PipeDirection PipeDirection)
        {
            _PrimaryKey = PrimaryKey;
            _PipeDirection = PipeDirection;

            _Pipe = new NamedPipeClient<IPCMessage>(PrimaryKey, PipeDirection);

            // The callbacks are attached before Start is called, so no early notification is
            // missed.
            _Pipe.Disconnected += _Pipe_Disconnected;

            _Pipe.ServerMessage += _Pipe_ServerMessage;
        }

        void _Pipe_ServerMessage(NamedPipeConnection<IPCMessage, IPCMessage> connection, IPCMessage message)
        {
            if (this.OnMessageResive != null)
            {
                // The sender passed on is the pipe connection, not this client.
                this.OnMessageResive(connection, new EventArgIPCMessage { Message = message });
            }
        }

        void _Pipe_Disconnected(NamedPipeConnection<IPCMessage, IPCMessage> connection)
        {            
            // The flag is cleared before handlers run, so handlers already see the client as
            // disconnected.
            _IsConnected = false;

            if (this.OnDisconnect != null)
            {
                this.OnDisconnect(connection, EventArgs.Empty);
            }
        }

        public void Connect(bool TryOnDisconnect = true)
        {
            // The flag becomes true only when Start returns; if Start throws, it stays false.
            _IsConnected = false;

            _Pipe.Start();

            _IsConnected = true;
        }


        public void Close()
        {
            _Pipe.Stop();
        }


        public void WriteMessage(IPCMessage Message)
        {

            _Pipe.PushMessage(Message);            
        }


    }
}
