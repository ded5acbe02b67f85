/*
 * Runs a real named-pipe server and client in the test process to check the request and reply
 * protocol. Each test gets a pipe name of its own. The answering server rebuilds each request from
 * the Dictionary it arrives as, records it, and replies with the request's ID plus a computed
 * number. The tests check four things: the reply is matched to its request, the client reconnects
 * after the server restarts, message IDs are distinct, and a request that gets no reply ends in a
 * failure.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using Calbevan.Communication.IPC;
using Calbevan.Communication.IPC.Client;
using Calbevan.Communication.IPC.Server;
using Calbevan.Tray.Defines;
using Xunit;

namespace Calbevan.Communication.Tests
{
    /// <summary> The V2 pipe of 011 as the router uses it: a server per feature, a client per requester, replies matched by RefID. </summary>
    public class PipeLineTests
    {
        /// <summary>
        /// A new GUID in the name keeps tests from connecting to one another's servers, including a
        /// server left behind by an earlier run.
        /// </summary>
        private static string NewPipeName() => "CALBEVAN.TEST" + Guid.NewGuid().ToString("N").ToUpper() + ".IPC";

        /// <summary> A server that answers each request with the memory number it read from the request, plus one. </summary>
        private static IPCPipeLineServer StartAnsweringServer(string pipeName, List<IPCMessage<MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber>>> received)
        {
            var server = new IPCPipeLineServer(pipeName, PipeDirection.InOut);
            // The handlers are attached before Connect, so every connection the server accepts
            // already has its message handler.
            server.OnConnected += (sender, e) =>
            {
                var item = (IPCPipeLineItem)e.Item;
                item.OnMessageResive += (s, m) =>
                {
                    // The message arrives as a Dictionary read from JSON and is rebuilt through
                    // the typed IPCMessage constructor.
                    var request = new IPCMessage<MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber>>((Dictionary<string, object>)m.Message);
                    // The handler runs on the pipe's thread while the test reads the list, so
                    // access goes through the list's lock.
                    lock (received)
                        received.Add(request);
                    // The second argument carries the request's ID back, and the client matches
                    // the reply to its request by that ID. The Parameter is MemoryNumber plus one,
                    // so 41 is answered with 42.
                    item.WriteMessage(new IPCMessage<object>("Response", request.ID, new MessageParameterItem<MessageArgumentParameter<object>>
                    {
                        Item = new MessageArgumentParameter<object> { Parameter = request.Argument.Item.MemoryNumber + 1 }
                    }));
                };
            };
            server.Connect();
            return server;
        }

        /// <summary>
        /// The 0 sits in the place where the server's reply puts the request's ID.
        /// Requests_MadeOneAfterAnother_HaveDistinctIDs shows that each message still gets an ID of
        /// its own.
        /// </summary>
        private static IPCMessage<object> Request(int memoryNumber) =>
            new IPCMessage<object>("GetProduct", 0, new MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber>
            {
                Item = new MessageArgumentNetworkScaleMemoryNumber { MacAddress = "AA:BB:CC:DD:EE:FF", MemoryNumber = memoryNumber }
            });

        [Fact]
        public void SyncRequest_ReachesServerWhole_ReplyMatchedByRefID_AndClientReconnectsAfterServerRestart()
        {
            var pipeName = NewPipeName();
            var received = new List<IPCMessage<MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber>>>();
            var server = StartAnsweringServer(pipeName, received);
            var client = new IPCPipeLineClient(pipeName, PipeDirection.InOut, ".");
            var disconnected = new System.Threading.ManualResetEvent(false);
            client.OnDisconnect += (s, e) => disconnected.Set();
            try
            {
                client.Connect(true);
                var request = Request(41);
                var reply = client.WriteMessageSync(request);

                Assert.Equal(request.ID, reply.RefID);
                // Parameter comes back as an object read from JSON, so Convert.ToInt32 turns it
                // into an int whatever number type it arrived as.
                Assert.Equal(42, Convert.ToInt32(reply.Argument.Item.Parameter));
                var got = Assert.Single(received);
                // Comparing a tuple checks the name, the ID, the MAC and the memory number in one
                // assertion.
                Assert.Equal(("GetProduct", request.ID, "AA:BB:CC:DD:EE:FF", 41), (got.Message, got.ID, got.Argument.Item.MacAddress, got.Argument.Item.MemoryNumber));

                server.Close();
                // Closing the server must raise OnDisconnect on the client within ten seconds,
                // before a new server takes the same name.
                Assert.True(disconnected.WaitOne(10000));
                server = StartAnsweringServer(pipeName, received);
                // The client writes again without calling Connect, so this request only gets
                // through if the client reconnected by itself.
                var again = client.WriteMessageSync(Request(7));
                Assert.Equal(8, Convert.ToInt32(again.Argument.Item.Parameter));
            }
            finally
            {
                // The client and the server, which may be the restarted one, are closed even when
                // an assertion fails, so no pipe stays open.
                client.Close();
                server.Close();
            }
        }

        [Fact]
        public void Requests_MadeOneAfterAnother_HaveDistinctIDs()
        {
            var ids = new List<long>();
            for (int i = 0; i < 100; i++)
                ids.Add(Request(i).ID);
            // The set drops duplicates, so its count equals 100 only if all 100 IDs differ.
            Assert.Equal(ids.Count, new HashSet<long>(ids).Count);
        }

        [Fact]
        public void SyncRequest_WithoutReply_EndsInMessageResponseDidNotResiveException()
        {
            var pipeName = NewPipeName();
            var server = new IPCPipeLineServer(pipeName, PipeDirection.InOut);
            var unanswered = new List<object>();
            // This server records each message but never answers it.
            server.OnConnected += (sender, e) => ((IPCPipeLineItem)e.Item).OnMessageResive += (s, m) => { lock (unanswered) unanswered.Add(m.Message); };
            server.Connect();
            var client = new IPCPipeLineClient(pipeName, PipeDirection.InOut, ".");
            var events = new List<EventArgIPCMessage>();
            client.OnMessageResive += (s, e) => events.Add(e);
            try
            {
                client.Connect(true);
                var error = Assert.ThrowsAny<Exception>(() => client.WriteMessageSync(Request(1)));
                // The failure is checked by the name of the inner exception's type only.
                // WriteMessageSync may wrap that exception in any outer exception type.
                Assert.Equal("MessageResponseDidNotResiveException", error.InnerException?.GetType().Name);
                // Exactly one message reached the server, so the failure comes from the missing
                // reply and not from a request that was lost.
                Assert.Single(unanswered);
            }
            finally
            {
                client.Close();
                server.Close();
            }
        }
    }
}
