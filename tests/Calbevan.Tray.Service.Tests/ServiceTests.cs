/*
 * Builds the Tray service once for the "Service" collection and calls it the way WCF clients do
 * over NetTcp, at its General, NetCommunication and NetScale addresses. The facts check device
 * unique IDs, the fault types the service gives for unknown devices, and a GSM message round trip
 * through a pty modem whose delivery comes back as a callback. One fact also checks that the
 * service stops and starts its feature hosts again, counting them through GsmHosts, which reads
 * /proc command lines.
 */
using System;
using System.Linq;
using System.ServiceModel;
using Calbevan.Feature.Communication.Gsm.Tests;
using Calbevan.Tests;
using Calbevan.Tray.Common;
using Calbevan.Tray.Common.CalbevanTrayService;
using Calbevan.Tray.Common.Storage.Records;
using Xunit;

namespace Calbevan.Tray.Service.Tests
{
    public sealed class RunningService : IDisposable
    {
        /// <summary>
        /// Created together with the fixture, so every test class of the collection shares this one
        /// service process.
        /// </summary>
        public ServiceProcess Service { get; } = new ServiceProcess();
        public void Dispose() => Service.Dispose();
    }

    [CollectionDefinition("Service")]
    public class ServiceCollection : ICollectionFixture<RunningService> { }

    /// <summary> The service under mono-service, called by WCF clients over NetTcp as the ActiveX clients call it </summary>
    [Collection("Service")]
    public class GeneralTests
    {
        private readonly ServiceProcess service;
        public GeneralTests(RunningService running) { service = running.Service; }

        [Fact]
        public void General_GivesOneUniqueIDPerDevice_AndRefusesAnUnknownOneWhenNotToCreate()
        {
            var general = new FeatureGeneralClientClient(ServiceProcess.Binding, service.Address("General"));
            Assert.True(general.IsGeneralServiceReady());

            var deviceID = "GSM-" + Guid.NewGuid().ToString("N");
            // With true the call creates an ID for a device it has not seen; the following call
            // with false must return the same Guid.
            var uniqueID = general.GetDeviceUniqueID(deviceID, true);
            Assert.NotEqual(Guid.Empty, uniqueID);
            Assert.Equal(uniqueID, general.GetDeviceUniqueID(deviceID, false));

            // The record made here gets a UniqueID different from the first device's, and a lookup
            // with false then finds it without creating one.
            RecordDeviceID created = general.CreateDeviceUniqueID("SCALE-" + Guid.NewGuid().ToString("N"));
            Assert.NotEqual(uniqueID, created.UniqueID);
            Assert.Equal(created.UniqueID, general.GetDeviceUniqueID(created.DeviceID, false));

            // A fault's Detail.Type carries the full type name of the service's exception, so the
            // test compares that text.
            var refused = Assert.Throws<FaultException<ExceptionDetail>>(() => general.GetDeviceUniqueID("NONE-" + Guid.NewGuid().ToString("N"), false));
            Assert.Equal("Calbevan.Tray.Exceptions.RecordDeviceIDDidNotExistOnLocalServiceDatabaseException", refused.Detail.Type);
        }
    
        [Fact]
        public void DeviceCall_WithADeviceNoClientConnected_EndsInTheServicesOwnException()
        {
            var communication = new FeatureCommunicationClientClient(new InstanceContext(new Callbacks()), ServiceProcess.Binding, service.Address("NetCommunication"));
            // A new random Guid is an unknown unique ID; the scale call below is keyed by an
            // unknown device ID instead, and its fault type differs.
            var unknownUnique = Assert.Throws<FaultException<ExceptionDetail>>(() => communication.IsCommunicationReady(Guid.NewGuid()));
            Assert.Equal("Calbevan.Tray.Service.WCF.UniqueDidNotExistException", unknownUnique.Detail.Type);

            var scale = new FeatureScaleClientClient(new InstanceContext(new Callbacks()), ServiceProcess.Binding, service.Address("NetScale"));
            var unknownDevice = Assert.Throws<FaultException<ExceptionDetail>>(() => scale.IsScaleReady("SCALE-" + Guid.NewGuid().ToString("N")));
            Assert.Equal("Calbevan.Tray.Service.WCF.DeviceDidNotExistException", unknownDevice.Detail.Type);
        }
    
