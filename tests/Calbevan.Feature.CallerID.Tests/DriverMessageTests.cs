/*
 * Drives each caller-ID driver engine inside this test process by appending lines in that driver's
 * own format to its box file under Boxes.Folder, then waits for the engine's OnEvent output
 * through EngineEvents. Engines.Get hands back one engine per driver type for the whole process,
 * so state such as devices already found carries over between tests. After the events, each test
 * reads the line state straight from the driver's adapter singleton to check that hook on was the
 * last state applied.
 */
using System.Linq;
using System.Threading;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base.CallerID;
using Calbevan.Feature.CallerID.Define;
using Xunit;

namespace Calbevan.Feature.CallerID.Tests
{
    /// <summary> Each driver turns its box's messages into line events: number, rings, hook off and hook on </summary>
    public class DriverMessageTests
    {
        /// <summary>
        /// WaitFor removes each event it matches from the recorded list, so the four waits use up
        /// one ring, number, hook-off and hook-on event each. Events that arrive in another order
        /// still match, because they are buffered until asked for.
        /// </summary>
        private static void ExpectLineEvents(EngineEvents events, string serial, int line, string number, int rings)
        {
            // The ring wait also checks the count, so a report of 2 rings on the right line would
            // not satisfy a test that expects 3.
            events.WaitFor<MessageArgumentCallerIDResiveRing>("OnRingResive", e => e.SerialNumber == serial && e.DeviceLine == line && e.Rings == rings);
            events.WaitFor<MessageArgumentCallerIDResivePhoneNumber>("OnCallResive", e => e.SerialNumber == serial && e.DeviceLine == line && e.PhoneNumber == number);
            events.WaitFor<MessageArgumentCallerIDLine>("OnLineHookOff", e => e.SerialNumber == serial && e.DeviceLine == line);
            events.WaitFor<MessageArgumentCallerIDLine>("OnLineHookOn", e => e.SerialNumber == serial && e.DeviceLine == line);
        }

        /// <summary>
        /// Single throws unless the device reports exactly one line with that local number, so a
        /// missing or duplicated line fails the test here.
        /// </summary>
        private static enLineState StateOf(ICallerIDDevice device, int line)
        {
            return device.Lines.Single(l => l.TelLocalLineNumber == line).TelState;
        }

        [Fact]
        public void Danjeh()
        {
            Engines.Get<Danjeh.DeviceEngine>(out var events);
            Boxes.Write("DIS_CallerID.1", "Connect", "L2Ring:3@", "L2CID:09121112233@", "L2Offhook@", "L2Onhook@");
            events.WaitFor<MessageArgumentCallerIDInfo>("OnDeviceConnect", e => e.SerialNumber == "DIS001");
            ExpectLineEvents(events, "DIS001", 2, "09121112233", 3);
            Assert.Equal(enLineState.HookOn, StateOf(CallerID.Danjeh.CallerIDAdapter.Instance.Devices.Single(), 2));
        }

        [Fact]
        public void Danjeh_call_reaches_every_handler_of_the_device()
        {
            // Writing no messages still creates or touches the box file, so the driver can find
            // the device before any handler is attached.
            Engines.Get<Danjeh.DeviceEngine>(out var events);
            Boxes.Write("DIS_CallerID.1");
            ICallerIDDevice device = null;
            // Polls up to 300 times every 100 ms, about 30 seconds in all, until the adapter lists
            // a device.
            for (int i = 0; i < 300 && (device = CallerID.Danjeh.CallerIDAdapter.Instance.Devices.FirstOrDefault()) == null; i++)
                Thread.Sleep(100);
            var seen = new ManualResetEventSlim();
            // This extra handler is attached after the engine's own, so the call must reach both
            // the engine event and this handler for the test to pass.
            device.OnCallerIDRecive += (sender, e) => seen.Set();

            Boxes.Write("DIS_CallerID.1", "L3CID:09125556677@");
            events.WaitFor<MessageArgumentCallerIDResivePhoneNumber>("OnCallResive", e => e.SerialNumber == "DIS001" && e.DeviceLine == 3 && e.PhoneNumber == "09125556677");
            Assert.True(seen.Wait(30000));
        }

