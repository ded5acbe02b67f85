/*
 * Tests that run the label-scale feature host against one simulated scale on TCP port 33581 and
 * check both the scale's state and the host's events. HostFixture builds the scale once, gives it
 * a random MAC and registers loopback under the ID derived from that MAC. It then starts the host
 * and waits for OnScaleConnect, trying up to three times because a parallel run may hold the
 * shared registry file. Tests use Call to send requests, inspect or seed the simulator directly,
 * and use NextEvent for results that arrive as events. One test drives a DeviceEngine in this
 * process because its argument cannot cross the pipe.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Calbevan.Common;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Scale;
using Calbevan.Feature.Router.TraySide;
using Calbevan.Tests;
using Xunit;

namespace Calbevan.Feature.Scale.TozinLabel.Tests
{
    /// <summary>The requester the router hands an engine: the ScaleArguments list of one scale.</summary>
    public class Requester : DeviceBaseInfo
    {
    }

    /// <summary>One simulated scale on the port the engine dials, and the feature host serving Scale.TozinLabel connected to it.</summary>
    public sealed class HostFixture : IDisposable
    {
        /// <summary>
        /// Kept across retries and shared by every test in the class, so tests use distinct PLU and
        /// invoice numbers and undo what would upset others.
        /// </summary>
        public readonly SimulatedLabelScale Scale;
        public readonly FeatureHostProcess Host;
        public readonly RequestHandlerItem Requester;
        public readonly string DeviceID;

        public HostFixture()
        {
            // Attempts 1 and 2 swallow the exception and try again; the filter lets the third
            // attempt's exception escape the constructor.
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    // The host takes the machine-wide turn of Scale.TozinLabel (its pipe, and the scale's port) first.
                    Host = new FeatureHostProcess("Scale.TozinLabel");
                    // Only the first attempt builds the scale, so retries keep the same listening
                    // port, MAC and DeviceID.
                    if (Scale == null)
                    {
                        Scale = new SimulatedLabelScale(33581);
                        // Five random bytes after a leading 02, which marks a locally administered
                        // address, give six hex groups.
                        Scale.Mac = "02-" + string.Join("-", Guid.NewGuid().ToByteArray().Take(5).Select(b => b.ToString("X2")));
                        DeviceID = NetworkTools.IPs.GetUniqueFormatForMacAddress(Scale.Mac);
                    }
                    NetworkTools.IPs.Instance.CreateUniqueRecordAndSet("127.0.0.1", DeviceID);
                    Requester = Host.AddRequester(DeviceID, "1", "Lan", "BaudRate9600", "1");
                    // NextEvent throws on timeout, so a host that never connects also counts as a
                    // failed attempt.
                    NextEvent(EnEvent.OnScaleConnect);
                    return;
                }
                catch (Exception) when (attempt < 3)
                {
                    // GeneralData.db (the registry) is one file for every Calbevan process on the machine, and LiteDB's
                    // shared mode does not lock across processes under Mono: a parallel test run may be writing it.
                    Host?.Dispose();
                    // The one-second pause gives another process time to finish its write to the
                    // registry.
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Same three-attempt pattern as the constructor: the last attempt's exception reaches the
        /// caller.
        /// </summary>
        public static void Retry(Action action)
        {
            for (var attempt = 1; ; attempt++)
            {
                try { action(); return; }
                catch (Exception) when (attempt < 3) { Thread.Sleep(1000); }
            }
        }

        public void Call(string method, object item = null)
        {
            var reply = FeatureHostProcess.Call(Requester, method, item == null ? null : new MessageParameterItem<object> { Item = item });
            Assert.Equal("Response", reply?.Message);
        }

        /// <summary>The Item of the next event with this EnEvent value (names that are aliases of one value are one event).</summary>
        public Dictionary<string, object> NextEvent(EnEvent name, Func<Dictionary<string, object>, bool> match = null)
        {
            Dictionary<string, object> message;
            // A fresh 30-second wait each time round; non-matching events are consumed and lost.
            while ((message = Host.WaitFor(Requester, "Event", 30000)) != null)
            {
                var e = (Dictionary<string, object>)((Dictionary<string, object>)message["Argument"])["Item"];
                var item = e["Item"] as Dictionary<string, object>;
                if ((EnEvent)Enum.Parse(typeof(EnEvent), (string)e["Name"]) == name && (match == null || match(item)))
                    return item;
            }
            // Unlike a null return, the exception names the missing event in the failure.
            throw new TimeoutException("No event " + name);
        }

        public void Dispose()
        {
            Scale.Dispose();
            Host.Dispose();
        }
    }

    public class ScaleJobTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture f;

        public ScaleJobTests(HostFixture fixture)
        {
            f = fixture;
        }

        private static List<Dictionary<string, object>> Items(Dictionary<string, object> item) =>
            ((IEnumerable)item["Items"]).Cast<Dictionary<string, object>>().ToList();

        [Fact]
        public void SetProducts_WritesPlusAndHotKeysToTheScale()
        {
            var products = new List<ScaleProductBase>
            {
                new ScaleProductBase { ScaleID = f.DeviceID, MemoryNumber = "21", Code = "1021", BarCode = "55", Name = "پنیر", Price = "125000", Type = EnProductType.Weight,
                    Shortcut = new ScaleHotKey { PageNumber = 0, KeyNumber = 5, MemoryNumber = 21 } },
                new ScaleProductBase { ScaleID = f.DeviceID, MemoryNumber = "22", Code = "1022", BarCode = "56", Name = "Bread", Price = "9000", Type = EnProductType.Number }
            };
            f.Call("SetProducts", new MessageArgumentNetworkScaleInfoItems<ScaleProductBase> { MacAddress = f.DeviceID, Items = products });

            // The write reaches the scale after Call returns, so the test polls until both PLU 22
            // and hot key "page/key" 0/5 appear.
            Assert.True(f.Scale.WaitFor(() => f.Scale.Plus.ContainsKey(22) && f.Scale.HotKeys.ContainsKey("0/5")));
            var cheese = f.Scale.Plus[21];
            // The fields start PLU, code, barcode, type, price. Weight products are stored as type
            // "3" and counted ones as "2" (next asserts), and field 14 holds the name.
            Assert.Equal(new[] { "21", "1021", "55", "3", "125000" }, cheese.Take(5));
            Assert.Equal("پنیر", cheese[14]);
            Assert.Equal("2", f.Scale.Plus[22][3]);
            Assert.Equal(21, f.Scale.HotKeys["0/5"]);
        }

        [Fact]
        public void GetProducts_ReadsPlusWithTheirHotKeys_AndGetProductAnswersOne()
        {
            f.Scale.AddPlu(31, "2031", "71", 3, 80000, "Meat");
            f.Scale.AddPlu(32, "2032", "72", 2, 5000, "Egg");
            // Locked like every other access to HotKeys here, since the simulator serves the
            // engine on another thread.
            lock (f.Scale.HotKeys) f.Scale.HotKeys["1/7"] = 32;

            f.Call("GetProducts", new MessageArgumentNetworkScaleMemoryNumberSlice { MacAddress = f.DeviceID, MemoryNumber = 0, Count = 0 });
            var all = Items(f.NextEvent(EnEvent.OnGetProducts));
            var meat = all.Single(p => (string)p["MemoryNumber"] == "31");
            // Meat has no hot key, so Shortcut must come back null rather than empty.
            Assert.Equal(new object[] { "2031", "71", "Meat", "80000", (int)EnProductType.Weight, null },
                new[] { meat["Code"], meat["BarCode"], meat["Name"], meat["Price"], meat["Type"], meat["Shortcut"] });
            var egg = all.Single(p => (string)p["MemoryNumber"] == "32");
            Assert.Equal((int)EnProductType.Number, egg["Type"]);
            var key = (Dictionary<string, object>)egg["Shortcut"];
            Assert.Equal(new object[] { 1, 7 }, new[] { key["PageNumber"], key["KeyNumber"] });

            f.Call("GetProduct", new MessageArgumentNetworkScaleMemoryNumber { MacAddress = f.DeviceID, MemoryNumber = 31 });
            // GetProduct answers with an OnGetProducts event too. The one-item match keeps a late
            // reply from the full read above from being taken.
            var one = Items(f.NextEvent(EnEvent.OnGetProducts, e => Items(e).Count == 1));
            Assert.Equal("Meat", one[0]["Name"]);
        }

        [Fact]
        public void GetProducts_ReadsThePlus_WhenAHotKeyPointsToAMissingPlu()
        {
            f.Scale.AddPlu(33, "2033", "73", 3, 9000, "Rice");
            // A hot key on PLU 99, which does not exist, must not stop the read. The finally
            // removes it so later reads in the shared fixture are not affected.
            lock (f.Scale.HotKeys) f.Scale.HotKeys["2/9"] = 99;
            try
            {
                f.Call("GetProducts", new MessageArgumentNetworkScaleMemoryNumberSlice { MacAddress = f.DeviceID, MemoryNumber = 0, Count = 0 });
                Assert.NotNull(f.NextEvent(EnEvent.OnGetProducts, e => Items(e).Any(p => (string)p["MemoryNumber"] == "33")));
            }
            finally
            {
                lock (f.Scale.HotKeys) f.Scale.HotKeys.Remove("2/9");
            }
        }

        [Fact]
        public void RemoveProductByMemoryNumber_DeletesOne_AndClearProducts_EmptiesTheScale()
        {
            f.Scale.AddPlu(41, "41", "41", 3, 1000, "A");
            f.Scale.AddPlu(42, "42", "42", 3, 1000, "B");

            f.Call("RemoveProductByMemoryNumber", new MessageArgumentNetworkScaleMemoryNumber { MacAddress = f.DeviceID, MemoryNumber = 41 });
            Assert.True(f.Scale.WaitFor(() => !f.Scale.Plus.ContainsKey(41)));
            Assert.True(f.Scale.Plus.ContainsKey(42));

            f.Call("ClearProducts");
            Assert.True(f.Scale.WaitFor(() => f.Scale.Plus.Count == 0));
        }

        [Fact]
        public void SetConfigs_WritesNamesAndNumber_AndGetScaleInfo_ReadsThemBack()
        {
            // SetConfigs takes an interface (IScaleDetail) that the pipe cannot rebuild: called on an engine in this process, as the router would.
            var engine = new DeviceEngine();
            // The same five parameters AddRequester sends, so the engine addresses the same scale.
            var owner = new Requester { UniqueDeviceParameters = new List<object> { f.DeviceID, "1", "Lan", "BaudRate9600", "1" } };
            var connected = new ManualResetEventSlim();
            // Any first event from this engine counts as connected.
            engine.OnEvent += (s, e) => connected.Set();
            // Connect may hit the same registry contention as the fixture, hence Retry.
            HostFixture.Retry(() => engine.Connect(owner));
            Assert.True(connected.Wait(30000));
            // ID 9 is expected to become the scale's device number, and later the invoices'
            // ScaleName.
            var detail = new Requires.ScaleDetail(new CyveVel.ScaleDetail { Name = "Counter2", StoreName = "Shop B", ID = 9 });
            engine.SetConfigs(owner, new MessageParameterItem<MessageArgumentNetworkScaleInfoItem<IScaleDetail>> { Item = new MessageArgumentNetworkScaleInfoItem<IScaleDetail> { Item = detail } });
            // The engine has no stop of its own (its host process ends): stop its scale so that it reads no invoices.
            var adapter = (Requires.Adapter)typeof(DeviceEngine).GetField("Adapter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(engine);
            // Stop is repeated until the simulator reports Open as 1, so this second engine
            // releases the scale.
            do adapter.Stop();
            while (!f.Scale.WaitFor(() => f.Scale.Open == 1, 5));
            Assert.True(f.Scale.WaitFor(() => f.Scale.DeviceNumber == 9));
            Assert.Equal("Shop B", f.Scale.StoreName);
            Assert.Equal("Counter2", f.Scale.DeviceName);

            // The invoices that follow carry the number the scale now reports.
            f.Call("GetScaleInfo");
            Assert.Equal("Counter2", Item(f.NextEvent(EnEvent.OnGetScaleInfo))["Name"]);
            // Invoice 501 is read by the fixture's host; its ScaleName "9" shows that host now
            // sees the number SetConfigs wrote.
            f.Scale.AddInvoice(501, 1, DateTime.Now, new[] { 31, 1000, 80000 });
            Assert.Equal("9", Item(f.NextEvent(EnEvent.OnGetFactor, e => Item(e)["MemoryNumber"] as string == "501"))["ScaleName"]);
        }

        private static Dictionary<string, object> Item(Dictionary<string, object> e) => (Dictionary<string, object>)e["Item"];

        [Fact]
        public void Invoices_AreReadAutomatically_CachedAndDeletedOnTheScale()
        {
            var time = new DateTime(2024, 5, 17, 10, 30, 0);
            // Worked totals: 1250 weighs 1.25, and 1.25 × 80000 is 100000. The second line, 2000,
            // gives 2, and 2 × 5000 is 10000. The sum is 110000 over 2 lines.
            f.Scale.AddInvoice(12, 7, time, new[] { 31, 1250, 80000 }, new[] { 32, 2000, 5000 });

            var factor = Item(f.NextEvent(EnEvent.OnGetFactor, e => Item(e)["MemoryNumber"] as string == "12"));
            Assert.Equal(new object[] { "7", "3", "2", "110000", "03/02/28" },
                new[] { factor["Number"], factor["Cashier"], factor["ProductCount"], factor["SumTotal"], factor["Date"] });
            var first = ((IEnumerable)factor["Items"]).Cast<Dictionary<string, object>>().First();
            Assert.Equal(new object[] { "31", "1.25", "100000" }, new[] { first["MemoryNumber"], first["WeightOrCount"], first["Price"] });
            // After reading, the engine deletes the invoice on the scale, and the simulator logs
            // the command "CLR REP 12".
            Assert.True(f.Scale.WaitFor(() => f.Scale.Invoices.Count == 0));
            Assert.Contains("CLR REP 12", f.Scale.Received);

            f.Call("GetFactor", new MessageArgumentNetworkScaleMemoryNumber { MacAddress = f.DeviceID, MemoryNumber = 12 });
            // Asked again after the deletion, so the answer can only come from the cache.
            Assert.Equal("110000", Item(f.NextEvent(EnEvent.OnGetFactor, e => Item(e)["MemoryNumber"] as string == "12"))["SumTotal"]);
        }

        [Fact]
        public void InvoiceByDate_IsThatDaysOne_WhenTheScaleReusedItsMemoryNumber()
        {
            for (var day = 17; day <= 18; day++)
            {
                // Both invoices use memory number 14 with Number equal to the day. Waiting for
                // each read makes sure both are cached before the query.
                f.Scale.AddInvoice(14, day, new DateTime(2024, 5, day, 10, 30, 0), new[] { 31, 1000, 80000 });
                f.NextEvent(EnEvent.OnGetFactor, e => Item(e)["MemoryNumber"] as string == "14");
            }

            // The date picks the second day's invoice, so Number "18" is expected although both
            // share memory number 14.
            f.Call("GetFactorByDate", new MessageArgumentNetworkScaleMemoryNumberDate { MacAddress = f.DeviceID, MemoryNumber = 14, Date = "03/02/29" });
            Assert.Equal("18", Item(f.NextEvent(EnEvent.OnGetFactor, e => Item(e)["MemoryNumber"] as string == "14"))["Number"]);
        }

        [Fact]
        public void SetDateTime_SetsTheScaleClock()
        {
            f.Call("SetDateTime", new MessageArgumentNetworkScaleDateTime { MacAddress = f.DeviceID, DateTime = new DateTime(2025, 3, 4, 13, 45, 0) });
            Assert.True(f.Scale.WaitFor(() => f.Scale.Clock == new DateTime(2025, 3, 4, 13, 45, 0)));
        }

        [Fact]
        public void Calls_ForAScaleThatIsNotConnected_AreRefused()
        {
            // No scale was ever registered under this ID, so no engine connection exists for it.
            var other = f.Host.AddRequester("0A0B0C0D0E0F", "1");
            FeatureHostProcess.Call(other, "ClearProducts");
            Dictionary<string, object> refused;
            // The wait runs until an ExceptionResponse names ExceptionDeviceDidntExist; running
            // out of responses falls through to Assert.Fail.
            while ((refused = f.Host.WaitFor(other, "ExceptionResponse")) != null)
                if (((string)Item((Dictionary<string, object>)refused["Argument"])["Item"]).Contains("ExceptionDeviceDidntExist"))
                    return;
            Assert.Fail("ClearProducts was not refused");
        }
    }
}
