using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Calbevan.Tray.Common;
using Calbevan.Tray.Common.Classes;
using Calbevan.Tray.Common.Storage.Records;
using Xunit;

namespace Calbevan.Feature.Communication.Gsm.Tests
{
    /// <summary>
    /// The GSM feature engine driven as the feature router drives it: a requester that carries the device's arguments
    /// [UniqueID, baud rate, port], Connect, the wire methods called by name, and the events it lets through IsMine.
    /// </summary>
    public sealed class DeviceEngineTests : IDisposable
    {
        private sealed class Requester : DeviceBaseInfo { }

        private readonly ModemOnPty modem = new ModemOnPty();
        private readonly DeviceEngine engine = new DeviceEngine();
        private readonly RecordDeviceID record;
        private readonly Requester owner;
        private readonly BlockingCollection<MessageArgumentEvent> events = new BlockingCollection<MessageArgumentEvent>();

        public DeviceEngineTests()
        {
            // The service registers the modem's port under a UniqueID and hands the feature [UniqueID, baud rate, port].
            record = Tools.Device.GetUniqueID(modem.PortName);
            owner = Listen(record.UniqueID, events);
            engine.Connect(owner);
        }

        private Requester Listen(Guid uniqueID, BlockingCollection<MessageArgumentEvent> received)
        {
            var requester = new Requester { UniqueDeviceParameters = new List<object> { uniqueID.ToString(), "9600", modem.PortName } };
            engine.OnEvent += (sender, e) =>
            {
                if (requester.IsMine(e)) received.Add((MessageArgumentEvent)((MessageParameterItem<MessageArgument>)e.Argument).Item);
            };
            return requester;
        }

        private object Call(string method, MessageArgument item = null)
        {
            var info = typeof(DeviceEngine).GetMethod(method);
            var arguments = new List<object> { owner };
            if (info.GetParameters().Length > 1)
            {
                var parameter = Activator.CreateInstance(info.GetParameters()[1].ParameterType);
                parameter.GetType().GetProperty("Item").SetValue(parameter, item);
                arguments.Add(parameter);
            }
            return info.Invoke(engine, arguments.ToArray());
        }

        private T Next<T>(string name)
        {
            MessageArgumentEvent e;
            while (events.TryTake(out e, TimeSpan.FromSeconds(15)))
                if (e.Name == name) return ((MessageArgumentEventItem<T>)e).Item;
            throw new TimeoutException("no " + name + " event");
        }

        private static void Until(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(15)) Thread.Sleep(100);
        }

        [Fact]
        public void Readiness_FollowsTheModemAndConnectAndDisconnectReachTheRequester()
        {
            Assert.Equal(record.UniqueID, Next<MessageArgumentCommunicationInfo>("OnCommunicationConnect").UniqueID);
            Until(() => (bool)Call("IsDeviceReady"));
            Assert.True((bool)Call("IsDeviceReady"));

            modem.Dispose();
            Assert.Equal(record.UniqueID, Next<MessageArgumentCommunicationInfo>("OnCommunicationDisconnect").UniqueID);
            Assert.False((bool)Call("IsDeviceReady"));
        }

        [Fact]
        public void SendMessage_ReturnsTheModemReferenceAndItsDeliveryReportReachesTheRequester()
        {
            var reference = (string)Call("SendMessage", new MessageArgumentCommunicationMessage { PhoneNumber = "+989121234567", Message = "سلام، سفارش شما آماده است" });

            Assert.Equal("1", reference);
            Assert.Equal(Tuple.Create(1, "+989121234567", "سلام، سفارش شما آماده است"), modem.Sent.Single());

            modem.Deliver(1, 0);
            var delivery = Next<MessageArgumentCommunicationDeliveryMessage>("OnGetDelivery");
            Assert.Equal(record.UniqueID, delivery.UniqueID);
            Assert.Equal(1, delivery.MemoryNumber);
            Assert.Equal("+989121234567", delivery.PhoneNumber);
            Assert.True(delivery.Status);
        }

        [Fact]
        public void SendUSSD_ReturnsTheNetworkReply()
        {
            modem.UssdReplies["*140*11#"] = "اعتبار شما 12000 ریال";

            var reply = (string)Call("SendUSSD", new MessageArgumentCommunicationMessage { Message = "*140*11#", ResponseTimeout = 10000 });

            Assert.Equal("Status=NoFurtherActionRequired\nMessage =اعتبار شما 12000 ریال", reply);
            var e = Next<MessageArgumentCommunicationUSSDMessage>("OnGetUSSDResponse");
            Assert.Equal("اعتبار شما 12000 ریال", e.Message);
            Assert.Equal("NoFurtherActionRequired", e.Status);
        }

        [Fact]
        public void SendUSSD_WithoutAReplyReturnsEmptyWhenTheTimeoutEnds()
        {
            var watch = Stopwatch.StartNew();
            var reply = (string)Call("SendUSSD", new MessageArgumentCommunicationMessage { Message = "*555#", ResponseTimeout = 1000 });

            Assert.Equal("", reply);
            Assert.InRange(watch.ElapsedMilliseconds, 900, 8000);
        }

        [Fact]
        public void IncomingMessage_ReachesTheRequesterOfThatModemOnly()
        {
            var others = new BlockingCollection<MessageArgumentEvent>();
            Listen(Guid.NewGuid(), others);

            modem.Receive("+989357654321", "لطفا تماس بگیرید");

            var message = Next<MessageArgumentCommunicationMessage>("OnGetMessage");
            Assert.Equal(record.UniqueID, message.UniqueID);
            Assert.Equal("+989357654321", message.PhoneNumber);
            Assert.Equal("لطفا تماس بگیرید", message.Message);
            Assert.Equal(0, message.MemoryNumber);
            Assert.Equal(new DateTime(2024, 3, 20, 10, 15, 0), message.Timestamp);
            Assert.Empty(others);
        }

        [Fact]
        public void InboxMessages_AreReadAsDataMessageItemsAndRemoved()
        {
            modem.Inbox[3] = Tuple.Create("+989121111111", "اول");
            modem.Inbox[7] = Tuple.Create("+989122222222", "دوم");

            var all = ((IEnumerable<object>)Call("ReadMessageFromMemory", new MessageArgumentCommunicationMemoryNumber { MemoryNumber = -1 })).Cast<DataMessageItem>().ToList();
            Assert.Equal(new[] { 0, 1 }, all.Select(m => m.MemoryNumber));
            Assert.Equal(new[] { "+989121111111", "+989122222222" }, all.Select(m => m.PhoneNumber));
            Assert.Equal(new[] { "اول", "دوم" }, all.Select(m => m.Message));
            var second = ((IEnumerable<object>)Call("ReadMessageFromMemory", new MessageArgumentCommunicationMemoryNumber { MemoryNumber = 1 })).Cast<DataMessageItem>().Single();
            Assert.Equal("دوم", second.Message);

            Assert.True((bool)Call("RemoveMessageFromMemory", new MessageArgumentCommunicationMemoryNumber { MemoryNumber = 0 }));
            Assert.Equal(new[] { 7 }, modem.Inbox.Keys);
            Assert.True((bool)Call("RemoveMessageFromMemory", new MessageArgumentCommunicationMemoryNumber { MemoryNumber = -1 }));
            Assert.Empty(modem.Inbox);
        }

        [Fact]
        public void GetMobileCenter_ReturnsTheSimSmsCentre()
        {
            Assert.Equal("+989350001500", Call("GetMobileCenter", new MessageArgumentDynamicalMethodInfoItems<string>()));
        }

        public void Dispose()
        {
            modem.Dispose();
        }
    }
}
