// Stand-in for NamedPipeWrapper (not served): a pipe server that accepts any number of clients on one pipe name.
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Threading;

namespace NamedPipeWrapper
{
    public class NamedPipeServer<T> where T : class
    {
        public event ConnectionEventHandler<T, T> ClientConnected;
        public event ConnectionEventHandler<T, T> ClientDisconnected;
        public event ConnectionMessageEventHandler<T, T> ClientMessage;
        public event PipeExceptionEventHandler Error;

        private readonly string pipeName;
        private readonly List<NamedPipeConnection<T, T>> connections = new List<NamedPipeConnection<T, T>>();
        private NamedPipeServerStream waiting;
        private volatile bool running;

        public NamedPipeServer(string pipeName)
        {
            this.pipeName = pipeName;
        }

        public void Start()
        {
            running = true;
            new Thread(Listen) { IsBackground = true, Name = pipeName + " listener" }.Start();
        }

        public void Stop()
        {
            running = false;
            try { waiting?.Dispose(); } catch (Exception) { }
            NamedPipeConnection<T, T>[] open;
            lock (connections)
                open = connections.ToArray();
            foreach (var connection in open)
                connection.Close();
        }

        public void PushMessage(T message)
        {
            lock (connections)
                foreach (var connection in connections)
                    connection.PushMessage(message);
        }

        private void Listen()
        {
            while (running)
            {
                try
                {
                    // Every client connects straight to this one pipe name, whereas
                    // NamedPipeWrapper's server first hands each client a separate pipe name over
                    // a handshake pipe and serves it there.
                    waiting = new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte);
                    waiting.WaitForConnection();
                    var connection = new NamedPipeConnection<T, T>(pipeName, waiting);
                    waiting = null;
                    connection.ReceiveMessage += (c, message) => ClientMessage?.Invoke(c, message);
                    connection.Disconnected += OnDisconnected;
                    connection.Error += e => Error?.Invoke(e);
                    lock (connections)
                        connections.Add(connection);
                    ClientConnected?.Invoke(connection);
                    connection.Open();
                }
                catch (Exception e) when (!(e is ThreadAbortException))
                {
                    if (running)
                    {
                        Error?.Invoke(e);
                        Thread.Sleep(100);
                    }
                }
            }
        }

        private void OnDisconnected(NamedPipeConnection<T, T> connection)
        {
            lock (connections)
                connections.Remove(connection);
            ClientDisconnected?.Invoke(connection);
        }
    }
}
