using System;
using System.Collections.Generic;
using Calbevan.Feature.Base.Scale;
using Calbevan.Feature.Router.TraySide;
using Calbevan.Tests;
using Xunit;

namespace Calbevan.Feature.Scale.Zendalor.Tests
{
    /// <summary> A weight indicator on a pseudo-terminal linked as Com&lt;n&gt;, and the feature host serving Scale.Zendalor
    /// connected to it. Zendalor reads the COM number from the requester's ScaleNumber to open the port and from its
    /// DeviceID to find the scale again, so both are n. </summary>
    public sealed class HostFixture : IDisposable
    {
        public readonly PtyPort Port = new PtyPort(FeatureHostProcess.BinFolder);
        public readonly FeatureHostProcess Host;
        public readonly RequestHandlerItem Requester;

        public HostFixture()
        {
            try
            {
                PtyPort.UsePtyShim();
                Host = new FeatureHostProcess("Scale.Zendalor");
                Requester = Host.AddRequester(Port.Number.ToString(), Port.Number.ToString(), "COM", "BaudRate_9600", "1");
                if (NextEvent(EnEvent.OnScaleConnect, 60000) == null)
                    throw new TimeoutException("Scale.Zendalor did not open Com" + Port.Number);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary> The indicator shows a reading; the scale sends a weight at most every 500 ms, so the last one is that long ago </summary>
        public void Show(string reading)
        {
            System.Threading.Thread.Sleep(600);
            Port.Write(reading);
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
        public void LiveWeight_ReachesTheRequester_AndTheScaleIsReady()
        {
            f.Show("12.500\r\n");
            // the scale also repeats its last weight every 10 s
            var weight = f.NextEvent(EnEvent.OnGetWeight, match: w => Convert.ToDouble(w["Weight"]) == 12.5);
            Assert.Equal(12.5, Convert.ToDouble(weight["Weight"]));
            Assert.Equal(f.Port.Number.ToString(), weight["MacAddress"]);
            Assert.True((bool)FeatureHostProcess.Call(f.Requester, "IsDeviceReady").Argument.Item.Parameter);
        }

        [Fact]
        public void AReadingThatIsNoNumber_IsSkipped_AndTheNextWeightIsRead()
        {
            f.Show("4.000\r\n");
            Assert.NotNull(f.NextEvent(EnEvent.OnGetWeight, match: w => Convert.ToDouble(w["Weight"]) == 4));
            f.Show("ST,GS\r\n");
            Assert.Null(f.NextEvent(EnEvent.OnGetWeight, 1500, w => Convert.ToDouble(w["Weight"]) != 4));
            f.Port.Write(" 0.750\r\n");
            Assert.Equal(0.75, Convert.ToDouble(f.NextEvent(EnEvent.OnGetWeight, match: w => Convert.ToDouble(w["Weight"]) != 4)["Weight"]));
        }

        [Fact]
        public void WhileConnected_TheLastWeightIsRepeatedEvery10s()
        {
            f.Show("7.250\r\n");
            Assert.NotNull(f.NextEvent(EnEvent.OnGetWeight, match: w => Convert.ToDouble(w["Weight"]) == 7.25));
            Assert.Equal(7.25, Convert.ToDouble(f.NextEvent(EnEvent.OnGetWeight, 12000)["Weight"]));
        }
    }
}
