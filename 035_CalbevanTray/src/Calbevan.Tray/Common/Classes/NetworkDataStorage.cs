using Calbevan.Common;
using Calbevan.Loger;
using Calbevan.Tray.Common.CalbevanTrayService;
using Calbevan.Tray.Common.Storage.Records;
using Calbevan.Tray.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Calbevan.Tray.Common.Storage
{
  /// <summary>
  /// Keeps one WCF client per service location and caches device unique IDs in memory. Neither
  /// cache survives a restart.
  /// </summary>
  public class NetworkDataStorage
  {
    /// <summary>
    /// لیست سرویس های شبکه ای
    /// </summary>
    Dictionary<string, FeatureGeneralClientClient> Services = new Dictionary<string, FeatureGeneralClientClient>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// مقدار پورت سرور که 80 باشد
    /// </summary>
    public object ServicePort { get; private set; } = Settings.Instance.Service.PortHttp;
    private static NetworkDataStorage _Instance;
    public static NetworkDataStorage Instance
    {
      get
      {
        if (_Instance == null)
        {
          _Instance = new NetworkDataStorage();
        }
        return _Instance;
      }
    }
    private NetworkDataStorage()
    {
      this.DeviceUnigueIDs = new List<RecordDeviceID>();
    }
    /// <summary>
    ///  لیست دستگاه های موجود به همراه آدرس سرویسشان
    /// </summary>
    List<RecordDeviceID> DeviceUnigueIDs { get; set; }
    /// <param name="serviceLocation">آدرس سرویس عمومی که در مسیر تجهیز قرار دارند</param>
    /// <param name="DeviceID">شماره دستگاهی که می خواهیم پیدا کنیم</param>
    public RecordDeviceID GetRecordDeviceID(string serviceLocation, string DeviceID)
    {
      // Device and location match case-insensitively. A cached hit returns without contacting the
      // service.
      if (string.IsNullOrEmpty(serviceLocation))
        throw new ServiceLocationCanNotBeNullOrEmptyException();
      var ret = this.DeviceUnigueIDs.Find(item => item.DeviceID.Equals(DeviceID, StringComparison.CurrentCultureIgnoreCase) && item.ServiceLocation.Equals(serviceLocation, StringComparison.CurrentCultureIgnoreCase));
      if (ret != null)
        return ret;
      var service = GetStableService(serviceLocation);
      if (service == null)
        return null;
      var ID = Guid.Empty;
      try
      {
        // A FaultException is only logged: ID stays Empty, and the method ends in
        // CanNotGetDeviceIDFromServiceException. Other communication exceptions propagate.
        ID = service.GetDeviceUniqueID(DeviceID, true);
      }
      catch (FaultException ex)
      {
        Log.Instance.WriteNew(ex);
      }

      // Only non-empty IDs are cached, so a failed lookup is tried again on the next call.
      if (ID != Guid.Empty)
      {
        ret = new RecordDeviceID() { DeviceID = DeviceID, ServiceLocation = serviceLocation, UniqueID = ID };
        this.DeviceUnigueIDs.Add(ret);
        return ret;
      }

      throw new CanNotGetDeviceIDFromServiceException("Can not get unique id from service " + serviceLocation + " and with deviceid " + DeviceID);
    }
    /// <summary>
    /// بازگرداندن سرویسی که قابل دسترس باشد
    /// </summary>
    /// <param name="serviceLocation">آدرس سرویس عمومی که مورد بررسی قرار می گیرد</param>
    private FeatureGeneralClientClient GetStableService(string serviceLocation)
    {
      // A cached client is probed first. Any failure, or a state other than Opened, aborts and
      // drops it before a new client is built.
      if (string.IsNullOrEmpty(serviceLocation))
        return null;
      if (Services.Keys.Contains(serviceLocation))
      {
        var retOld = Services[serviceLocation];
        try
        {
          // The return value is ignored; the call serves as a reachability probe. A newly built
          // client is returned without this probe.
          retOld.IsGeneralServiceReady();
          if (retOld.State != CommunicationState.Opened)
            throw new Exception();
          return retOld;
        }
        catch (Exception)
        {
          CloseService(serviceLocation, retOld);
        }
      }
      AddService(serviceLocation);
      if (Services.Keys.Contains(serviceLocation))
        return Services[serviceLocation];
      return null;
    }

    /// <summary>
    /// Abort is used rather than Close, which can throw or wait on a faulted channel. Any error is
    /// swallowed.
    /// </summary>
    private void CloseService(string serviceLocation, FeatureGeneralClientClient service)
    {
      try
      {
        service.Abort();
        this.Services.Remove(serviceLocation);
      }
      catch { }
    }

    /// <summary>
    /// اضافه کردن سرویسی به پول سرویس ها
    /// </summary>
    /// <param name="serviceLocation">آدرس سرویسی که می خواهیم اضافه کنیم</param>
    private void AddService(string serviceLocation)
    {
      if (string.IsNullOrEmpty(serviceLocation))
        return;
      // Mono has no WSDualHttpBinding: there the General service is dialled over NetTcp, which the host serves beside HTTP
      var mono = Type.GetType("Mono.Runtime") != null;
      var ret = new FeatureGeneralClientClient(mono ? new NetTcpBinding(SecurityMode.None) : (Binding)new WSDualHttpBinding(WSDualHttpSecurityMode.None)
      {
        // This initializer belongs to the WSDualHttpBinding expression alone. The NetTcp binding
        // keeps its default timeouts.
        SendTimeout = new TimeSpan(0, 0, 59),
        ReceiveTimeout = new TimeSpan(0, 0, 59),
        CloseTimeout = new TimeSpan(0, 0, 59),
        OpenTimeout = new TimeSpan(0, 0, 59),
      }, new EndpointAddress(mono ? $"net.tcp://{serviceLocation}:{Settings.Instance.Service.PortTcp}/General" : string.Format("http://{0}:{1}/General", serviceLocation, ServicePort)));

      // Add throws if the location is already present. GetStableService drops the old client
      // before calling here.
      Services.Add(serviceLocation, ret);
    }
  }
}
