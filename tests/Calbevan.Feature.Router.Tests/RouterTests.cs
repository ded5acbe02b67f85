using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Calbevan.Feature.Communication.Gsm.Tests;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Router.TraySide;
using Calbevan.Tests;
using Calbevan.Tray.Common.Classes;
using Xunit;

namespace Calbevan.Feature.Router.Tests
{
    /// <summary>
    /// The service's side of the router (FeatureTraySide, RequestHandlerItem) against the feature host started as the service
    /// starts it (mono bin/Calbevan.Features.exe Communication.Gsm), with the GSM feature of this repository and the simulated
    /// modem of its tests: its Test method sends an OnTest event for the requester that called it.
    /// </summary>
    public sealed class RouterTests : IClassFixture<RouterTests.Host>
    {
        public sealed class Host : IDisposable
        {
            public readonly FeatureHostProcess Process = new FeatureHostProcess("Communication.Gsm");
            public void Dispose() => Process.Dispose();
        }

        private readonly FeatureHostProcess host;
        public RouterTests(Host fixture) { host = fixture.Process; }

        /// <summary> A requester with a GSM device's arguments [UniqueID, baud rate, port] </summary>
        private RequestHandlerItem Requester(string port) => host.AddRequester(Tools.Device.GetUniqueID(port).UniqueID, "9600", port);

        private static Dictionary<string, object> Item(Dictionary<string, object> message) =>
            (Dictionary<string, object>)((Dictionary<string, object>)message["Argument"])["Item"];

        [Fact]
        public void Host_AnswersACallByName_AndSendsAnEventOnlyToTheRequesterItIsFor()
        {
            using (var modem = new ModemOnPty())
            {
                var first = Requester(modem.PortName);
                // No device exists at this path. It only gives a second requester whose arguments
                // differ from the modem's.
                var second = Requester("/dev/calbevan-test-none");

                IPCMessage<object> request;
                IIPCMessage<MessageParameterItem<MessageArgumentParameter<object>>> reply;
                var watch = Stopwatch.StartNew();
                // IsDeviceReady is asked again every 200 ms for up to 20 s, until the host reports
                // true.
                do
                {
                    request = new IPCMessage<object>("IsDeviceReady", 0, null);
                    reply = (IIPCMessage<MessageParameterItem<MessageArgumentParameter<object>>>)first.writeMessageToDeviceSync(request);
                    // Every synchronous reply must refer back to the ID of its own request.
                    Assert.Equal(request.ID, reply.RefID);
                } while (!true.Equals(reply.Argument.Item.Parameter) && watch.Elapsed.TotalSeconds < 20 && Sleep());
                Assert.Equal(true, reply.Argument.Item.Parameter);

                first.writeMessageToDevice(new IPCMessage<object>("Test", 0, new MessageParameterItem<string> { Item = "ping" }));
                Dictionary<string, object> e;
                // Other events, such as the connect event, are skipped until OnTest arrives or the
                // wait ends with null.
                while ((e = host.WaitFor(first, "Event")) != null && (string)Item(e)["Name"] != "OnTest") { }
                Assert.NotNull(e);
                Assert.Equal("ping", Item(e)["Item"]);

                // the host hands the event to each requester; the other one's arguments do not match it (IsMine)
                while ((e = host.WaitFor(second, "Event", 3000)) != null)
                    Assert.NotEqual("OnTest", (string)Item(e)["Name"]);
            }
        }

        /// <summary>
        /// This returns true so it can sit in the loop condition and pause between attempts.
        /// </summary>
        private static bool Sleep()
        {
            Thread.Sleep(200);
            return true;
        }

        [Fact]
        public void UnknownMethodName_IsAnsweredWithExceptionResponse()
        {
            var requester = Requester("/dev/calbevan-test-none");
            requester.writeMessageToDevice(new IPCMessage<object>("NoSuchMethod", 0, null));
            Dictionary<string, object> answer;
            // ExceptionResponses about other requests are skipped until one names NoSuchMethod.
            while ((answer = host.WaitFor(requester, "ExceptionResponse")) != null && !((string)Item(answer)["Item"]).Contains("NoSuchMethod")) { }
            Assert.NotNull(answer);
            Assert.Equal("Exception", Item(answer)["Name"]);
            Assert.Contains("ExceptionFeatureMethodDidntExist: NoSuchMethod", (string)Item(answer)["Item"]);
        }
    }
}
