/*
 * The service process is started as the accounting programs use it, and a duplex WCF client whose
 * callbacks are recorded is opened on its NetScale address. A random loopback address is
 * registered under a random device ID. The client connects to that scale, waits for
 * OnScaleConnect, sends one weighed product with a hot key, and asks for the products back. The
 * OnGetProduct callback then carries the device ID and a count of 1.
 */
using System;
using System.Linq;
using System.ServiceModel;
using Calbevan.Common;
using Calbevan.Feature;
using Calbevan.Feature.Base;
using Calbevan.Tests;
using Calbevan.Tray.Common;
using Calbevan.Tray.Common.CalbevanTrayService;
using Calbevan.Tray.Service.Tests;
using Xunit;

namespace Calbevan.Feature.Scale.TozinAClass.Tests
{
    /// <summary> The same scale reached as the accounting programs reach it: through the service's Scale contract </summary>
    [Collection("Scale.TozinAClass")]
    public class ServiceTests
    {
        [Fact]
        public void ThroughTheService_ProductsSentAreReadBackAsTheClientsCallback()
        {
            // "AC" followed by ten uppercase hex characters from a new Guid.
            var deviceID = "AC" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
            NetworkTools.IPs.Instance.CreateUniqueRecordAndSet("127.0.0." + new Random().Next(2, 255), deviceID);
            using (FeatureHostProcess.Lock("Scale.TozinAClass"))
            using (var service = new ServiceProcess())
            {
                var callbacks = new Callbacks();
                var scale = new FeatureScaleClientClient(new InstanceContext(callbacks), ServiceProcess.Binding, service.Address("NetScale"));
                var settings = new ScaleSettings { DeviceID = deviceID, ServiceLocation = "127.0.0.1", DeviceModel = "TozinAClass", ScaleNumber = 3, ConnectionType = ConnectionType.Lan, BaudRate = BaudRate.BaudRate_9600, PriceDiv = 1 };
                // The settings reach the service as the string that ScaleSettings.ToString builds.
                scale.ConnectToScale(settings.ToString(), true);
                Assert.Equal("OnScaleConnect|" + deviceID, callbacks.WaitFor("OnScaleConnect", 60000));

                scale.SetProducts(deviceID, new[] { new ScaleProductBase { MemoryNumber = "51", Code = "1051", BarCode = "0", Name = "Rice", Price = "60000",
                    Type = EnProductType.Weight, Shortcut = new ScaleHotKey { KeyNumber = 9, MemoryNumber = 51 } } });
                scale.GetProducts(deviceID, 0, 0);
                // Callbacks are compared as "name|deviceID|…" strings, and the last field here is
                // the product count.
                Assert.Equal("OnGetProduct|" + deviceID + "|1", callbacks.WaitFor("OnGetProduct"));
            }
        }
    }
}
