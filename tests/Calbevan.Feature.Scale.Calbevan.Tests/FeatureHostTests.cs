using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Scale;
using Calbevan.Feature.Router.TraySide;
using Calbevan.Tests;
using Calbevan.Tray.Common;
using Xunit;

namespace Calbevan.Feature.Scale.Calbevan.Tests
{
    /// <summary>
    /// The Calbevan scale jobs through the feature host (mono bin/Calbevan.Features.exe Scale.Calbevan), as the service reaches
    /// it: a requester with the scale's arguments [DeviceID (its MAC), scale number, Lan, baud rate, price divisor], the methods
    /// by name, and the events the host sends that requester. Each test's scale is a simulated one that connects from its own
    /// loopback address to the listener on the port of Settings/SettingScaleService.json.
    /// </summary>
    public sealed class FeatureHostTests : IClassFixture<FeatureHostTests.Host>, IDisposable
    {
        /// <summary>
        /// Fixture shared by every test in the class: one feature host process and one listener
        /// port, while each test takes its own octet and so its own address and MAC.
        /// </summary>
        public sealed class Host : IDisposable
        {
            public readonly int Port = FreePort();
            public readonly FeatureHostProcess Process;
            /// <summary>
            /// Random per run, so two runs on one machine are unlikely to use the same addresses
            /// and MACs.
            /// </summary>
            private static readonly int Run = new Random().Next(2, 250);
            /// <summary>
            /// NextOctet hands out 201, 202 and so on, which is the range the ARP table below
            /// covers (201 to 254).
            /// </summary>
            private int octet = 200;

            public static string Address(byte octet) => $"127.77.{Run}.{octet}";
            public static string Mac(byte octet) => $"5C-A1-BE-{Run:X2}-00-{octet:X2}";

            public Host()
            {
                // The engine looks a scale's MAC up from its IP in the ARP table (`arp -a`, Windows format), and a loopback
                // peer has none: the simulated LAN's ARP table gives each simulated scale's MAC.
                var lan = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lan");
                Directory.CreateDirectory(lan);
                var table = new StringBuilder("#!/bin/sh\n");
                // Built from octet + 1 while octet is still 200, before any test has taken one.
                for (int i = octet + 1; i < 255; i++)
                    table.Append($"echo \"  {Address((byte)i)}          {Mac((byte)i)}     dynamic\"\n");
                File.WriteAllText(Path.Combine(lan, "arp"), table.ToString());
                // The script must be executable to stand in for the system arp once its folder
                // heads PATH.
                System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(lan, "arp")).WaitForExit();
                Environment.SetEnvironmentVariable("PATH", lan + ":" + Environment.GetEnvironmentVariable("PATH"));
                // Written before the host starts, so its listener uses the free port chosen above.
                var settings = Path.Combine(FeatureHostProcess.BinFolder, "Settings", "SettingScaleService.json");
                Directory.CreateDirectory(Path.GetDirectoryName(settings));
                File.WriteAllText(settings, new JavaScriptSerializer().Serialize(new ServiceScaleSettings { CalbevanScalePort = Port }));
                Process = new FeatureHostProcess("Scale.Calbevan");
            }

            public byte NextOctet() => (byte)Interlocked.Increment(ref octet);

            private static int FreePort()
            {
                // Port 0 lets the system pick a free port; the listener is stopped at once so the
                // host can bind that port.
                var listener = new TcpListener(IPAddress.Any, 0);
                listener.Start();
                var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                return port;
            }

            public void Dispose() { Process.Dispose(); }
        }

        private const int PriceDiv = 10;
        private readonly FeatureHostProcess host;
        private readonly SimulatedScale scale;
        private readonly string mac;
        private readonly RequestHandlerItem requester;

        public FeatureHostTests(Host fixture)
        {
            host = fixture.Process;
            var octet = fixture.NextOctet();
            // The DeviceID is the MAC without dashes, e.g. Run 5 and octet 201 give
            // "5CA1BE0500C9".
            mac = Host.Mac(octet).Replace("-", "");
            requester = host.AddRequester(mac, "1", "Lan", "9600", PriceDiv.ToString());
            // The requester waits for its scale; the scale connects, is found (model, firmware, clock, serial number) and joined to it.
            scale = new SimulatedScale(Host.Address(octet), fixture.Port);
            // Blocks for up to 30 s, so every test starts with a found scale.
            Assert.Equal(mac, Event(EnEvent.OnScaleConnect)["MacAddress"]);
        }

