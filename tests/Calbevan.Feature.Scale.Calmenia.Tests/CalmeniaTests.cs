/*
 * These xUnit tests drive Scale.Calmenia through a feature host and check two things: the events
 * it sends back and the state of a simulated scale. Each test calls a method by name with Call or
 * Send, waits for a named event with Event, and then inspects the scale's Products, Invoices,
 * Clock or the requests it received. The network and serial classes share the "Calmenia"
 * collection, so they run one at a time. The network class's constructor drains leftover events
 * and requests, so a wait only sees its own test's traffic. DriverTests uses the driver with no
 * host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Scale;
using Calbevan.Tests;
using Xunit;

namespace Calbevan.Feature.Scale.Calmenia.Tests
{
    /// <summary> Feature Scale.Calmenia through the feature host, with a simulated network scale connected to it </summary>
    [Collection("Calmenia")]
    public class NetworkScaleTests : IClassFixture<NetworkCalmeniaHost>
    {
        /// <summary>
        /// The reply the simulated scale gives for each invoice. From it the invoice test reads
        /// back number 1001, date 1405/02/27, time 16:45 and SumAll 240000. It also reads two items
        /// with product codes 105 and 106, the first with WeightOrCount "1.250".
        /// </summary>
        private const string Invoice = "[1001][1405/02/27][16:45][2][240000][2][0][0][240000][5][1.250][120000][150000][105][6][1][90000][90000][106]";
        private readonly NetworkCalmeniaHost feature;
        private readonly SimulatedCalmeniaScale scale;

        /// <summary>
        /// The fixture is shared across this class's tests, so each test starts by resetting the
        /// scale to normal answers. It also discards any undelivered events and empties the scale's
        /// request queue, so WaitForRequest matches only the requests this test makes.
        /// </summary>
        public NetworkScaleTests(NetworkCalmeniaHost feature)
        {
            this.feature = feature;
            scale = feature.Scale;
            scale.Override = null;
            feature.Drain();
            while (scale.Requests.TryTake(out _)) { }
        }

        private MessageArgumentNetworkScaleMemoryNumber Memory(int memoryNumber) =>
            new MessageArgumentNetworkScaleMemoryNumber { MacAddress = feature.DeviceID, MemoryNumber = memoryNumber };

        /// <summary>
        /// Events arrive as nested dictionaries, and the payload sits under "Item". The cast throws
        /// if that key holds something else.
        /// </summary>
        private static Dictionary<string, object> Item(Dictionary<string, object> eventItem) => (Dictionary<string, object>)eventItem["Item"];

        [Fact]
        public void Products_AreSentThenReadOneAndAsAList()
        {
            // These tests lock scale.Products both when editing Products and when editing
            // Invoices.
            lock (scale.Products)
                scale.Products.Clear();
            feature.Call("SetProducts", new MessageArgumentNetworkScaleInfoItems<ScaleProductBase>
            {
                MacAddress = feature.DeviceID,
                Items = new List<ScaleProductBase>
                {
                    new ScaleProductBase { MemoryNumber = "5", Price = "120000", Name = "نان", Type = EnProductType.Weight, Code = "105", BarCode = "2105", ScaleID = feature.DeviceID },
                    new ScaleProductBase { MemoryNumber = "6", Price = "90000", Name = "ماست", Type = EnProductType.Number, Code = "106", BarCode = "2106", ScaleID = feature.DeviceID }
                }
            });
            // Delivery comes as one OnDeliveredProductToScale event per product, in list order:
            // memory 5 first, then 6.
            Assert.Equal("5", Item(feature.Event(EnEvent.OnDeliveredProductToScale))["MemoryNumber"]);
            Assert.Equal("6", Item(feature.Event(EnEvent.OnDeliveredProductToScale))["MemoryNumber"]);
            // Each stored record holds price, name, type, code and barcode. Weight is stored as 0
            // and Number as 1, so the second product reads [90000][ماست][1][106][2106].
            Assert.Equal("[120000][نان][0][105][2105]", scale.Products[5]);
            Assert.Equal("[90000][ماست][1][106][2106]", scale.Products[6]);

            feature.Call("GetProduct", Memory(6));
            var product = Item(feature.Event(EnEvent.OnGetProduct));
            // On the way back, Type comes as the enum's int value and ScaleID as the fixture's
            // DeviceID.
            Assert.Equal(new object[] { "6", "ماست", "90000", "106", "2106", (int)EnProductType.Number, feature.DeviceID },
                new[] { product["MemoryNumber"], product["Name"], product["Price"], product["Code"], product["BarCode"], product["Type"], product["ScaleID"] });

            // A slice of 10 starting at memory 1 returns only the two stored products, in memory
            // order.
            feature.Call("GetProducts", new MessageArgumentNetworkScaleMemoryNumberSlice { MacAddress = feature.DeviceID, MemoryNumber = 1, Count = 10 });
            var list = (object[])feature.Event(EnEvent.OnGetProducts)["Items"];
            Assert.Equal(new[] { "نان", "ماست" }, list.Select(p => ((Dictionary<string, object>)p)["Name"]));
        }

        [Fact]
        public void Products_ListLongerThanOneRead_ComesWhole()
        {
            lock (scale.Products)
            {
                scale.Products.Clear();
                for (var memory = 1; memory <= 40; memory++)
                    scale.Products[memory] = $"[120000][نان][0][{memory}][2{memory}]";
            }

            // Forty products requested as one slice arrive in a single OnGetProducts event. Its
            // 40th item is memory 40, whose code is "40".
            feature.Call("GetProducts", new MessageArgumentNetworkScaleMemoryNumberSlice { MacAddress = feature.DeviceID, MemoryNumber = 1, Count = 40 });
            var list = (object[])feature.Event(EnEvent.OnGetProducts)["Items"];
            Assert.Equal(40, list.Length);
            Assert.Equal("40", ((Dictionary<string, object>)list[39])["Code"]);
        }

        [Fact]
        public void Products_DeleteOne_FirstBlankMemory_ClearAll()
        {
            lock (scale.Products)
            {
                scale.Products.Clear();
                foreach (var memory in new[] { 1, 2, 3 })
                    scale.Products[memory] = $"[{memory}000][کالا][0][{memory}][{memory}]";
            }

            feature.Call("RemoveProductByMemoryNumber", Memory(2));
            // Here MemoryNumber comes back as the int 2, not as text. After the removal, memories
            // 1 and 3 remain.
            Assert.Equal(2, feature.Event(EnEvent.OnClearMemoryByNumber)["MemoryNumber"]);
            Assert.Equal(new[] { 1, 3 }, scale.Products.Keys);

            feature.Call("GetFirstBlankMemoryNumber");
            // The gap left at memory 2 is reported as the first blank memory.
            Assert.Equal(2, feature.Event(EnEvent.OnGetBlankMemoryNumber)["MemoryNumber"]);

            feature.Call("ClearProducts");
            Assert.NotNull(feature.Event(EnEvent.OnClearAllMemory));
            Assert.Empty(scale.Products);
        }

        [Fact]
        public void Clock_IsSetThenRead()
        {
            // The time is sent as UTC, and the scale's I99 request carries it with unpadded month
            // and day and no seconds. The scale's clock ends up with the same wall-clock time.
            feature.Call("SetDateTime", new MessageArgumentNetworkScaleDateTime { MacAddress = feature.DeviceID, DateTime = new DateTime(2026, 5, 17, 16, 45, 0, DateTimeKind.Utc) });
            Assert.Contains(",I99,A0,D2026/5/17_16:45,", scale.WaitForRequest("I99"));
            Assert.Equal(new DateTime(2026, 5, 17, 16, 45, 0), scale.Clock);

            feature.Call("GetDateTime");
            // The time read back is compared after ToLocalTime.
            Assert.Equal(new DateTime(2026, 5, 17, 16, 45, 0), ((DateTime)feature.Event(EnEvent.OnGetDateTime)["DateTime"]).ToLocalTime());
        }

        [Fact]
        public void Weight_IsRead()
        {
            scale.Display = "[2.345][100000][234500]";
            feature.Call("GetScaleWeight");
            // The first bracketed field of the display comes back as Weight, as a decimal: 2.345.
            Assert.Equal(2.345m, feature.Event(EnEvent.OnGetWeight)["Weight"]);
        }

        [Fact]
        public void Invoices_OneByNumber_Last_AndUnreadWithAcknowledge()
        {
            lock (scale.Products)
            {
                scale.Invoices.Clear();
                foreach (var memory in new[] { 7, 8, 9, 10 })
                    scale.Invoices.Add(new SimulatedCalmeniaScale.Invoice { Memory = memory, Data = Invoice, Read = memory == 7 });
            }

            feature.Call("GetFactor", Memory(7));
            var factor = Item(feature.Event(EnEvent.OnGetFactor));
            Assert.Equal(new object[] { "7", "1001", "1405/02/27", "16:45", "240000", feature.DeviceID },
                new[] { factor["MemoryNumber"], factor["Number"], factor["Date"], factor["Time"], factor["SumAll"], factor["ScaleMac"] });
            var items = ((object[])factor["Items"]).Cast<Dictionary<string, object>>().ToList();
            Assert.Equal(new[] { "105", "106" }, items.Select(i => i["ProductCode"]));
            Assert.Equal("1.250", items[0]["WeightOrCount"]);

            // Send rather than Call, so the event and the scale's I204 request are checked before
            // the response is awaited. With 7 already read, the last invoice returned is 8.
            feature.Send("GetLastFactor");
            Assert.Equal("8", Item(feature.Event(EnEvent.OnGetFactor))["MemoryNumber"]);
            Assert.Contains(",I204,A8,", scale.WaitForRequest("I204"));
            feature.WaitForResponse();

            // Unread invoices 9 and 10 each come as an OnGetFactor event with their own I204
            // request. After that, every invoice is marked read.
            feature.Send("GetUnReadFactors");
            Assert.Equal("9", Item(feature.Event(EnEvent.OnGetFactor))["MemoryNumber"]);
            Assert.Equal("10", Item(feature.Event(EnEvent.OnGetFactor))["MemoryNumber"]);
            Assert.Contains(",I204,A9,", scale.WaitForRequest("I204"));
            Assert.Contains(",I204,A10,", scale.WaitForRequest("I204"));
            feature.WaitForResponse();
            Assert.All(scale.Invoices, i => Assert.True(i.Read));
        }

        [Fact]
        public void Invoice_ByDate_IsThatDaysOne_AfterTheScaleReusedItsMemory()
        {
            var invoice = new SimulatedCalmeniaScale.Invoice { Memory = 11, Data = Invoice };
            lock (scale.Products)
            {
                scale.Invoices.Clear();
                scale.Invoices.Add(invoice);
            }
            feature.Call("GetFactor", Memory(11));
            Assert.NotNull(feature.Event(EnEvent.OnGetFactor));
            lock (scale.Products)
                invoice.Data = Invoice.Replace("[1405/02/27]", "[1405/02/28]");

            feature.Call("GetFactorByDate", new MessageArgumentNetworkScaleMemoryNumberDate { MacAddress = feature.DeviceID, MemoryNumber = 11, Date = "1405/02/27" });
            // Asking for memory 11 with the earlier date still returns the earlier date's invoice.
            Assert.Equal("1405/02/27", Item(feature.Event(EnEvent.OnGetFactor))["Date"]);
        }

        [Fact]
        public void Replies_MalformedOneIsSkipped_SilenceTimesOut_ThenTheScaleAnswersAgain()
        {
            lock (scale.Products)
                scale.Products[5] = "[120000][نان][0][105][2105]";

            // For the product-read command, the scale replies with a record missing fields; all
            // other commands are answered normally. No OnGetProduct arrives within 1 s.
            scale.Override = (command, argument) => command == "8" ? "@S1,I8,A5,D[120000][نان],$" : null;
            feature.Call("GetProduct", Memory(5));
            Assert.Null(feature.Event(EnEvent.OnGetProduct, 1000));

            // An empty reply stands for silence. The call takes at least 5.5 s, the scale then
            // receives an I252 request, and still no product event arrives.
            scale.Override = (command, argument) => command == "8" ? "" : null;
            var started = DateTime.Now;
            feature.Call("GetProduct", Memory(5));
            Assert.True((DateTime.Now - started).TotalSeconds >= 5.5);
            Assert.NotNull(scale.WaitForRequest("I252"));
            Assert.Null(feature.Event(EnEvent.OnGetProduct, 1000));

            // With normal answers restored, the same read succeeds, so the earlier failures left
            // nothing blocked.
            scale.Override = null;
            feature.Call("GetProduct", Memory(5));
            Assert.Equal("نان", Item(feature.Event(EnEvent.OnGetProduct))["Name"]);
        }

        [Fact]
        public void ScaleThatDropsItsLine_GivesItsRequesterTheDisconnect()
        {
            // A second requester is added for the second MAC with its colons removed. Connecting a
            // simulated scale from the second address sends OnScaleConnect to that requester.
            // Disposing the scale drops its line, which sends OnScaleDisconnect.
            var deviceID = CalmeniaHost.SecondMac.Replace(":", "");
            var other = feature.Host.AddRequester(deviceID, "1", "Network", "BaudRate_115200", "1");
            using (SimulatedCalmeniaScale.ConnectTo(NetworkCalmeniaHost.Port, CalmeniaHost.SecondAddress))
                Assert.Equal(deviceID, feature.Event(EnEvent.OnScaleConnect, 30000, other)["MacAddress"]);
            Assert.Equal(deviceID, feature.Event(EnEvent.OnScaleDisconnect, 30000, other)["MacAddress"]);
        }

        [Fact]
        public void ScaleThatIsNotConnected_IsRefused()
        {
            // A requester for a MAC that no scale has gets an ExceptionResponse naming
            // ExceptionDeviceDidntExist. The scale receives no I100 within 500 ms.
            var other = feature.Host.AddRequester("02CA1E00FFFF", "1", "Network", "BaudRate_115200", "1");
            FeatureHostProcess.Call(other, "GetScaleWeight");
            var refused = feature.Host.WaitFor(other, "ExceptionResponse");
            Assert.Contains("ExceptionDeviceDidntExist", new JavaScriptSerializer().Serialize(refused));
            Assert.Null(scale.WaitForRequest("I100", 500));
        }
    }

    /// <summary> Feature Scale.CalmeniaSerial through the feature host, with a simulated scale on a pty </summary>
    [Collection("Calmenia")] // one at a time: both hosts write the IPs registry
    public class SerialScaleTests : IClassFixture<SerialCalmeniaHost>
    {
        private readonly SerialCalmeniaHost feature;

        public SerialScaleTests(SerialCalmeniaHost feature)
        {
            this.feature = feature;
        }

        [Fact]
        public void SerialScale_AnswersThroughTheSerialFeature()
        {
            // Through the serial feature, the display's first field again comes back as Weight:
            // 0.875.
            feature.Scale.Display = "[0.875][100000][87500]";
            feature.Call("GetScaleWeight");
            Assert.Equal(0.875m, feature.Event(EnEvent.OnGetWeight)["Weight"]);
        }
    }

    /// <summary> The Calmenia driver itself </summary>
    public class DriverTests
    {
        [Fact]
        public void InvoiceRequests_ToAScaleThatIsNotConnected_ReportFailure()
        {
            // The driver is used with no host, so nothing is connected at the given endpoint. Both
            // invoice calls return false rather than throwing.
            var calmenia = new DrabeRix.Calmenia();
            Assert.False(calmenia.GetFactor("1", "127.0.0.9", "8080", "7"));
            Assert.False(calmenia.DeliveredFactor("1", "7", "127.0.0.9", "8080"));
        }
    }
}
