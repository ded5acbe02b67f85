/*
 * Checks the GSM feature end to end: one feature-host process serves the whole class, and xUnit
 * builds a new FeatureHostTests for each test. Each test therefore gets a fresh ModemOnPty and a
 * requester keyed by the UniqueID of that pseudo-terminal's port. Methods go to the host by name
 * through Call. Events are read from what the host sends the requester, and each wait consumes
 * them. Tests assert both on the feature's replies and on the modem's own state (Sent, Inbox), so
 * one run checks the commands that reached the wire as well as the results the requester saw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Calbevan.Communication.IPC;
using Calbevan.Tests;
using Calbevan.Tray.Common.Classes;
using Calbevan.Tray.Common.Storage.Records;
using Xunit;

namespace Calbevan.Feature.Communication.Gsm.Tests
{
    /// <summary>
    /// The GSM jobs through the feature host (mono bin/Calbevan.Features.exe Communication.Gsm), as the service reaches it:
    /// a requester with the device's arguments [UniqueID, baud rate, port], the wire methods by name, and the events the
    /// host sends that requester. The modem is a simulated one on a pseudo-terminal.
    /// </summary>
    public sealed class FeatureHostTests : IClassFixture<FeatureHostTests.Host>, IDisposable
    {
        public sealed class Host : IDisposable
        {
            public readonly FeatureHostProcess Process = new FeatureHostProcess("Communication.Gsm");
            public void Dispose() { Process.Dispose(); }
        }

        private readonly FeatureHostProcess host;
        private readonly ModemOnPty modem = new ModemOnPty();
        private readonly RecordDeviceID record;
        private readonly Router.TraySide.RequestHandlerItem requester;

        public FeatureHostTests(Host fixture)
        {
            host = fixture.Process;
            // The service registers the modem's port under a UniqueID and hands the feature [UniqueID, baud rate, port].
            record = Tools.Device.GetUniqueID(modem.PortName);
            // The baud rate is passed as the string "9600" next to the port name, matching the
            // argument list the service hands the feature.
            requester = host.AddRequester(record.UniqueID, "9600", modem.PortName);
        }

        private object Call(string method, MessageArgument item = null)
        {
            // A null item sends no argument at all. Anything else is wrapped as a
            // MessageParameterItem<MessageArgument>, and the reply's Parameter is returned
            // untouched for the test to cast.
            var argument = item == null ? null : new MessageParameterItem<MessageArgument> { Item = item };
            return FeatureHostProcess.Call(requester, method, argument).Argument.Item.Parameter;
        }

        private MessageArgumentCommunicationMessage Message(string phone, string text, int timeout = 0)
        {
            return new MessageArgumentCommunicationMessage { UniqueID = record.UniqueID, PhoneNumber = phone, Message = text, ResponseTimeout = timeout };
        }

        private static Dictionary<string, object> Item(Dictionary<string, object> message)
        {
            return (Dictionary<string, object>)((Dictionary<string, object>)message["Argument"])["Item"];
        }

        /// <summary> The Item of the next event with this name the host sent the requester </summary>
        private Dictionary<string, object> Event(string name, Router.TraySide.RequestHandlerItem to = null)
        {
            Dictionary<string, object> e;
            // Events with other names are read and dropped, so a later Event call cannot see them.
            // A null from WaitFor, meaning no further event arrived, ends the loop with null.
            while ((e = host.WaitFor(to ?? requester, "Event")) != null)
                if ((string)Item(e)["Name"] == name) return (Dictionary<string, object>)Item(e)["Item"];
            return null;
        }

        [Fact]
        public void Readiness_FollowsTheModemAndConnectAndDisconnectReachTheRequester()
        {
            Assert.Equal(record.UniqueID.ToString(), Event("OnCommunicationConnect")["UniqueID"]);
            var watch = Stopwatch.StartNew();
            while (!(bool)Call("IsDeviceReady") && watch.Elapsed.TotalSeconds < 15) Thread.Sleep(200);
            Assert.True((bool)Call("IsDeviceReady"));

            // Disposing the modem closes the pseudo-terminal, which the feature should report as a
            // disconnect. The test's own Dispose later calls it again, and the closed flag makes
            // that second call do nothing.
            modem.Dispose();
            Assert.Equal(record.UniqueID.ToString(), Event("OnCommunicationDisconnect")["UniqueID"]);
            Assert.False((bool)Call("IsDeviceReady"));
        }

        [Fact]
        public void SendMessage_ReturnsTheModemReferenceAndItsDeliveryReportReachesTheRequester()
        {
            Assert.NotNull(Event("OnCommunicationConnect"));

            // The reply "1" is the reference ModemOnPty gives the first message sent on a fresh
            // modem (Sent.Count + 1), and Sent should hold that reference, recipient and text.
            Assert.Equal("1", Call("SendMessage", Message("+989121234567", "سلام، سفارش شما آماده است")));
            Assert.Equal(Tuple.Create(1, "+989121234567", "سلام، سفارش شما آماده است"), modem.Sent.Single());

            // Reference 1 with status 0 makes the modem raise a +CDS report. The feature is
            // expected to turn it into OnGetDelivery with Status true.
            modem.Deliver(1, 0);
            var delivery = Event("OnGetDelivery");
            Assert.Equal(record.UniqueID.ToString(), delivery["UniqueID"]);
            Assert.Equal(1, delivery["MemoryNumber"]);
            Assert.Equal("+989121234567", delivery["PhoneNumber"]);
            Assert.Equal(true, delivery["Status"]);
        }

        [Fact]
        public void SendUSSD_ReturnsTheNetworkReply()
        {
            Assert.NotNull(Event("OnCommunicationConnect"));
            modem.UssdReplies["*140*11#"] = "اعتبار شما 12000 ریال";

            Assert.Equal("Status=NoFurtherActionRequired\nMessage =اعتبار شما 12000 ریال", Call("SendUSSD", Message("", "*140*11#", 5000)));
            var e = Event("OnGetUSSDResponse");
            Assert.Equal("اعتبار شما 12000 ریال", e["Message"]);
            Assert.Equal("NoFurtherActionRequired", e["Status"]);
        }

        [Fact]
        public void SendUSSD_WithoutAReplyReturnsEmptyWhenTheTimeoutEnds()
        {
            Assert.NotNull(Event("OnCommunicationConnect"));

            var watch = Stopwatch.StartNew();
            // No USSD reply is set up for this code, so the call should return an empty string
            // once its 1000 ms timeout runs out. The upper bound of 8000 ms leaves room for host
            // overhead.
            Assert.Equal("", Call("SendUSSD", Message("", "*555#", 1000)));
            Assert.InRange(watch.ElapsedMilliseconds, 900, 8000);
        }

        [Fact]
        public void IncomingMessage_ReachesTheRequesterOfThatModemOnly()
        {
            Assert.NotNull(Event("OnCommunicationConnect"));
            // The second requester uses a different UniqueID on the same port, so the test checks
            // that events are routed by UniqueID and not by port.
            var other = host.AddRequester(Tools.Device.GetUniqueID(modem.PortName + "-other").UniqueID, "9600", modem.PortName);

            modem.Receive("+989357654321", "لطفا تماس بگیرید");

            var message = Event("OnGetMessage");
            Assert.Equal(record.UniqueID.ToString(), message["UniqueID"]);
            Assert.Equal("+989357654321", message["PhoneNumber"]);
            Assert.Equal("لطفا تماس بگیرید", message["Message"]);
            // The modem stores the first message at SIM index 1, but the feature is expected to
            // number it 0. The timestamp is expected to equal the modem's Time constant when
            // compared in local time.
            Assert.Equal(0, message["MemoryNumber"]);
            Assert.Equal(new DateTime(2024, 3, 20, 10, 15, 0), ((DateTime)message["Timestamp"]).ToLocalTime());
            // Waiting 2000 ms with no event for the other requester is what shows the message went
            // to one requester only.
            Assert.Null(host.WaitFor(other, "Event", 2000));
        }

        [Fact]
        public void InboxMessages_AreReadAsDataMessageItemsAndRemoved()
        {
            Assert.NotNull(Event("OnCommunicationConnect"));
            modem.Inbox[3] = Tuple.Create("+989121111111", "اول");
            modem.Inbox[7] = Tuple.Create("+989122222222", "دوم");

            // MemoryNumber -1 asks for every message. The feature numbers them 0 and 1 by
            // position, although the SIM holds them at 3 and 7.
            var all = ((object[])Call("ReadMessageFromMemory", new MessageArgumentCommunicationMemoryNumber { UniqueID = record.UniqueID, MemoryNumber = -1 })).Cast<Dictionary<string, object>>().ToList();
            Assert.Equal(new object[] { 0, 1 }, all.Select(m => m["MemoryNumber"]));
            Assert.Equal(new object[] { "+989121111111", "+989122222222" }, all.Select(m => m["PhoneNumber"]));
            Assert.Equal(new object[] { "اول", "دوم" }, all.Select(m => m["Message"]));
            var second = ((object[])Call("ReadMessageFromMemory", new MessageArgumentCommunicationMemoryNumber { UniqueID = record.UniqueID, MemoryNumber = 1 })).Cast<Dictionary<string, object>>().Single();
            Assert.Equal("دوم", second["Message"]);

            // Removing number 0 deletes the first message by position, SIM index 3, so only 7 is
            // left. Then -1 clears the whole inbox.
            Assert.Equal(true, Call("RemoveMessageFromMemory", new MessageArgumentCommunicationMemoryNumber { UniqueID = record.UniqueID, MemoryNumber = 0 }));
            Assert.Equal(new[] { 7 }, modem.Inbox.Keys);
            Assert.Equal(true, Call("RemoveMessageFromMemory", new MessageArgumentCommunicationMemoryNumber { UniqueID = record.UniqueID, MemoryNumber = -1 }));
            Assert.Empty(modem.Inbox);
        }

        [Fact]
        public void GetMobileCenter_ReturnsTheSimSmsCentre()
        {
            Assert.NotNull(Event("OnCommunicationConnect"));

            Assert.Equal("+989350001500", Call("GetMobileCenter", new MessageArgumentDynamicalMethodInfoItems<string> { Items = new List<string> { "x" } })); // an argument reaches the engine as it is
        }

        public void Dispose()
        {
            // Closes this test's modem, so the next test starts with a fresh pseudo-terminal. The
            // shared host keeps running.
            modem.Dispose();
        }
    }
}
