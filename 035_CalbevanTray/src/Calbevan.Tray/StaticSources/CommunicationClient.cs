using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using Calbevan.Tray.Common.Storage.Records;

namespace Calbevan.Tray.Common.CalbevanTrayService
{
  [GeneratedCode("System.ServiceModel", "4.0.0.0")]
  [DebuggerStepThrough()]
  public class FeatureGeneralClientClient : System.ServiceModel.ClientBase<IFeatureGeneralClient>, IFeatureGeneralClient
  {
    public FeatureGeneralClientClient()
    {
    }
    public FeatureGeneralClientClient(string endpointConfigurationName) :
        base(endpointConfigurationName)
    {
    }
    public FeatureGeneralClientClient(string endpointConfigurationName, string remoteAddress) :
        base(endpointConfigurationName, remoteAddress)
    {
    }
    public FeatureGeneralClientClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
        base(endpointConfigurationName, remoteAddress)
    {
    }
    public FeatureGeneralClientClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
        base(binding, remoteAddress)
    {
    }
    public Guid GetDeviceUniqueID(string DeviceID, bool CreateOnNew)
    {
      return base.Channel.GetDeviceUniqueID(DeviceID, CreateOnNew);
    }

    public RecordDeviceID CreateDeviceUniqueID(string DeviceID)
    {
      return base.Channel.CreateDeviceUniqueID(DeviceID);
    }

    public bool IsGeneralServiceReady()
    {
      return base.Channel.IsGeneralServiceReady();
    }

  }
}
