/*
 * Tests that drive a label-scale feature host over its pipe and check what each call and event
 * carries back. HostFixture registers a random loopback address under a fresh DeviceID, starts the
 * host and adds a requester for scale number 3, then blocks until the scale connects. The tests
 * share that one host and scale, so each uses its own memory numbers. Call sends a request and
 * expects a plain "Response" reply. Results arrive later as events, which NextEvent reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calbevan.Common;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Scale;
using Calbevan.Feature.Router.TraySide;
using Calbevan.Tests;
using Xunit;

namespace Calbevan.Feature.Scale.TozinAClass.Tests
{
    /// <summary> A label scale registered under its DeviceID at its own loopback address, and the feature host serving
    /// Scale.TozinAClass connected to it as scale number 3 (through the AclasLabelScaleSadr stand-in). </summary>
    public sealed class HostFixture : IDisposable
    {
        /// <summary>
        /// Static so the two Next calls below draw from one sequence rather than from two
        /// generators seeded alike.
        /// </summary>
        private static readonly Random random = new Random();
        /// <summary>
        /// "AC" plus ten upper-case hex digits from a new Guid, so each fixture run registers a
        /// DeviceID no earlier run used.
        /// </summary>
        public readonly string DeviceID = "AC" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
        /// <summary>
        /// Next's upper bound is exclusive, so both octets fall in 1..254, never 0 or 255.
        /// </summary>
        public readonly string IP = $"127.0.{random.Next(1, 255)}.{random.Next(1, 255)}";
        public readonly FeatureHostProcess Host;
        public readonly RequestHandlerItem Requester;

        public HostFixture()
        {
            // The address must be recorded under the DeviceID before the requester is added, since
            // the host looks the scale up by this record.
            NetworkTools.IPs.Instance.CreateUniqueRecordAndSet(IP, DeviceID);
            Host = new FeatureHostProcess("Scale.TozinAClass");
            Requester = Host.AddRequester(DeviceID, "3", "Lan", "BaudRate_9600", "1");
            // NextEvent returns null on timeout; turning that into an exception fails every test
            // in the class at once instead of each one timing out.
            if (NextEvent(EnEvent.OnScaleConnect, 60000) == null)
                throw new TimeoutException("Scale.TozinAClass did not connect to " + IP);
        }

        public void Call(string method, object item = null)
        {
            // A null item is sent as no parameter at all, as ClearProducts needs; any other object
            // is wrapped in MessageParameterItem.
            var reply = FeatureHostProcess.Call(Requester, method, item == null ? null : new MessageParameterItem<object> { Item = item });
            // A missing reply gives null here and fails the assert just as a wrong message does.
            Assert.Equal("Response", reply?.Message);
        }

        /// <summary> The Item of the next event with this EnEvent value (names that are aliases of one value are one event), or null </summary>
        public Dictionary<string, object> NextEvent(EnEvent name, int timeoutMilliseconds = 20000, Func<Dictionary<string, object>, bool> match = null)
        {
            Dictionary<string, object> message;
            // Each WaitFor gets the full timeout again, so a stream of unrelated events can
            // stretch the total wait. Events that do not match are consumed and dropped.
            while ((message = Host.WaitFor(Requester, "Event", timeoutMilliseconds)) != null)
            {
                var e = (Dictionary<string, object>)((Dictionary<string, object>)message["Argument"])["Item"];
                var item = e["Item"] as Dictionary<string, object>;
                // Parsing the name into EnEvent before comparing lets any alias name of the wanted
                // value match it.
                if ((EnEvent)Enum.Parse(typeof(EnEvent), (string)e["Name"]) == name && (match == null || match(item)))
                    return item;
            }
            return null;
        }

        public void Dispose()
        {
            Host.Dispose();
        }
    }

    /// <summary>
    /// Tests in one xUnit collection run one after another, so they never race on the single host
    /// and scale.
    /// </summary>
    [Collection("Scale.TozinAClass")]
    public class ScaleJobTests : IClassFixture<HostFixture>
    {
        /// <summary>
        /// One fixture per class: every test sees products and invoices left behind by the others.
        /// </summary>
        private readonly HostFixture f;

        public ScaleJobTests(HostFixture fixture)
        {
            f = fixture;
        }

        private static List<Dictionary<string, object>> Items(Dictionary<string, object> item) =>
            ((IEnumerable)item["Items"]).Cast<Dictionary<string, object>>().ToList();

        /// <summary>
        /// BarCode is fixed at "0", and the hot key always points at the product's own PLU.
        /// </summary>
        private ScaleProductBase Product(int plu, string code, string name, string price, EnProductType type, int key) =>
            new ScaleProductBase { ScaleID = f.DeviceID, MemoryNumber = plu.ToString(), Code = code, BarCode = "0", Name = name, Price = price, Type = type,
                Shortcut = new ScaleHotKey { KeyNumber = key, MemoryNumber = plu } };

        private void SetProducts(params ScaleProductBase[] products) =>
            f.Call("SetProducts", new MessageArgumentNetworkScaleInfoItems<ScaleProductBase> { MacAddress = f.DeviceID, Items = products.ToList() });

        private List<Dictionary<string, object>> GetProducts()
        {
            // MemoryNumber 0 with Count 0 is the slice these tests use to ask for every product;
            // the answer comes as an OnGetProducts event.
            f.Call("GetProducts", new MessageArgumentNetworkScaleMemoryNumberSlice { MacAddress = f.DeviceID, MemoryNumber = 0, Count = 0 });
            return Items(f.NextEvent(EnEvent.OnGetProducts));
        }

        [Fact]
        public void SetProducts_AreReadBackWithTheirHotKeys()
        {
            SetProducts(Product(21, "1021", "پنیر", "125000", EnProductType.Weight, 5), Product(22, "1022", "Bread", "9000", EnProductType.Number, 6));

            var all = GetProducts();
            // This exact-list assert expects SetProducts to leave only the products it was given,
            // whatever earlier tests stored.
            Assert.Equal(new[] { "21", "22" }, all.Select(p => (string)p["MemoryNumber"]));
            var cheese = all[0];
            // Type comes back through the pipe as an int, so it is compared as (int)EnProductType.
            Assert.Equal(new object[] { "1021", "پنیر", "125000", (int)EnProductType.Weight }, new[] { cheese["Code"], cheese["Name"], cheese["Price"], cheese["Type"] });
            Assert.Equal(5, ((Dictionary<string, object>)cheese["Shortcut"])["KeyNumber"]);
            Assert.Equal((int)EnProductType.Number, all[1]["Type"]);
            Assert.Equal(6, ((Dictionary<string, object>)all[1]["Shortcut"])["KeyNumber"]);
        }

        [Fact]
        public void ClearProducts_EmptiesTheScale()
        {
            SetProducts(Product(23, "1023", "Egg", "5000", EnProductType.Number, 7));
            f.Call("ClearProducts");
            Assert.Empty(GetProducts());
        }

        [Fact]
        public void RemoveProductByMemoryNumber_ClearsThatOneOnly()
        {
            SetProducts(Product(24, "1024", "Milk", "7000", EnProductType.Number, 9), Product(25, "1025", "Rice", "60000", EnProductType.Weight, 10));
            // Only PLU 24 goes. PLU 25 must keep both its place and its hot key 10.
            f.Call("RemoveProductByMemoryNumber", new MessageArgumentNetworkScaleMemoryNumber { MacAddress = f.DeviceID, MemoryNumber = 24 });

            var all = GetProducts();
            Assert.Equal(new[] { "25" }, all.Select(p => (string)p["MemoryNumber"]));
            Assert.Equal(10, ((Dictionary<string, object>)all[0]["Shortcut"])["KeyNumber"]);
        }

        [Fact]
        public void SaleRecords_BecomeInvoicesByReceipt_WithTheProductCodes_AndAreReadAgainFromTheCache()
        {
            SetProducts(Product(31, "1031", "Meat", "80000", EnProductType.Weight, 8));
            // The sales file is read from a folder named AclasLabelScaleSadr under the host's bin
            // folder, and named by the fixture's IP.
            var folder = Path.Combine(FeatureHostProcess.BinFolder, "AclasLabelScaleSadr");
            Directory.CreateDirectory(folder);
            var log = Path.Combine(folder, f.IP + ".sales");
            // The file is written under a .tmp name and then moved, so the reader never finds it
            // half written.
            File.WriteAllLines(log + ".tmp", new[]
            {
                "41,1001,2024-03-20 10:15:00,31,1500,80000,120000,0",
                "41,1001,2024-03-20 10:15:00,32,2,5000,10000,0",
                "42,1002,2024-03-20 10:20:00,31,500,80000,40000,0"
            });
            File.Move(log + ".tmp", log);

            // Records with receipt 41 form one invoice, whose MemoryNumber is "41". The match
            // skips invoice 42 if it comes first.
            var first = f.NextEvent(EnEvent.OnGetFactor, match: e => (string)((Dictionary<string, object>)e["Item"])["MemoryNumber"] == "41");
            var invoice = (Dictionary<string, object>)first["Item"];
            // The timestamp comes back split into a two-digit, slash-separated Date and an
            // hours:minutes Time without seconds.
            Assert.Equal(new object[] { "1001", "03/01/01", "10:15" }, new[] { invoice["Number"], invoice["Date"], invoice["Time"] });
            var items = Items(invoice);
            Assert.Equal(new object[] { "31", "1500", "1031" }, new[] { items[0]["MemoryNumber"], items[0]["WeightOrCount"], items[0]["ProductCode"] });
            // PLU 32 was never set on the scale, so its line has no product to take a code from
            // and reports "0".
            Assert.Equal(new object[] { "32", "0" }, new[] { items[1]["MemoryNumber"], items[1]["ProductCode"] });
            Assert.NotNull(f.NextEvent(EnEvent.OnGetFactor, match: e => (string)((Dictionary<string, object>)e["Item"])["MemoryNumber"] == "42"));
            // The sales file must be deleted once it is read, so its records are not turned into
            // invoices twice.
            Assert.False(File.Exists(log));

            // The file is gone by now, so this answer can only come from the engine's cache. It
            // must still hold both lines, in file order.
            f.Call("GetFactor", new MessageArgumentNetworkScaleMemoryNumber { MacAddress = f.DeviceID, MemoryNumber = 41 });
            var cached = (Dictionary<string, object>)f.NextEvent(EnEvent.OnGetFactor)["Item"];
            Assert.Equal(new object[] { "41", "1001" }, new[] { cached["MemoryNumber"], cached["Number"] });
            Assert.Equal(new[] { "31", "32" }, Items(cached).Select(i => (string)i["MemoryNumber"]));
        }
    }
}
