/*
 * Builds one SolriVelActiveX scale object per test class whose serial line is a socat pty pair:
 * the engine opens one end as COM<n> in bin/, and a SimulatedCalmeniaScale answers on the other.
 * ConnectedScale turns every object event into "Name|arg|…" text in an Events queue, registers the
 * DeviceID in the IPs registry, calls Init, then retries RefreshSettings until the service's
 * feature host takes the scale. Each fact calls an object method and waits for the matching event
 * text, and some also check what reached the simulated device. The class joins the "Service"
 * collection, so the RunningService fixture is built before it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Calbevan.Feature.Scale.Calmenia.Tests;
using Calbevan.Tests;
using Calbevan.Tray.Interop.Scale.ActiveX;
using Xunit;

namespace Calbevan.Tray.Interop.Tests
{
    /// <summary> A SolriVelActiveX with a serial Calmenia scale, connected by its settings (RefreshSettings → ConnectToScale) </summary>
    public sealed class ConnectedScale : IDisposable
    {
        public readonly SolriVelActiveX Scale = new SolriVelActiveX();
        public readonly Events Events = new Events();
        public readonly SimulatedCalmeniaScale Device;
        public readonly string DeviceID;
        private readonly Process line;
        private readonly string com, peer;

        /// <summary>
        /// The doubled braces are literal braces of the JSON, and deviceID is inserted as it is,
        /// with no escaping; the callers here pass plain digits such as the COM number or "1999".
        /// </summary>
        public static string Settings(string deviceID) =>
            $"{{\"ServiceLocation\":\"127.0.0.1\",\"DeviceID\":\"{deviceID}\",\"DeviceType\":\"ScaleBill\",\"DeviceModel\":\"CalmeniaSerial\",\"ConnectionType\":\"Serial\",\"ScaleNumber\":1,\"BaudRate\":\"BaudRate_115200\",\"PriceDiv\":1}}";

        public ConnectedScale()
        {
            // A serial scale's DeviceID is its COM number (the IPs registry maps it to itself) and the engine opens "COM<n>" in
            // the host's working folder (bin/): that name is one end of a pty pair, the simulated scale holds the other.
            var port = new Random().Next(300, 1000);
            DeviceID = port.ToString();
            com = Path.Combine(FeatureHostProcess.BinFolder, "COM" + port);
            // The peer link's name carries this process's ID, so two test processes never share
            // it.
            peer = Path.Combine(Path.GetTempPath(), $"calbevan-interop-scale-{Process.GetCurrentProcess().Id}");
            line = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={com} pty,raw,echo=0,link={peer}") { UseShellExecute = false });
            // Polls every 100 ms until socat has made both links, throwing after 20 seconds so the
            // fixture fails instead of waiting for ever.
            for (var until = DateTime.Now.AddSeconds(20); !(File.Exists(com) && File.Exists(peer)); Thread.Sleep(100))
                if (DateTime.Now > until)
                    throw new TimeoutException("socat did not make the pty pair");
            // A buffer size of 1 turns off FileStream's buffering, so each write of the simulated
            // scale goes straight to the pty.
            Device = new SimulatedCalmeniaScale(new FileStream(peer, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1));
            // Events.Retry swallows each exception thrown before its 30 seconds are up and tries
            // again every 500 ms; one thrown after that escapes and fails the fixture.
            Events.Retry(() => Calbevan.Common.NetworkTools.IPs.Instance.CreateUniqueRecordAndSet(DeviceID, DeviceID), 30); // GeneralData.db is the machine's

            // Each handler turns its event into the text the facts compare against: OnWeightChange
            // drops the location, and the product and factor events keep only names, codes and
            // numbers.
            Scale.OnTest += argument => Events.Add("OnTest", argument);
            Scale.OnException += exception => Events.Add("OnException", exception);
            Scale.OnWeightChange += (location, deviceID, weight) => Events.Add("OnWeightChange", deviceID, weight);
            Scale.OnDeliveredProductToScale += product => Events.Add("OnDeliveredProductToScale", product.Name);
            // The products are read by index up to Count and their names joined with commas, e.g.
            // the single product "Panir" gives "OnGetProduct|Panir".
            Scale.OnGetProduct += products => Events.Add("OnGetProduct", string.Join(",", Enumerable.Range(0, products.Count).Select(i => products[i].Name)));
            Scale.OnGetFactor += factor => Events.Add("OnGetFactor", factor.MemoryNumber, factor.Number, factor.SumAll,
                string.Join(",", Enumerable.Range(0, factor.Items.Count).Select(i => factor.Items[i].ProductCode)));
            Scale.Init(RunningService.NoDatabase, false);
            // The service starts the feature's host at the first ConnectToScale; the object takes the scale once it answers
            Events.Retry(() => Scale.RefreshSettings(Settings(DeviceID)));
        }

        public void Dispose()
        {
            // Teardown runs in reverse order of setup: the object, then the simulated device, then
            // socat and its two links.
            Scale.Close();
            Device.Dispose();
            if (!line.HasExited)
                line.Kill();
            // File.Delete does not throw for a path that is already gone, e.g. when socat removed
            // its links as it exited.
            File.Delete(com);
            File.Delete(peer);
        }
    }

    [Collection("Service")]
    public class ScaleTests : IClassFixture<ConnectedScale>
    {
        private readonly ConnectedScale connected;
        private SolriVelActiveX Scale => connected.Scale;
        private string DeviceID => connected.DeviceID;

        public ScaleTests(ConnectedScale connected) { this.connected = connected; }

        [Fact]
        public void SetProducts_ReachTheScaleInItsMemory_AndGetProductReadsOneBack()
        {
            var products = new ScaleProductCollection(new System.Collections.Generic.List<ScaleProduct>());
            products.Add(new ScaleProduct { MemoryNumber = "5", Code = "105", Name = "Panir", Price = "120000", BarCode = "", Type = EnProductType.Weight, ScaleName = "1" });
            // The device's Products are read under a lock on Products itself, the same lock taken
            // when Invoices is filled further down.
            Scale.SetProducts(DeviceID, products);
            // its event (EnEvent value 3, whichever of its alias names is printed) is the delivery, not a product read
            Assert.Equal("OnDeliveredProductToScale|Panir", connected.Events.WaitFor("OnDeliveredProductToScale"));
            // The check is retried for up to 20 seconds, because memory slot 5 may still be empty
            // when the delivery event is already queued.
            Events.Retry(() =>
            {
                lock (connected.Device.Products)
                    Assert.Contains("Panir", connected.Device.Products[5]);
            }, 20);
            // Memory number 5 is the MemoryNumber "5" given to the product above.
            Scale.GetProduct(DeviceID, 5);   // the scale's one product comes back as a list of one
            Assert.Equal("OnGetProduct|Panir", connected.Events.WaitFor("OnGetProduct"));
        }

        [Fact]
        public void GetScaleWeight_ComesBackAsOnWeightChange()
        {
            // The first bracketed field of Display, 2.345, is the weight the event is expected to
            // carry after the DeviceID.
            connected.Device.Display = "[2.345][100000][234500]";
            Scale.GetScaleWeight("127.0.0.1", DeviceID);
            Assert.Equal($"OnWeightChange|{DeviceID}|2.345", connected.Events.WaitFor("OnWeightChange"));
        }

        [Fact]
        public void GetUnReadFactors_GivesEachInvoiceWithItsItems()
        {
            lock (connected.Device.Products)
                connected.Device.Invoices.Add(new SimulatedCalmeniaScale.Invoice
                {
                    Memory = 9,
                    Data = "[1001][1405/02/27][16:45][2][240000][2][0][0][240000][5][1.250][120000][150000][105][6][1][90000][90000][106]"
                });
            // The expected text follows the OnGetFactor handler: memory 9, then the invoice number
            // 1001 and the sum 240000 from its data, then its item codes 105 and 106 in order.
            Scale.GetUnReadFactors(DeviceID);
            Assert.Equal("OnGetFactor|9|1001|240000|105,106", connected.Events.WaitFor("OnGetFactor"));
        }

        [Fact]
        public void Test_AnswersAsOnTest_AndAMethodTheScaleLacksAsOnException()
        {
            Scale.Test(DeviceID, "salam");
            Assert.Equal("OnTest|salam", connected.Events.WaitFor("OnTest"));
            // WaitFor drops any event of another name that it takes while waiting, so OnTest is
            // consumed first; the OnException text only has to contain the method name.
            Scale.GetMethods(DeviceID); // the serial Calmenia feature has no GetMethods
            Assert.Contains("GetMethods", connected.Events.WaitFor("OnException"));
        }

        [Fact]
        public void RefreshSettings_RefusesAScaleThatDoesNotAnswer_AndCallsToItAreRefusedHere()
        {
            // No pty exists for COM number 1999, so RefreshSettings throws and its message names
            // the ID; a later GetDateTime on that same ID also throws, naming it too.
            var absent = "1999";
            var refused = Assert.ThrowsAny<Exception>(() => Scale.RefreshSettings(ConnectedScale.Settings(absent)));
            Assert.Contains(absent, refused.Message);
            Assert.Contains(absent, Assert.ThrowsAny<Exception>(() => Scale.GetDateTime(absent)).Message);
        }
    }
}
