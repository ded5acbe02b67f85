using System;
using System.Collections.Generic;
using Calbevan.Common;
using Calbevan.Feature.Base.Scale;
using Calbevan.Feature.Router.TraySide;
using Calbevan.Tests;
using Xunit;

namespace Calbevan.Feature.Scale.TozinPos.Tests
{
    /// <summary> A POS scale on a pseudo-terminal linked as Com&lt;n&gt;, registered under its DeviceID with the COM number
    /// as address (as the service registers it), and the feature host serving Scale.TozinPos connected to it. </summary>
    public sealed class HostFixture : IDisposable
    {
        public readonly PtyPort Port = new PtyPort(FeatureHostProcess.BinFolder);
        public readonly FeatureHostProcess Host;
        public readonly RequestHandlerItem Requester;
        public readonly string DeviceID = "POS" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();

        public HostFixture()
        {
            try
            {
                NetworkTools.IPs.Instance.CreateUniqueRecordAndSet(Port.Number.ToString(), DeviceID);
                PtyPort.UsePtyShim();
                Host = new FeatureHostProcess("Scale.TozinPos");
                Requester = Host.AddRequester(DeviceID, "1", "COM", "BaudRate_9600", "1");
                if (NextEvent(EnEvent.OnScaleConnect, 60000) == null)
                    throw new TimeoutException("Scale.TozinPos did not open Com" + Port.Number);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary> The Item of the next event with this EnEvent value (names that are aliases of one value are one event), or null </summary>
        public Dictionary<string, object> NextEvent(EnEvent name, int timeoutMilliseconds = 20000, Func<Dictionary<string, object>, bool> match = null)
        {
            Dictionary<string, object> message;
            while ((message = Host.WaitFor(Requester, "Event", timeoutMilliseconds)) != null)
            {
                var e = (Dictionary<string, object>)((Dictionary<string, object>)message["Argument"])["Item"];
                var item = e["Item"] as Dictionary<string, object>;
                if ((EnEvent)Enum.Parse(typeof(EnEvent), (string)e["Name"]) == name && (match == null || match(item)))
                    return item;
            }
            return null;
        }

        public string Call(string method) => FeatureHostProcess.Call(Requester, method)?.Message;

        public void Dispose()
        {
            Host?.Dispose();
            Port.Dispose();
        }
    }

    public class ScaleJobTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture f;

        public ScaleJobTests(HostFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void LiveWeight_ReachesTheRequester()
        {
            f.Port.Write("1.250\r\n");
            // the scale also repeats its last weight every 10 s
            var weight = f.NextEvent(EnEvent.OnGetWeight, match: w => Convert.ToDouble(w["Weight"]) != 0);
            Assert.Equal(1.25, Convert.ToDouble(weight["Weight"]));
            Assert.Equal(f.DeviceID, weight["MacAddress"]);
        }

        [Fact]
        public void ZeroTareAndCalibration_SendTheirKeysToTheScale()
        {
            Assert.Equal("Response", f.Call("SetZero"));
            Assert.Equal("ZERO", f.Port.ReadLine());
            Assert.Equal("Response", f.Call("SetTare"));
            Assert.Equal("TARE", f.Port.ReadLine());
            Assert.Equal("Response", f.Call("SetCalibration"));
            Assert.Equal("CALIBRATION", f.Port.ReadLine());
            Assert.True((bool)FeatureHostProcess.Call(f.Requester, "IsDeviceReady").Argument.Item.Parameter);
        }

        [Fact]
        public void GetDateTime_OfTheClocklessScale_ReportsNoWeight()
        {
            // asked of the device, as its Adapter asks it (the engine's GetDateTime only logs)
            var device = new Requires.ScaleDevice(f.DeviceID, 9600);
            var weights = new List<double>();
            device.OnGetWeight += (sender, weight) => weights.Add(weight);
            Assert.Throws<NotSupportedException>(() => device.GetDateTime());
            Assert.Empty(weights);
        }

        [Fact]
        public void ClearProducts_FindsTheScaleByItsComNumber()
        {
            Assert.Equal("Response", f.Call("ClearProducts"));
        }
    }
}
