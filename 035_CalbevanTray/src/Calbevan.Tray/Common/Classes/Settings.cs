using Calbevan.Common;
using Calbevan.Common.Storage;
using Calbevan.Loger;
using System;
using System.Net;

namespace Calbevan.Tray.Common
{
  /// <summary>
  /// Built eagerly by the static field below. The first access loads the three JSON setting files,
  /// and an exception during loading surfaces as TypeInitializationException on every access.
  /// </summary>
  public class Settings
  {
    public static Settings Instance
    {
      get
      {
        return _settings;
      }
    }
    static Settings _settings = new Settings();
    private Settings()
    {
      // Validation needs Service, so it must run after init.
      init();
      ValidateSettings();
    }

    private void ValidateSettings()
    {
      if (!NetworkTools.IsMyIp(Service.ServiceNetworkAddress))
      {
        Service.ServiceNetworkAddress = IPAddress.Any.ToString();
      }
    }

    private void init()
    {
      // This is the first use of CalbevanTrayPaths, which also creates the data and settings
      // folders.
      this.Service = new ObjectSerialise<ServiceSettings>(CalbevanTrayPaths.Instance.SettingService).Data;
      this.ServiceScale = new ObjectSerialise<ServiceScaleSettings>(CalbevanTrayPaths.Instance.SettingScaleService).Data;
      this.ServiceCallerID = new ObjectSerialise<ServiceCallerIDSettings>(CalbevanTrayPaths.Instance.SettingCallerIDService).Data;
    }

    /// <summary>
    /// نتظیمات مربوط به سرویس عبادی
    /// </summary>
    public ServiceSettings Service { get; set; }
    /// <summary>
    /// نتظیمات مربوط به سرویس باسکول
    /// </summary>
    public ServiceScaleSettings ServiceScale { get; set; }
    /// <summary>
    /// نتظیمات مربوط به سرویس شماره گیری
    /// </summary>
    public ServiceCallerIDSettings ServiceCallerID { get; set; }

  }

  /// <summary>
  /// NetworkDataStorage dials remote services on PortHttp, and on PortTcp under Mono.
  /// </summary>
  [Serializable()]
  public class ServiceSettings
  {
    public ServiceSettings()
    {
      init();
    }
    private void init()
    {
      // Reading MachineName can throw; "localhost" is the fallback.
      try { this.ServiceNetworkAddress = Environment.MachineName; } catch { this.ServiceNetworkAddress = "localhost"; }
      this.PortHttp = 8101;
      this.PortTcp = 12039;
      this.FakeReadyDevivceReturn = false;
    }
    /// <summary>
    /// آدرس شبکه ای سرویس برای شنود و بازگویی درخواست ها
    /// </summary>
    public string ServiceNetworkAddress { get; set; }
    /// <summary>
    /// شماره پورت سرویس عمومی برای تبادل اطلاعات عمومی
    /// </summary>
    public int PortHttp { get; set; }
    /// <summary>
    /// شماره پورت سرویس تی سی پی متفرقه
    /// </summary>
    public int PortTcp { get; set; }
    /// <summary>
    /// در صورت تیک خوردن برای تست بودن دستگاه در سرور که بود نبود دستگاه مهم نیست
    /// </summary>
    public bool FakeReadyDevivceReturn { get; set; }
  }
  [Serializable()]
  public class ServiceScaleSettings
  {
    public ServiceScaleSettings()
    {
      init();
    }
    private void init()
    {
      this.FakeReadyDevivceReturn = false;
      this.FakeRefreshSettingsReturn = false;
      this.FakeConnectToScaleReturn = false;

      this.ProductsForSendRange = 0;
      this.CalbevanScalePort = 5000;
    }
    /// <summary>
    /// در صورت تیک خوردن برای تست بودن دستگاه در سرور که بود نبود دستگاه مهم نیست
    /// </summary>
    public bool FakeReadyDevivceReturn { get; set; }
    /// <summary>
    /// در صورتی که مقدار دستگاه که تولید می شود
    /// </summary>
    public bool FakeRefreshSettingsReturn { get; set; }
    /// <summary>
    /// ایجاد دستگاه با وجود و نبود اتصال به تجهیز
    /// </summary>
    public bool FakeConnectToScaleReturn { get; set; }
    /// <summary>
    /// دیتا ارسالی به باسکول به ازا هر کالا به چند قسمت تقسیم شود
    /// </summary>
    public int ProductsForSendRange { get; set; }
    /// <summary>
    /// پورتی که ترازوهای کلبوان در شبکه به آن وصل می شوند
    /// </summary>
    public int CalbevanScalePort { get; set; }

  }
  [Serializable()]
  public class ServiceCallerIDSettings
  {
    public ServiceCallerIDSettings()
    {
      init();
    }
    private void init()
    {
      this.FakeReadyDevivceReturn = false;
    }
    /// <summary>
    /// در صورت تیک خوردن برای تست بودن دستگاه در سرور که بود نبود دستگاه مهم نیست
    /// </summary>
    public bool FakeReadyDevivceReturn { get; set; }
  }


}
