using System;
using System.ServiceModel;
using Calbevan.Tests;
using Calbevan.Tray.Common.CalbevanTrayService;
using Calbevan.Tray.Common.Storage.Records;
using Xunit;

namespace Calbevan.Tray.Service.Tests
{
    public sealed class RunningService : IDisposable
    {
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
            var uniqueID = general.GetDeviceUniqueID(deviceID, true);
            Assert.NotEqual(Guid.Empty, uniqueID);
            Assert.Equal(uniqueID, general.GetDeviceUniqueID(deviceID, false));

            RecordDeviceID created = general.CreateDeviceUniqueID("SCALE-" + Guid.NewGuid().ToString("N"));
            Assert.NotEqual(uniqueID, created.UniqueID);
            Assert.Equal(created.UniqueID, general.GetDeviceUniqueID(created.DeviceID, false));

            var refused = Assert.Throws<FaultException<ExceptionDetail>>(() => general.GetDeviceUniqueID("NONE-" + Guid.NewGuid().ToString("N"), false));
            Assert.Equal("Calbevan.Tray.Exceptions.RecordDeviceIDDidNotExistOnLocalServiceDatabaseException", refused.Detail.Type);
        }
    
        [Fact]
        public void DeviceCall_WithADeviceNoClientConnected_EndsInTheServicesOwnException()
        {
            var communication = new FeatureCommunicationClientClient(new InstanceContext(new Callbacks()), ServiceProcess.Binding, service.Address("NetCommunication"));
            var unknownUnique = Assert.Throws<FaultException<ExceptionDetail>>(() => communication.IsCommunicationReady(Guid.NewGuid()));
            Assert.Equal("Calbevan.Tray.Service.WCF.UniqueDidNotExistException", unknownUnique.Detail.Type);

            var scale = new FeatureScaleClientClient(new InstanceContext(new Callbacks()), ServiceProcess.Binding, service.Address("NetScale"));
            var unknownDevice = Assert.Throws<FaultException<ExceptionDetail>>(() => scale.IsScaleReady("SCALE-" + Guid.NewGuid().ToString("N")));
            Assert.Equal("Calbevan.Tray.Service.WCF.DeviceDidNotExistException", unknownDevice.Detail.Type);
        }
    }
}