        private void Call(string method, MessageArgument item = null)
        {
            var argument = item == null ? null : new MessageParameterItem<object> { Item = item };
            Assert.Equal("Response", FeatureHostProcess.Call(requester, method, argument).Message);
        }

        /// <summary> The Item of the next event of this kind the host sent the requester (by value: the engine's names are aliases) </summary>
        private Dictionary<string, object> Event(EnEvent kind, int timeoutMilliseconds = 30000)
        {
            Dictionary<string, object> e;
            // Events of other kinds are consumed and lost. Null means nothing arrived within the
            // timeout.
            while ((e = host.WaitFor(requester, "Event", timeoutMilliseconds)) != null)
            {
                var item = (Dictionary<string, object>)((Dictionary<string, object>)e["Argument"])["Item"];
                if ((EnEvent)Enum.Parse(typeof(EnEvent), (string)item["Name"]) == kind)
                    return (Dictionary<string, object>)item["Item"];
            }
            return null;
        }

        private void SetProducts(params ScaleProductBase[] products)
        {
            Call("SetProducts", new MessageArgumentNetworkScaleInfoItems<ScaleProductBase> { MacAddress = mac, Items = products.ToList() });
        }

        private ScaleProductBase Product(int memory, string name, int price, string code = "", EnProductType type = EnProductType.Weight)
        {
            return new ScaleProductBase { ScaleID = mac, MemoryNumber = memory.ToString(), Name = name, Price = price.ToString(), Code = code, BarCode = "", Type = type };
        }

        [Fact]
        public void FoundScale_GetsTheClockAndIsReady()
        {
            var calendar = new PersianCalendar();
            var now = DateTime.Now;
            Assert.Equal(new[] { calendar.GetYear(now), calendar.GetMonth(now), calendar.GetDayOfMonth(now) }, scale.Clock.Take(3));
            // The clock was set when the scale was found in the constructor, so it may be up to
            // two minutes behind now.
            Assert.InRange(scale.Clock[3] * 60 + scale.Clock[4], now.Hour * 60 + now.Minute - 2, now.Hour * 60 + now.Minute);
            Assert.Equal(true, FeatureHostProcess.Call(requester, "IsDeviceReady").Argument.Item.Parameter);
        }

        [Fact]
        public void SetProducts_WritesThemIntoTheScaleWithThePriceDivided()
        {
            SetProducts(Product(1, "گوشت گوسفندی", 4500000), Product(2, "Cheese", 120000, type: EnProductType.Number));

            Assert.Equal("گوشت گوسفند\u064A", scale.Name(1)); // Windows-1256 has the Arabic yeh only
            // 4500000 / PriceDiv (10) = 450000.
            Assert.Equal(450000, scale.Price(1));
            // Byte 47 of the record is 0 for a weighed product and 1 for a counted one.
            Assert.Equal(0, scale.Products[1][47]);
            Assert.Equal("Cheese", scale.Name(2));
            Assert.Equal(12000, scale.Price(2));
            Assert.Equal(1, scale.Products[2][47]);
            Assert.True(scale.Active(1) && scale.Active(2));
        }

        [Fact]
        public void GetProducts_ReadsEachMemoryFromTheScale()
        {
            SetProducts(Product(5, "سیب", 80000), Product(6, "پرتقال", 95000));

            Call("GetProducts", new MessageArgumentNetworkScaleMemoryNumberSlice { MacAddress = mac, MemoryNumber = 5, Count = 1 });
            var read = new Dictionary<string, Dictionary<string, object>>();
            Dictionary<string, object> product;
            // Keyed by MemoryNumber, so a memory reported twice counts once. The loop ends at two
            // memories or on a timeout.
            while (read.Count < 2 && (product = Event(EnEvent.OnGetProduct)) != null)
                read[(string)((Dictionary<string, object>)product["Item"])["MemoryNumber"]] = (Dictionary<string, object>)product["Item"];
            Assert.Equal("س\u064Aب", read["5"]["Name"]);
            Assert.Equal("80000", read["5"]["Price"]); // the scale keeps the price divided by PriceDiv: read back as stored
            Assert.Equal("پرتقال", read["6"]["Name"]);
            Assert.Equal("95000", read["6"]["Price"]);
        }

