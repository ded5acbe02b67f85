/*
 * Caller ID device settings, adding DeviceType, DeviceModel and ConnectionType to the shared
 * dictionary-backed settings. An object can be built from JSON, built empty, or built by copying a
 * general DeviceSettings, which is the route ConvertTo uses.
 */
using Calbevan.Common;
using Calbevan.Common.Extension;
using Calbevan.Feature;
using Calbevan.Loger;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Calbevan.Tray.Common
{
  [DataContract()]
  public class CallerIDSettings : DeviceSettings, IEquatable<CallerIDSettings>
  {
    public CallerIDSettings() : base()
    {
    }
    public CallerIDSettings(string json) : base(json)
    {
    }
    /// <summary>
    /// ایجاد تنظیمات از روی یک تنظیمات عمومی
    /// </summary>
    /// <param name="setting">شیء متعلق به تنظیمات دستگاه</param>
    public CallerIDSettings(DeviceSettings setting)
    {
      // Copies each entry as it is. The implicit base() call skips the JSON validation, and the
      // entry values are shared, not cloned.
      foreach (var item in setting.values)
      {
        values.Add(item.Key, item.Value);
      }
    }
    [DataMember]
    public string DeviceType
    {
      get { return (this.GetValue("DeviceType")).ToString(); }
      set { values["DeviceType"] = value; }
    }
    [DataMember]
    public string DeviceModel
    {
      get { return (this.GetValue("DeviceModel")).ToString(); }
      set { values["DeviceModel"] = value; }
    }
    [DataMember]
    public ConnectionType ConnectionType
    {
      get
      {
        var r = new ConnectionType();
        // Enum.TryParse accepts either a member name or its number as text; a missing or
        // unparsable entry yields default(ConnectionType).
        Enum.TryParse(this.GetValue("ConnectionType").ToString(), out r);
        return r;
      }
      set { values["ConnectionType"] = value; }
    }
    /// <summary>
    /// Hashing still comes from the inherited GetHashCode over ServiceLocation and DeviceID, and
    /// both are part of this comparison, so equal objects hash alike.
    /// </summary>
    public bool Equals(CallerIDSettings other)
    {
      return other.ConnectionType.Equals(this.ConnectionType) &&
        other.DeviceID.Equals(this.DeviceID) &&
        other.DeviceModel.Equals(this.DeviceModel) &&
        other.DeviceType.Equals(this.DeviceType) &&
        other.ServiceLocation.Equals(this.ServiceLocation); 
    }
  }
}
