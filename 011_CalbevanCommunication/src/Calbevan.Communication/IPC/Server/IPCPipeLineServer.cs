/*
 * Hosts a NamedPipeWrapper server on the pipe named by PrimaryKey and wraps each client connection
 * in an IPCPipeLineItem. Clients holds each item under its connection name until that connection
 * disconnects. Consumers subscribe to OnConnected to receive each new item and talk to that client
 * through it. Connect starts listening, and Close stops the server.
 */
using System;
using System.Collections.Generic;
using Calbevan.Loger;
using NamedPipeWrapper;
using System.Xml.Serialization;
using System.IO.Pipes;
using Calbevan.Communication.Defines;
using Calbevan.Tray.Defines;

namespace Calbevan.Communication.IPC.Server
{
    public class IPCPipeLineServer 
    {
        public event EventHandler<EventArgIPCItem> OnConnected;

        private readonly NamedPipeServer<Object> Server;
        private string _PrimaryKey;
        private PipeDirection _PipeDirection;

        /// <summary>
        /// Connection names are compared case-insensitively; Add in the connect handler throws if
        /// the name is already present.
        /// </summary>
        readonly IDictionary<string, IPCPipeLineItem> Clients = new Dictionary<string, IPCPipeLineItem>(StringComparer.OrdinalIgnoreCase);

        string section = "IPCPipeLineServer";

        public IPCPipeLineServer(string PrimaryKey, PipeDirection PipeDirection,int CLientNum=1)
        {
            _PrimaryKey = PrimaryKey;
            _PipeDirection = PipeDirection;



            Server = new NamedPipeServer<Object>( _PrimaryKey);

            Server.ClientConnected += Server_ClientConnected;
            Server.ClientDisconnected += Server_ClientDisconnected;
            Server.ClientMessage += Server_ClientMessage;
            Server.Error += Server_Error;
        }

        private void Server_Error(Exception exception)
        {
            Log.Instance.WriteNew(exception);
        }

        /// <summary>
        /// Left empty because each IPCPipeLineItem receives its connection's messages through its
        /// own handler.
        /// </summary>
        private void Server_ClientMessage(NamedPipeConnection<object, object> connection, object message)
        {

        }

        private void Server_ClientDisconnected(NamedPipeConnection<Object, Object> connection)
        {
            Clients.Remove(connection.Name);

        }

        private void Server_ClientConnected(NamedPipeConnection<Object, Object> connection)
        {

            // The item attaches its handlers before OnConnected runs, so a subscriber that hooks
            // the item inside the event sees the messages that follow.
            var item = new IPCPipeLineItem(ref connection);

            Clients.Add(connection.Name,item);


            try
            {
                // The item is both the sender and the payload; handler exceptions are logged so
                // that the server keeps running.
                OnConnected?.Invoke(item, new EventArgIPCItem { Item = item });
            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(e);
            }
        }

        public void Connect( )
        {

            Server.Start();

           
        }

        public void Close()
        {
            Server.Stop();
        }

        /// <summary>
        /// Pushes through the underlying server rather than through one item; an item's
        /// WriteMessage addresses a single client.
        /// </summary>
        public void WriteMessage(IPCMessage<object> Message)
        {
            Server.PushMessage(Message);
        }

    }
}