        [Fact]
        public void RemoveProductByMemoryNumber_DeactivatesItAndClearProductsEmptiesTheScale()
        {
            SetProducts(Product(3, "ماست", 50000), Product(4, "کره", 70000));

            // The feature's weight and sale polls share the scale's connection; one that falls in the removal's pause
            // takes its answer, so the removal is asked again as a client would.
            for (int i = 0; i < 5 && scale.Active(3); i++)
                Call("RemoveProductByMemoryNumber", new MessageArgumentNetworkScaleMemoryNumber { MacAddress = mac, MemoryNumber = 3 });
            Assert.False(scale.Active(3));
            Assert.True(scale.Active(4));

            Call("ClearProducts");
            // ClearProducts sends command 51, which empties the simulated scale's products.
            Assert.Empty(scale.Products);
            Assert.Equal(mac, Event(EnEvent.OnClearAllMemory)["MacAddress"]);
        }

        [Fact]
        public void Weight_ReachesTheRequesterAsTheScaleShowsIt()
        {
            // In grams: 1250 reaches the requester as 1.25.
            scale.Weight = 1250;

            Dictionary<string, object> weight;
            // Polls made before the change report the old weight, so events are skipped until 1.25
            // arrives.
            while ((weight = Event(EnEvent.OnGetWeight)) != null && Convert.ToDouble(weight["Weight"]) != 1.25)
            {
            }
            Assert.Equal(mac, weight["MacAddress"]);
        }

        [Fact]
        public void Sales_BecomeAnInvoiceInTheCache()
        {
            SetProducts(Product(9, "گوشت", 4000000, "K-900"), Product(10, "نان", 50000, "K-1000", EnProductType.Number));
            var time = DateTime.Today.AddHours(10).AddMinutes(15).AddSeconds(30);
            // Weighed sale of 1500 g at a unit price of 400000: 400000 × 1.5 × PriceDiv = 6000000.
            scale.Sales.Enqueue(SimulatedScale.Sale(0, 9, time, 1403, 9, 19, 7, 400000, 1500));
            // Counted sale of 3 at 5000: 5000 × 3 × 10 = 150000.
            scale.Sales.Enqueue(SimulatedScale.Sale(1, 10, time, 1403, 9, 19, 7, 5000, 3));

            var invoice = (Dictionary<string, object>)Event(EnEvent.OnGetFactor)["Item"];
            Assert.Equal("7", invoice["Number"]);
            // Year 1403 shows as its last two digits.
            Assert.Equal("03/09/19", invoice["Date"]);
            Assert.Equal("10:15:30", invoice["Time"]);
            Assert.Equal(mac, invoice["ScaleMac"]);
            var items = ((object[])invoice["Items"]).Cast<Dictionary<string, object>>().ToList();
            Assert.Equal(new[] { "K-900", "K-1000" }, items.Select(item => item["ProductCode"]));
            Assert.Equal(new[] { "1.5", "3" }, items.Select(item => item["WeightOrCount"]));
            Assert.Equal(new[] { 6000000m, 150000m }, items.Select(item => Convert.ToDecimal(item["Price"], CultureInfo.InvariantCulture)));

            // Invoice 7 is already cached from the sales above, and it comes back as another
            // OnGetFactor event.
            Call("GetFactor", new MessageArgumentNetworkScaleMemoryNumber { MacAddress = mac, MemoryNumber = 7 });
            var cached = (Dictionary<string, object>)Event(EnEvent.OnGetFactor)["Item"];
            Assert.Equal("7", cached["Number"]);
            Assert.Equal(2, ((object[])cached["Items"]).Length);
        }

        public void Dispose()
        {
            scale.Dispose();
        }
    }
}