        [Fact]
        public void DanjehOld()
        {
            Engines.Get<DanjehOld.DeviceEngine>(out var events);
            Boxes.Write("CallerIDMonitor.1", "1,Offhook", "1,09123334455", "1,Onhook");
            events.WaitFor<MessageArgumentCallerIDLine>("OnLineHookOff", e => e.SerialNumber == "DIS001" && e.DeviceLine == 1);
            events.WaitFor<MessageArgumentCallerIDResivePhoneNumber>("OnCallResive", e => e.SerialNumber == "DIS001" && e.PhoneNumber == "09123334455");
            events.WaitFor<MessageArgumentCallerIDLine>("OnLineHookOn", e => e.SerialNumber == "DIS001" && e.DeviceLine == 1);
            Assert.Equal(enLineState.HookOn, StateOf(CallerID.DanjehOld.CallerIDAdapter.Instance.Devices.Single(), 1));
        }

        [Fact]
        public void ObveLin()
        {
            var engine = Engines.Get<ObveLin.DeviceEngine>(out var events);
            Boxes.Write("TechnoCaller", "7:DeviceConnect,V1,Lines=2", "7:L2:Ring=3", "7:L2:CallerID=05131234567", "7:L2:HookOff", "7:L2:HookOn", "7:DeviceDisconnect");
            events.WaitFor<MessageArgumentCallerIDInfo>("OnDeviceConnect", e => e.SerialNumber == "NORLERIA7");
            ExpectLineEvents(events, "NORLERIA7", 2, "05131234567", 3);
            events.WaitFor<MessageArgumentCallerIDInfo>("OnDeviceDisconnect", e => e.SerialNumber == "NORLERIA7");
            Assert.Equal(enLineState.HookOn, StateOf(CallerID.ObveLin.HardwareAdapter.Instance.Devices.Single(), 2));
        }

        [Fact]
        public void Pos()
        {
            var engine = Engines.Get<Pos.DeviceEngine>(out var events);
            Boxes.Write("POS_CIDR.devices", "ZX [5051] [2Line](50~51) Connected");
            // Events are written only once GetDevices lists POS5051, so the driver already knows
            // the box when the event lines arrive.
            for (int i = 0; i < 300 && !engine.GetDevices(new Owner()).Contains("POS5051"); i++)
                Thread.Sleep(100);
            // The box was declared with lines (50~51), and events on 51 are expected back as
            // DeviceLine 2.
            Boxes.Write("POS_CIDR.events", "51,R3", "51,C09127778899,03151233", "51,F", "51,N10D03151234");
            ExpectLineEvents(events, "POS5051", 2, "09127778899", 3);
            // PosFeatureHost appends its own box to the same POS_CIDR.devices file in this folder,
            // so the adapter may list more than one device and this one is picked by serial.
            Assert.Equal(enLineState.HookOn, StateOf(CallerID.Pos.CallerIDAdapter.Instance.Devices.Single(d => d.SerialNumber == "POS5051"), 2));
        }

        [Fact]
        public void TLine()
        {
            var engine = Engines.Get<TLine.DeviceEngine>(out var events);
            Boxes.Write("TildaCIDHID", "2;Rings;;;3", "2;Number-;09124445566;1402/12/24 10:30;", "2;Hookoff;;;");
            events.WaitFor<MessageArgumentCallerIDInfo>("OnDeviceConnect", e => e.SerialNumber == "THID1");
            events.WaitFor<MessageArgumentCallerIDResiveRing>("OnRingResive", e => e.SerialNumber == "THID1" && e.DeviceLine == 2 && e.Rings == 3);
            events.WaitFor<MessageArgumentCallerIDResivePhoneNumber>("OnCallResive", e => e.SerialNumber == "THID1" && e.DeviceLine == 2 && e.PhoneNumber == "09124445566");
            events.WaitFor<MessageArgumentCallerIDLine>("OnLineHookOff", e => e.SerialNumber == "THID1" && e.DeviceLine == 2);
            Boxes.Write("TildaCIDHID", "2;Hookon;;;");   // each report is raised on a thread of its own: hook on once hook off is seen
            events.WaitFor<MessageArgumentCallerIDLine>("OnLineHookOn", e => e.SerialNumber == "THID1" && e.DeviceLine == 2);
            Assert.Equal(enLineState.HookOn, StateOf(CallerID.TLine.CallerIDAdapter.Instance.Devices.Single(), 2));

            // Deleting the box file is treated as unplugging, which should raise a disconnect and
            // leave GetDevices empty.
            System.IO.File.Delete(System.IO.Path.Combine(Boxes.Folder, "TildaCIDHID"));   // unplugged: no longer listed
            events.WaitFor<MessageArgumentCallerIDInfo>("OnDeviceDisconnect", e => e.SerialNumber == "THID1");
            Assert.Empty(engine.GetDevices(new Owner()));
        }
    }
}
