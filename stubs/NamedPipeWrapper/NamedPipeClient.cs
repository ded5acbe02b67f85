// Stand-in for NamedPipeWrapper (not served): a pipe client that connects in the background, keeps what is pushed
// until it is connected, and connects again after the server goes away when AutoReconnect is set.
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Threading;

namespace NamedPipeWrapper
{
    public class NamedPipeClient<T> where T : class
    {
        public bool AutoReconnect { get; set; }

        public event ConnectionMessageEventHandler<T, T> ServerMessage;
        public event ConnectionEventHandler<T, T> Disconnected;
        public event PipeExceptionEventHandler Error;

        private readonly string pipeName;
        private readonly string serverName;
        private readonly List<T> pending = new List<T>();
        private NamedPipeConnection<T, T> connection;
        private volatile bool stopped;

        /// <summary>
        /// AutoReconnect starts false in this stub, while NamedPipeWrapper's client constructor
        /// sets it to true.
        /// </summary>
        public NamedPipeClient(string pipeName, string serverName = ".")
        {
            this.pipeName = pipeName;
            this.serverName = serverName;
        }

        public NamedPipeClient(string pipeName, PipeDirection direction) : this(pipeName)
        {
        }

        public void Start()
        {
            stopped = false;
            new Thread(Connect) { IsBackground = true, Name = pipeName + " client" }.Start();
        }

        public void Stop()
        {
            stopped = true;
            NamedPipeConnection<T, T> current;
            lock (pending)
                current = connection;
            current?.Close();
        }

        /// <summary>
        /// A message pushed before a connection exists is kept and sent once one opens, whereas
        /// NamedPipeWrapper's client drops it.
        /// </summary>
        public void PushMessage(T message)
        {
            lock (pending)
            {
                if (connection != null)
                    connection.PushMessage(message);
                else
                    pending.Add(message);
            }
        }

        /// <summary>
        /// Connects straight to the named pipe, with none of the handshake pipe that
        /// NamedPipeWrapper uses to give each client its own pipe name.
        /// </summary>
        private void Connect()
        {
            while (!stopped)
            {
                var stream = new NamedPipeClientStream(serverName, pipeName, PipeDirection.InOut);
                try
                {
                    stream.Connect(500);
                }
                catch (TimeoutException)
                {
                    stream.Dispose();
                    continue;
                }
                catch (Exception e)
                {
                    stream.Dispose();
                    Error?.Invoke(e);
                    Thread.Sleep(500);
                    continue;
                }

                var opened = new NamedPipeConnection<T, T>(pipeName, stream);
                opened.ReceiveMessage += (c, message) => ServerMessage?.Invoke(c, message);
                opened.Disconnected += OnDisconnected;
                opened.Error += e => Error?.Invoke(e);
                lock (pending)
                {
                    if (stopped)
                    {
                        stream.Dispose();
                        return;
                    }
                    connection = opened;
                    opened.Open();
                    foreach (var message in pending)
                        opened.PushMessage(message);
                    pending.Clear();
                }
                return;
            }
        }

        private void OnDisconnected(NamedPipeConnection<T, T> closed)
        {
            lock (pending)
                if (connection == closed)
                    connection = null;
            Disconnected?.Invoke(closed);
            if (AutoReconnect && !stopped)
                Start();
        }
    }
}
