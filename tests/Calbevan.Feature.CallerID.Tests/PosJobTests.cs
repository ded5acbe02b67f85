using System;
using System.Linq;
using System.Threading;
using Calbevan.Communication.IPC;
using Xunit;

namespace Calbevan.Feature.CallerID.Tests
{
    /// <summary> The jobs of a caller-ID feature, through the Pos driver and its POS_CIDR stand-in </summary>
    public class PosJobTests
    {
        private static readonly string Box = DateTime.Now.Ticks.ToString().Substring(6);
        private static readonly string Serial = "POS" + Box;
        private readonly Pos.DeviceEngine engine;
        private readonly EngineEvents events;
        private readonly Owner owner = new Owner(Serial);

        public PosJobTests()
        {
            engine = Engines.Get<Pos.DeviceEngine>(out events);
            if (!engine.GetDevices(owner).Contains(Serial))
            {
                Boxes.Write("POS_CIDR.devices", "ZX [" + Box + "] [2Line](1~2) Connected");
                for (int i = 0; i < 300 && !engine.GetDevices(owner).Contains(Serial); i++)
                    Thread.Sleep(100);
            }
        }

        [Fact]
        public void ListsTheDevicesPluggedIn()
        {
            Assert.Contains(Serial, engine.GetDevices(owner));
        }

        [Fact]
        public void SendsTheSerialNumberOfTheOwnersDevice()
        {
            engine.GetSerialNumber(owner);
            events.WaitFor<MessageArgumentCallerIDInfo>("OnGetSerialNumber", e => e.SerialNumber == Serial);
        }

        [Fact]
        public void SendsTheIncomingNumberOfALine()
        {
            Boxes.Write("POS_CIDR.events", "2,C02188776655,03151230");
            var call = events.WaitFor<MessageArgumentCallerIDResivePhoneNumber>("OnCallResive", e => e.SerialNumber == Serial && e.PhoneNumber == "02188776655");
            Assert.Equal(2, call.DeviceLine);
            Assert.Equal("21", call.CityCode);
        }
    
        [Fact]
        public void SendsTheRingsOfALine()
        {
            Boxes.Write("POS_CIDR.events", "1,R2");
            events.WaitFor<MessageArgumentCallerIDResiveRing>("OnRingResive", e => e.SerialNumber == Serial && e.DeviceLine == 1 && e.Rings == 2);
        }

        [Fact]
        public void SendsHookOffAndHookOn()
        {
            Boxes.Write("POS_CIDR.events", "1,F");
            events.WaitFor<MessageArgumentCallerIDLine>("OnLineHookOff", e => e.SerialNumber == Serial && e.DeviceLine == 1);
            Boxes.Write("POS_CIDR.events", "1,N35D03151231");
            events.WaitFor<MessageArgumentCallerIDLine>("OnLineHookOn", e => e.SerialNumber == Serial && e.DeviceLine == 1);
        }

        [Fact]
        public void SendsDeviceDisconnectAndConnect()
        {
            Boxes.Replace("POS_CIDR.devices", "ZX [" + Box + "] [2Line](1~2) Disconnected");
            events.WaitFor<MessageArgumentCallerIDInfo>("OnDeviceDisconnect", e => e.SerialNumber == Serial);
            Boxes.Replace("POS_CIDR.devices", "ZX [" + Box + "] [2Line](1~2) Connected");
            events.WaitFor<MessageArgumentCallerIDInfo>("OnDeviceConnect", e => e.SerialNumber == Serial);
        }

        [Fact]
        public void SendsTheCallsStoredSinceATime()
        {
            var since = DateTime.Now;
            Boxes.Write("POS_CIDR.events", "1,C09125550001,03151232");
            events.WaitFor<MessageArgumentCallerIDResivePhoneNumber>("OnCallResive", e => e.PhoneNumber == "09125550001");

            engine.GetCalls(owner, new MessageParameterItem<string> { Item = since.Ticks.ToString() });
            var call = events.WaitFor<MessageArgumentCallerIDResivePhoneNumber>("OnCallResive", e => e.PhoneNumber == "09125550001");
            Assert.Equal(Serial, call.SerialNumber);
            Assert.Equal(1, call.DeviceLine);

            engine.GetCalls(owner, new MessageParameterItem<string> { Item = DateTime.Now.AddMinutes(1).Ticks.ToString() });
            Assert.Throws<TimeoutException>(() => events.WaitFor<MessageArgumentCallerIDResivePhoneNumber>("OnCallResive", e => e.PhoneNumber == "09125550001", 2000));
        }
    }
}
