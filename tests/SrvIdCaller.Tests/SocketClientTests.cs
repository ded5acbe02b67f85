/*
 * Runs a ClsSocketClient over a loopback TCP pair, and the peer writes binary-formatted
 * MessageEventArgs straight to the stream. A line event must come through with its work, event,
 * line text and TelDate intact. A message whose Args is a StringBuilder rather than a
 * CallerIDMessagePackage must raise no event within 3 s.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Xunit;

namespace SrvIdCaller.Tests
{
    /// <summary> An event connection (ClsSocketClient) in binary mode: the peer sends each MessageEventArgs with the binary formatter </summary>
    public class SocketClientTests
    {
        [Fact]
        public void Binary_mode_reads_a_line_event_and_no_type_a_message_does_not_hold()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint once
            // Start has bound it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (var peer = new TcpClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port))
            {
                Socket socket = listener.AcceptSocket();
                listener.Stop();
                Type type = typeof(MessageEventArgs).Assembly.GetType("SrvIdCaller.Classes.ClsSocketClient");
                // The class is not public, so it is found and built through reflection, with true
                // as its second constructor argument.
                object client = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { socket, true }, null);
                var received = new BlockingCollection<MessageEventArgs>();
                // Events land in a blocking queue, so the test thread can wait for each one with a
                // timeout instead of hanging.
                type.GetEvent("OnResive").AddEventHandler(client, new EventHandler<MessageEventArgs>((sender, e) => received.Add(e)));
                var formatter = new BinaryFormatter();

                var line = new ClsPhoneLine(2, 2, "09121234567", "1402/01/20 10:30", 3, enLineState.Ringing);
                formatter.Serialize(peer.GetStream(), new MessageEventArgs(enMessageWork.SendServerDeviceEvent, new CallerIDMessagePackage(null, line, enLineEvent.Ring)));
                MessageEventArgs message;
                Assert.True(received.TryTake(out message, 30000));
                var package = (CallerIDMessagePackage)message.Args;
                Assert.Equal((enMessageWork.SendServerDeviceEvent, enLineEvent.Ring, "Line[2],State=Ringing,Rings=3,Phone=09121234567", "1402/01/20 10:30"),
                    (message.Work, package.Event, package.Line.ToString(), package.Line.TelDate));

                formatter.Serialize(peer.GetStream(), new MessageEventArgs(enMessageWork.Test, new StringBuilder("1MID;1;Test")));
                // When nothing arrives, message is left null, so the ?. operators keep the failure
                // text from throwing.
                Assert.False(received.TryTake(out message, 3000), "read a " + message?.Args?.GetType());
            }
        }
    }
}
