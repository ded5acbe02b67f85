/*
 * A shared fixture starts the feature host for Scale.Dalbebex. It first registers a random
 * loopback address against a random device ID, then adds a requester for that device and blocks
 * until OnScaleConnect arrives. Tests send IPC calls through Send, wait on NextEvent for the
 * host's event, and then read what the scale store holds. Because all tests in the class share one
 * scale, each test uses its own memory numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calbevan.Common;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Scale;
using Calbevan.Feature.Router.TraySide;
using Calbevan.Tests;
using Xunit;

namespace Calbevan.Feature.Scale.Dalbebex.Tests
{
    /// <summary>The feature host serving Scale.Dalbebex, with one Dibal scale connected at a loopback address of its own.</summary>
    public sealed class HostFixture : IDisposable
    {
        /// <summary>
        /// Next(2, 250) gives a last octet from 2 to 249.
        /// </summary>
        public readonly string ScaleIp = "127.0.0." + new Random().Next(2, 250);
        public readonly ScaleStore Scale;
        public readonly FeatureHostProcess Host;
        public readonly RequestHandlerItem Requester;
        /// <summary>
        /// "02-" plus five random bytes in hex makes six octets, which are then put into the
        /// registry's unique format.
        /// </summary>
        public readonly string DeviceID = NetworkTools.IPs.GetUniqueFormatForMacAddress("02-" + string.Join("-", Guid.NewGuid().ToByteArray().Take(5).Select(b => b.ToString("X2"))));

        public HostFixture()
        {
            Scale = new ScaleStore(ScaleIp);
            // Items and registers left by an earlier run would otherwise show up in these
            // assertions.
            if (System.IO.Directory.Exists(Scale.Folder))
                System.IO.Directory.Delete(Scale.Folder, true);
            // The scale's MAC and its address in the device registry, as the service finds them on the network.
            NetworkTools.IPs.Instance.CreateUniqueRecordAndSet(ScaleIp, DeviceID);
            Host = new FeatureHostProcess("Scale.Dalbebex");
            Requester = Host.AddRequester(DeviceID, "1", "Lan", "BaudRate9600", "1");
            // NextEvent throws TimeoutException if no connect event comes, so fixture creation
            // fails.
            NextEvent(EnEvent.OnScaleConnect);
        }

        /// <summary>Sends a call as the service does (the Dibal calls wait for the scale's register reader: no sync reply)</summary>
        public void Send(string method, object item = null)
        {
            Requester.writeMessageToDevice(new IPCMessage<object>(method, 0, item == null ? null : new MessageParameterItem<object> { Item = item }));
        }

        /// <summary>The Item of the next event with this EnEvent value (names that are aliases of one value are one event).</summary>
        public Dictionary<string, object> NextEvent(EnEvent name, Func<Dictionary<string, object>, bool> match = null)
        {
            Dictionary<string, object> message;
            // Events that don't match are consumed and dropped. WaitFor returns null after 60
            // seconds without an Event message, which leads to the TimeoutException.
            while ((message = Host.WaitFor(Requester, "Event", 60000)) != null)
            {
                var e = (Dictionary<string, object>)((Dictionary<string, object>)message["Argument"])["Item"];
                var item = e["Item"] as Dictionary<string, object>;
                // The two sides are compared as parsed enum values and not as strings, so any
                // alias name of the same value matches.
                if ((EnEvent)Enum.Parse(typeof(EnEvent), (string)e["Name"]) == name && (match == null || match(item)))
                    return item;
            }
            throw new TimeoutException("No event " + name);
        }

        public void Dispose()
        {
            Host.Dispose();
        }
    }

    [Collection("Scale.Dalbebex")]
    public class ScaleJobTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture f;

        public ScaleJobTests(HostFixture fixture)
        {
            f = fixture;
        }

        private static Dictionary<string, object> Item(Dictionary<string, object> e) => (Dictionary<string, object>)e["Item"];

        /// <summary>
        /// After the call, waits for one delivery event per product, matched by its Code.
        /// </summary>
        private void SendProducts(params ScaleProductBase[] products)
        {
            f.Send("SetProducts", new MessageArgumentNetworkScaleInfoItems<ScaleProductBase> { MacAddress = f.DeviceID, Items = products.ToList() });
            foreach (var product in products)
                f.NextEvent(EnEvent.OnDeliveredProductToScale, e => Item(e)["Code"] as string == product.Code);
        }

        [Fact]
        public void SetProducts_PutsTheItemsOnTheScale()
        {
            SendProducts(
                new ScaleProductBase { MemoryNumber = "21", Code = "1021", BarCode = "6260001", Name = "پنیر لیقوان", Price = "125000", ScaleID = f.DeviceID, Type = EnProductType.Weight },
                new ScaleProductBase { MemoryNumber = "22", Code = "1022", BarCode = "6260002", Name = "Bread", Price = "9000", ScaleID = f.DeviceID, Type = EnProductType.Number });

            var items = f.Scale.Items;
            // A price of 125000 is stored as "1250.00" and 9000 as "90.00". The type is stored as
            // "0" for Weight and "1" for Number.
            Assert.Equal(new[] { "1021", "21", "1250.00", "0", "6260001", "پنیر لیقوان" }, items["1021"].Take(6));
            Assert.Equal(new[] { "22", "90.00", "1" }, items["1022"].Skip(1).Take(3));
        }

        [Fact]
        public void RemoveProductByMemoryNumber_DeletesThatPluOnly()
        {
            SendProducts(
                new ScaleProductBase { MemoryNumber = "41", Code = "41", BarCode = "41", Name = "A", Price = "1000", ScaleID = f.DeviceID, Type = EnProductType.Weight },
                new ScaleProductBase { MemoryNumber = "42", Code = "42", BarCode = "42", Name = "B", Price = "1000", ScaleID = f.DeviceID, Type = EnProductType.Weight });

            f.Send("RemoveProductByMemoryNumber", new MessageArgumentNetworkScaleMemoryNumber { MacAddress = f.DeviceID, MemoryNumber = 41 });
            // Convert.ToInt64 compares the memory number as a long, whatever numeric type the
            // event carries.
            Assert.Equal(41L, Convert.ToInt64(f.NextEvent(EnEvent.OnClearMemoryByNumber)["MemoryNumber"]));
            Assert.False(f.Scale.Items.ContainsKey("41"));
            Assert.True(f.Scale.Items.ContainsKey("42"));
            Assert.Contains("PB00009010041", f.Scale.Registers);
        }

        [Fact]
        public void ClearProducts_EmptiesTheScale()
        {
            SendProducts(new ScaleProductBase { MemoryNumber = "51", Code = "51", BarCode = "51", Name = "C", Price = "1000", ScaleID = f.DeviceID, Type = EnProductType.Weight });

            f.Send("ClearProducts");
            f.NextEvent(EnEvent.OnClearAllMemory);
            Assert.Empty(f.Scale.Items);
            Assert.StartsWith("KH5013", f.Scale.Registers.Last());
        }

        [Fact]
        public void Tickets_AreReadIntoInvoices_CachedAndAnsweredByGetFactor()
        {
            var time = new DateTime(2024, 5, 17, 10, 30, 0);
            f.Scale.Sell(
                ScaleStore.Ticket(812, 115000, time, new[] { 31, 1250, 100000, 80000, 0 }, new[] { 32, 2, 10000, 5000, 1 }),
                ScaleStore.Ticket(812, 115000, time, new[] { 33, 500, 5000, 10000, 0 }));

            var factor = Item(f.NextEvent(EnEvent.OnGetFactor, e => Item(e)["MemoryNumber"] as string == "812"));
            Assert.Equal(new object[] { "812", "115000", "24/05/17", "10:30" }, new[] { factor["Number"], factor["SumTotal"], factor["Date"], factor["Time"] });
            var items = ((IEnumerable)factor["Items"]).Cast<Dictionary<string, object>>().ToList();
            Assert.Equal(new[] { "31", "32", "33" }, items.Select(i => i["ProductCode"]));
            Assert.Equal(new object[] { "1.25", "100000", "80000" }, new[] { items[0]["WeightOrCount"], items[0]["Price"], items[0]["UnitPrice"] });
            Assert.Equal("2", items[1]["WeightOrCount"]);

            // The second GetFactor has no new tickets to read, yet it still returns all three
            // items, so the invoice was kept from the earlier read.
            f.Send("GetFactor", new MessageArgumentNetworkScaleMemoryNumber { MacAddress = f.DeviceID, MemoryNumber = 812 });
            var cached = Item(f.NextEvent(EnEvent.OnGetFactor, e => Item(e)["MemoryNumber"] as string == "812"));
            Assert.Equal(3, ((IEnumerable)cached["Items"]).Cast<object>().Count());
        }
    }
}
