using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace SrvIdCaller.Tests
{
    /// <summary> A TCP event client of the program (text lines), connected once the program answers its alive check </summary>
    public sealed class EventClient : IDisposable
    {
        private readonly TcpClient client;
        private readonly StreamReader reader;

        public EventClient(int port)
        {
            TcpClient connected = null;
            // Connect fails with a SocketException until the program listens on the port, so this
            // retries every 100 ms for up to 60 s.
            ProgramRun.Wait(() => Connect(port, out connected), "connection to port " + port);
            client = connected;
            // A ReadLine waiting for an event that never comes fails after a minute instead of
            // hanging the test.
            client.ReceiveTimeout = 60000;
            var stream = client.GetStream();
            reader = new StreamReader(stream);
            var writer = new StreamWriter(stream) { AutoFlush = true };
            // the program may read the first line before it listens to it: ask until it answers
            ProgramRun.Wait(() =>
            {
                writer.WriteLine("1MID;1;ClientCheckServerAlive");
                // Waits up to one second (10 × 100 ms) for an answer before the check is written
                // again.
                for (int i = 0; i < 10 && !stream.DataAvailable; i++)
                    Thread.Sleep(100);
                return stream.DataAvailable;
            }, "answer to the alive check");
            // The first line must echo the alive check, so every later ReadLine gets an event.
            if (ReadLine() != "1MID;1;ClientCheckServerAlive")
                throw new InvalidOperationException("Not the alive answer");
        }

        private static bool Connect(int port, out TcpClient client)
        {
            client = new TcpClient();
            try
            {
                client.Connect("127.0.0.1", port);
                return true;
            }
            catch (SocketException)
            {
                // Each failed try closes its TcpClient; the next try starts with a new one.
                client.Close();
                return false;
            }
        }

        /// <summary> The next line the program sent, null once it closed the connection </summary>
        public string ReadLine() => reader.ReadLine();

        public void Dispose() => client.Close();
    }
}