        [Fact]
        public void CommunicationCall_ReachesTheGsmFeatureHost_AndItsEventsComeBackAsCallbacks()
        {
            // Taking the Communication.Gsm host lock keeps other lock holders away from the
            // machine-wide host; the modem is disposed first and the lock after it.
            using (FeatureHostProcess.Lock("Communication.Gsm"))
            using (var modem = new ModemOnPty())
            {
                var general = new FeatureGeneralClientClient(ServiceProcess.Binding, service.Address("General"));
                // The modem's port name serves as the DeviceID, and the unique ID created for it
                // is what the later calls address.
                var uniqueID = general.GetDeviceUniqueID(modem.PortName, true);
                var callbacks = new Callbacks();
                var communication = new FeatureCommunicationClientClient(new InstanceContext(callbacks), ServiceProcess.Binding, service.Address("NetCommunication"));

                communication.ConnectToCommunication(new CommunicationSettings(
                    $"{{\"ServiceLocation\":\"127.0.0.1\",\"DeviceID\":\"{modem.PortName}\",\"DeviceType\":\"GSM\",\"DeviceModel\":\"Gsm\",\"BaudRate\":\"BaudRate_9600\"}}"));
                Assert.Equal("OnCommunicationConnect|" + modem.PortName, callbacks.WaitFor("OnCommunicationConnect"));
                // Polls readiness every 200 ms for up to 20 seconds; the assert after the loop
                // checks once more, so a timeout fails there.
                var watch = System.Diagnostics.Stopwatch.StartNew();
                while (!communication.IsCommunicationReady(uniqueID) && watch.Elapsed.TotalSeconds < 20)
                    System.Threading.Thread.Sleep(200);
                Assert.True(communication.IsCommunicationReady(uniqueID));

                // SendMessage returns the reference as text, and it must equal the first item of
                // the single record the modem saw sent.
                var reference = communication.SendMessage(uniqueID, "09121234567", "salam");
                var sent = Assert.Single(modem.Sent);
                Assert.Equal(("09121234567", "salam"), (sent.Item2, sent.Item3));
                Assert.Equal(sent.Item1.ToString(), reference);

                // Delivering that reference with status 0 is expected to come back as a callback
                // ending in True.
                modem.Deliver(sent.Item1, 0);
                Assert.Equal($"OnGetDelivery|{modem.PortName}|09121234567|{reference}|True", callbacks.WaitFor("OnGetDelivery"));
            }
        }
    
        /// <summary> The feature hosts of Communication.Gsm the service of this bin/ runs </summary>
        private static int GsmHosts() => System.IO.Directory.GetDirectories("/proc").Count(folder =>
        {
            try
            {
                var command = System.IO.File.ReadAllText(System.IO.Path.Combine(folder, "cmdline"));
                // The full path to Calbevan.Features.exe in this bin/ is required, so hosts run
                // from other folders are not counted.
                return command.Contains(System.IO.Path.Combine(FeatureHostProcess.BinFolder, "Calbevan.Features.exe")) && command.Contains("Communication.Gsm");
            }
            catch (Exception)
            {
                // A process that exits during the scan, or whose cmdline cannot be read, throws;
                // it is counted as not a host.
                return false;
            }
        });

        private static bool Eventually(Func<bool> condition)
        {
            // Checks every 200 ms for 30 seconds and returns false at the end, which the caller's
            // assert turns into a failure.
            for (var watch = System.Diagnostics.Stopwatch.StartNew(); watch.Elapsed.TotalSeconds < 30; System.Threading.Thread.Sleep(200))
                if (condition())
                    return true;
            return false;
        }

        [Fact]
        public void Service_StartsTheFeaturesInUseAgainAtStart_AndEndsTheirHostsAtStop()
        {
            using (FeatureHostProcess.Lock("Communication.Gsm"))
            {
                var communication = new FeatureCommunicationClientClient(new InstanceContext(new Callbacks()), ServiceProcess.Binding, service.Address("NetCommunication"));
                // The connect only serves to make the service start a GSM host; the test counts
                // hosts and does not use the device.
                communication.ConnectToCommunication(new CommunicationSettings(
                    "{\"ServiceLocation\":\"127.0.0.1\",\"DeviceID\":\"/dev/calbevan-test-none\",\"DeviceModel\":\"Gsm\",\"BaudRate\":\"BaudRate_9600\"}"));
                Assert.True(Eventually(() => GsmHosts() == 1));

                service.Stop();
                // Counted straight after Stop, with no waiting, so Stop must already have ended
                // the host by the time it returns.
                Assert.Equal(0, GsmHosts());

                service.Start();
                Assert.True(Eventually(() => GsmHosts() == 1)); // no client asked for it: the service started it from its list
                service.Stop();
                Assert.Equal(0, GsmHosts());
                // Started again at the end so the later tests of the collection find the service
                // running.
                service.Start();
            }
        }
    }
}
