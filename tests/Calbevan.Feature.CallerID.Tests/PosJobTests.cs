/*
 * Runs the CallerID.Pos feature in its host process with one simulated box and checks each job
 * through a requester, as the service would call it. PosFeatureHost is a class fixture, so one
 * host, box and requester serve every test in PosJobTests. It also keeps a list of received events
 * that persists between tests. Tests write event lines to POS_CIDR.events or rewrite
 * POS_CIDR.devices, then pick the matching event out of that buffer. The Pos engine of
 * DriverMessageTests reads the same files in this process, so tests filter events by name, serial,
 * line and number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Router.TraySide;
using Calbevan.Tests;
using Xunit;

namespace Calbevan.Feature.CallerID.Tests
{
    /// <summary> The feature CallerID.Pos in its host (Calbevan.Features.exe CallerID.Pos) with a box plugged in, and a
    /// requester with the box's arguments as the service adds it ([DeviceID, connection type]) </summary>
    public sealed class PosFeatureHost : IDisposable
    {
        /// <summary>
        /// The tick count from its seventh digit on gives a box number that differs between runs,
        /// so this box is not mixed up with boxes listed in earlier runs.
        /// </summary>
        public readonly string Box = DateTime.Now.Ticks.ToString().Substring(6);
        public string Serial => "POS" + Box;
        public FeatureHostProcess Host { get; }
        public RequestHandlerItem Requester { get; }
        private readonly List<Dictionary<string, object>> events = new List<Dictionary<string, object>>();

        public PosFeatureHost()
        {
            // Boxes.Write runs first, so the box folder exists and is in this process's
            // environment before the host is created.
            Boxes.Write("POS_CIDR.devices", "ZX [" + Box + "] [2Line](1~2) Connected");
            Host = new FeatureHostProcess("CallerID.Pos");
            Requester = Host.AddRequester(Serial, "USB");
            // Waits up to 300 tries of 100 ms for GetDevices to list the serial, so tests start
            // with the box known to the feature.
            for (int i = 0; i < 300 && !Devices().Contains(Serial); i++)
                Thread.Sleep(100);
        }

        public string[] Devices()
        {
            // The reply's parameter is an object array whose items are the listed serials as
            // strings.
            return ((object[])FeatureHostProcess.Call(Requester, "GetDevices").Argument.Item.Parameter).Cast<string>().ToArray();
        }

        /// <summary> The item of the next Event of that name the requester got whose item matches </summary>
        public Dictionary<string, object> Event(string name, Func<Dictionary<string, object>, bool> match, int timeoutMilliseconds = 30000)
        {
            // Events are held in a list that survives between calls, so an event that did not
            // match an earlier call can still be returned here.
            var until = DateTime.Now.AddMilliseconds(timeoutMilliseconds);
            while (true)
            {
                var found = events.Select(e => (Dictionary<string, object>)((Dictionary<string, object>)e["Argument"])["Item"])
                    .FirstOrDefault(e => (string)e["Name"] == name && match((Dictionary<string, object>)e["Item"]));
                if (found != null)
                {
                    // Removal compares the inner item by reference, so only the event just
                    // returned is dropped and equal-looking events stay buffered.
                    events.RemoveAll(e => ((Dictionary<string, object>)e["Argument"])["Item"] == found);
                    return (Dictionary<string, object>)found["Item"];
                }
                // Each wait gets only the time left, clamped at zero. For example, with a 30000 ms
                // limit and 29500 ms gone, the wait is 500 ms. A null from WaitFor ends the search
                // with null.
                var next = Host.WaitFor(Requester, "Event", Math.Max(0, (int)(until - DateTime.Now).TotalMilliseconds));
                if (next == null)
                    return null;
                events.Add(next);
            }
        }

        public void Dispose() => Host.Dispose();
    }

    /// <summary> The jobs of a caller-ID feature, through the feature host and the Pos driver over its POS_CIDR stand-in </summary>
    public class PosJobTests : IClassFixture<PosFeatureHost>
    {
        private readonly PosFeatureHost pos;
        private readonly string serial;

        public PosJobTests(PosFeatureHost pos)
        {
            this.pos = pos;
            serial = pos.Serial;
        }

        /// <summary>
        /// True when the event comes from this fixture's box on the given line, which keeps out
        /// events from boxes of other tests.
        /// </summary>
        private bool OnLine(Dictionary<string, object> e, int line) => (string)e["SerialNumber"] == serial && (int)e["DeviceLine"] == line;

        [Fact]
        public void ListsTheDevicesPluggedIn()
        {
            Assert.Contains(serial, pos.Devices());
        }

        [Fact]
        public void SendsTheSerialNumberOfTheRequestersDevice()
        {
            FeatureHostProcess.Call(pos.Requester, "GetSerialNumber");
            Assert.NotNull(pos.Event("OnGetSerialNumber", e => (string)e["SerialNumber"] == serial));

            // POS0 is not in the devices file, so GetSerialNumber for it is expected to come back
            // as an ExceptionResponse and not as an event.
            var unplugged = pos.Host.AddRequester("POS0", "USB");
            FeatureHostProcess.Call(unplugged, "GetSerialNumber");
            var refused = pos.Host.WaitFor(unplugged, "ExceptionResponse");
            Assert.Contains("ExceptionDeviceDidntExist", (string)((Dictionary<string, object>)((Dictionary<string, object>)refused["Argument"])["Item"])["Item"]);
        }

        [Fact]
        public void SendsTheIncomingNumberOfALine()
        {
            Boxes.Write("POS_CIDR.events", "2,C02188776655,03151230");
            var call = pos.Event("OnCallResive", e => OnLine(e, 2) && (string)e["PhoneNumber"] == "02188776655");
            Assert.Equal("21", call["CityCode"]);
        }

        [Fact]
        public void SendsTheRingsOfALine()
        {
            Boxes.Write("POS_CIDR.events", "1,R2");
            Assert.NotNull(pos.Event("OnRingResive", e => OnLine(e, 1) && (int)e["Rings"] == 2));
        }

        [Fact]
        public void SendsHookOffAndHookOn()
        {
            // Both lines are written at once. The F line should give hook off and the N line hook
            // on, and the two waits consume them in that order.
            Boxes.Write("POS_CIDR.events", "1,F", "1,N35D03151231");
            Assert.NotNull(pos.Event("OnLineHookOff", e => OnLine(e, 1)));
            Assert.NotNull(pos.Event("OnLineHookOn", e => OnLine(e, 1)));
        }

        [Fact]
        public void SendsDeviceDisconnectAndConnect()
        {
            // Replace rewrites the whole devices file, so the status word alone switches the box
            // between disconnected and connected.
            Boxes.Replace("POS_CIDR.devices", "ZX [" + pos.Box + "] [2Line](1~2) Disconnected");
            Assert.NotNull(pos.Event("OnDeviceDisconnect", e => (string)e["SerialNumber"] == serial));
            Boxes.Replace("POS_CIDR.devices", "ZX [" + pos.Box + "] [2Line](1~2) Connected");
            Assert.NotNull(pos.Event("OnDeviceConnect", e => (string)e["SerialNumber"] == serial));
        }

        [Fact]
        public void SendsTheCallsStoredSinceATime()
        {
            // The time is taken before the call is written, so a GetCalls from this time has to
            // include that call.
            var since = DateTime.Now;
            Boxes.Write("POS_CIDR.events", "1,C09125550001,03151232");
            Assert.NotNull(pos.Event("OnCallResive", e => (string)e["PhoneNumber"] == "09125550001"));

            // as the service sends GetCalls(DeviceID, time): MessageParameterItem<long>
            FeatureHostProcess.Call(pos.Requester, "GetCalls", new MessageParameterItem<long> { Item = since.Ticks });
            Assert.NotNull(pos.Event("OnCallResive", e => OnLine(e, 1) && (string)e["PhoneNumber"] == "09125550001"));

            // Drains every further copy of this call with 1 s waits, so the final check cannot
            // match a copy left over from the earlier steps.
            while (pos.Event("OnCallResive", e => (string)e["PhoneNumber"] == "09125550001", 1000) != null)
            {
                // the Pos engine of DriverMessageTests (in this process) stores the same call in the same buffer
            }

            // A start time one minute ahead lies after every stored call, so no OnCallResive for
            // this number should come within 2 s.
            FeatureHostProcess.Call(pos.Requester, "GetCalls", new MessageParameterItem<long> { Item = DateTime.Now.AddMinutes(1).Ticks });
            Assert.Null(pos.Event("OnCallResive", e => (string)e["PhoneNumber"] == "09125550001", 2000));
        }
    }
}
