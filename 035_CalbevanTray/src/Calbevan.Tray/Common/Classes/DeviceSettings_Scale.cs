/*
 * Scale settings, adding device type and model, connection type, scale number, baud rate and price
 * divisor to the dictionary-backed settings. An object can come from JSON, be built empty, or be
 * copied from a general DeviceSettings, which is what ConvertTo<ScaleSettings> uses. All eight
 * properties decide equality. The class also implements IEqualityComparer<ScaleSettings> with the
 * same rule, so an instance can be passed as the comparer to a HashSet or to Distinct.
 */
using Calbevan.Common;
using Calbevan.Common.Extension;
using Calbevan.Feature;
using Calbevan.Loger;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Calbevan.Tray.Common
{
  [DataContract()]
  public class ScaleSettings : DeviceSettings, IEquatable<ScaleSettings>, IEqualityComparer<ScaleSettings>
  {
    public ScaleSettings() : base()
    {
    }
    public ScaleSettings(string json) : base(json)
    {
    }
    /// <summary>
    /// ایجاد تنظیمات از روی یک تنظیمات عمومی
    /// </summary>
    /// <param name="setting">شیء متعلق به تنظیمات دستگاه</param>
    public ScaleSettings(DeviceSettings setting)
    {
      // The implicit base() call skips JSON validation, and keys such as PriceDiv come over only
      // if the source holds them.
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
        Enum.TryParse(this.GetValue("ConnectionType").ToString(), out r);
        return r;
      }
      set { values["ConnectionType"] = value; }
    }
    [DataMember]
    public int ScaleNumber
    {
      get
      {
        // A missing or empty entry gives 0. Otherwise the text must be an integer in Int32 range,
        // for example "3" gives 3; any other text makes Convert.ToInt32 throw.
        if (!string.IsNullOrEmpty(this.GetValue("ScaleNumber").ToString()))
        {
          return Convert.ToInt32(this.GetValue("ScaleNumber").ToString());
        }
        return 0;
      }
      set { values["ScaleNumber"] = value; }
    }
    [DataMember]
    public BaudRate BaudRate
    {
      get
      {
        var r = BaudRate.BaudeRateCBR_9600;
        Enum.TryParse(this.GetValue("BaudRate").ToString(), out r);
        return r;
      }
      set { values["BaudRate"] = value; }
    }
    [DataMember]
    public int PriceDiv
    {
      get
      {
        // A non-empty GetValue result means the key exists with a non-null value, so the direct
        // indexer read below finds the key.
        if (!string.IsNullOrEmpty(this.GetValue("PriceDiv")?.ToString()))
        {
          return Convert.ToInt32(values["PriceDiv"].ToString());
        }
        return 0;
      }
      set { values["PriceDiv"] = value; }
    }

    /// <summary>
    /// All eight properties must match, with the string ones compared ordinally and
    /// case-sensitively; the first difference returns false.
    /// </summary>
    public bool Equals(ScaleSettings other)
    {
      if (other.BaudRate.Equals(this.BaudRate))
        if (other.ConnectionType.Equals(this.ConnectionType))
          if (other.DeviceID.Equals(this.DeviceID))
            if (other.DeviceModel.Equals(this.DeviceModel))
              if (other.DeviceType.Equals(this.DeviceType))
                if (other.PriceDiv.Equals(this.PriceDiv))
                  if (other.ScaleNumber.Equals(this.ScaleNumber))
                    if (other.ServiceLocation.Equals(this.ServiceLocation))
                      return true;
      return false;
    }

    /// <summary>
    /// Applies the same rule as Equals(ScaleSettings), for use as an IEqualityComparer; the
    /// instance itself plays no part.
    /// </summary>
    public bool Equals(ScaleSettings x, ScaleSettings y)
    {
      if (x.BaudRate.Equals(y.BaudRate))
        if (x.ConnectionType.Equals(y.ConnectionType))
          if (x.DeviceID.Equals(y.DeviceID))
            if (x.DeviceModel.Equals(y.DeviceModel))
              if (x.DeviceType.Equals(y.DeviceType))
                if (x.PriceDiv.Equals(y.PriceDiv))
                  if (x.ScaleNumber.Equals(y.ScaleNumber))
                    if (x.ServiceLocation.Equals(y.ServiceLocation))
                      return true;
      return false;
    }

    /// <summary>
    /// Sums the hashes of the values Equals checks. base.GetHashCode adds ServiceLocation and
    /// DeviceID, so equal settings hash alike.
    /// </summary>
    public override int GetHashCode()
    {
      return this.BaudRate.GetHashCode() +
        this.ConnectionType.GetHashCode() +
        this.DeviceModel.GetHashCode() +
        this.DeviceType.GetHashCode() +
        this.PriceDiv.GetHashCode() +
        this.ScaleNumber.GetHashCode() +
        base.GetHashCode();
    }

    /// <summary>
    /// Delegates to the argument's own hash, which keeps comparer hashing and object hashing in
    /// line.
    /// </summary>
    public int GetHashCode(ScaleSettings obj)
    {
      return obj.GetHashCode();
    }

    public override string ToString()
    {
      try
      {
        DataContractJsonSerializer js = new DataContractJsonSerializer(this.GetType());
        MemoryStream MS = new MemoryStream();
        js.WriteObject(MS, this);
        return Encoding.UTF8.GetString(MS.ToArray());
      }
      catch (Exception ex)
      {
        // After the error is logged, the fallback text lists the eight values in a fixed order,
        // separated by hyphens.
        var strEx = string.Format("Can not serialise object ScaleSettings!{0}-{1}-{2}-{3}-{4}-{5}-{6}-{7}",
          this.BaudRate, this.ConnectionType, this.DeviceID, this.DeviceModel, this.DeviceType, this.PriceDiv, this.ScaleNumber, this.ServiceLocation);
        Log.Instance.WriteNew(new Exception(strEx, ex));
        return strEx;
      }
    }
  }
}
