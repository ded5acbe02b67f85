/*
 * Keeps a device's settings as a case-insensitive dictionary of names to values and exposes named
 * entries as properties, which subclasses extend for scales, caller ID units and communication
 * devices. The JSON constructor fills the dictionary and requires ServiceLocation and DeviceID.
 * The parameterless constructor and the deserializing hook leave it empty for serializers to fill.
 * Equality with another DeviceSettings uses those two keys, while equality with a raw dictionary
 * compares every entry with the matching property by reflection.
 */
using Calbevan.Common;
using Calbevan.Common.Extension;
using Calbevan.Loger;
using Calbevan.Tray.Exceptions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Calbevan.Tray.Common
{
  [DataContract()]
  public class DeviceSettings : IEquatable<DeviceSettings> , IEquatable<Dictionary<string, object>>
  {
    /// <summary>
    /// Keys ignore case, so "deviceid" and "DeviceID" name one entry. Property getters read entries
    /// through GetValue, and setters write them directly.
    /// </summary>
    internal Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

    public DeviceSettings(string json)
    {
      if (string.IsNullOrEmpty(json))
        throw new SomeOfArgumentNullOrEmptyException("DeviceSetting creatour parameter is null , most be json string!");
      try
      {
        // Json.NET returns numbers as long or double, so stored values keep those types until a
        // getter converts them. A JSON text of null, or two keys that differ only in case, fails
        // inside this try and is rethrown as CanNotParseObjectFromSqlException.
        var dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
        foreach (var item in dic)
        {
          values.Add(item.Key, item.Value);
        }
      }
      catch (Exception ex)
      {
        throw new CanNotParseObjectFromSqlException("Can not parse devicesetting from json \"" + json + "\"", ex);
      }
      // This check runs after parsing, so well-formed JSON that lacks either key still throws,
      // with the JSON text as the message.
      if (string.IsNullOrEmpty(ServiceLocation) || string.IsNullOrEmpty(DeviceID))
        throw new SomeOfArgumentNullOrEmptyException(json);

    }
    public DeviceSettings()
    {

    }
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      // settings a WCF client sends (ConnectToCommunication) arrive without a constructor run
      values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    }
    /// <summary>
    /// Each key of other must match a public property of the runtime type by name, ignoring case,
    /// and each value must be non-null. An empty dictionary gives true, and the loop stops at the
    /// first mismatch.
    /// </summary>
    public bool Equals(Dictionary<string, object> other)
    {
      foreach (var item in other)
      {
        var value = item.Value.ToString();
        PropertyInfo prop = null;
        foreach (var property in this.GetType().GetProperties())
        {
          if (property.Name.Equals(item.Key, StringComparison.OrdinalIgnoreCase))
          {
            prop = property;
            break;
          }
        }
        var thisValue = prop.GetValue(this, new object[0]);
        // An enum property matches when the raw value's text equals either the member name or its
        // number; for a member stored as 2, both its name and "2" match.
        if (prop.PropertyType.IsEnum == true)
        {
          var thisValueEnumName = Enum.GetName(prop.PropertyType, thisValue);
          var propInt = (int)thisValue;
          var thisValueEnumInt = propInt.ToString();
          if (thisValueEnumName != value
            && thisValueEnumInt != value)
            return false;
        }
        else if (!ValuesEqual(item.Value, thisValue)) return false;
      }
      return true;
    }
    /// <summary>
    /// Handles Json.NET's number types. A parsed 9600L fails object.Equals against an int property
    /// holding 9600 because the boxed types differ, but both convert to decimal 9600 and so match.
    /// bool and char are kept off this numeric path.
    /// </summary>
    private static bool ValuesEqual(object parsed, object current)
    {
      if (parsed.Equals(current)) return true;
      if ((parsed is long || parsed is double) && current != null
        && current.GetType().IsPrimitive && !(current is bool) && !(current is char))
      {
        try { return Convert.ToDecimal(parsed) == Convert.ToDecimal(current); }
        catch (OverflowException) { return false; }
      }
      return false;
    }
    /// <summary>
    /// Missing keys and null values both read as an empty string, never null, so getters can call
    /// ToString without a null check.
    /// </summary>
    protected object GetValue(string v)
    {
      if (values.ContainsKey(v))
        return values[v] ?? "";
      return "";
    }

    /// <summary>
    /// T needs a public constructor that takes DeviceSettings, as ScaleSettings and
    /// CallerIDSettings have. Those constructors copy this object's entries, so the result keeps
    /// every key, including ones T has no property for.
    /// </summary>
    public T ConvertTo<T>()
    {
      var retValue = (T)Activator.CreateInstance(typeof(T), this);
      return retValue;
    }

    [DataMember]
    public string ServiceLocation
    {
      get { return GetValue(nameof(ServiceLocation)).ToStringSafeNull(); }
      set { values[nameof(ServiceLocation)] = value; }
    }
    [DataMember]
    public string DeviceID
    {
      get { return GetValue(nameof(DeviceID)).ToString(); }
      set { values[nameof(DeviceID)] = value; }
    }
    /// <summary>
    /// Built from the same two values that Equals(DeviceSettings) compares, so equal settings hash
    /// alike. The sum wraps on overflow because C# arithmetic is unchecked by default.
    /// </summary>
    public override int GetHashCode()
    {
      return -1561355465 + ServiceLocation.GetHashCode() + DeviceID.GetHashCode();
    }
    /// <summary>
    /// DataContractJsonSerializer writes only the [DataMember] properties of the runtime type, so a
    /// ScaleSettings instance also shows its scale fields. On failure the error is logged and a
    /// fallback text is returned.
    /// </summary>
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
        var strEx = "Can not serialise object DeviceSettings!ServiceLocation=" + ServiceLocation + ", DeviceID=" + DeviceID;
        Log.Instance.WriteNew(new Exception(strEx, ex));
        return strEx;
      }
    }

    /// <summary>
    /// Only DeviceID and ServiceLocation count, compared ordinally and case-sensitively; all other
    /// entries are ignored.
    /// </summary>
    public bool Equals(DeviceSettings other)
    {
      return other.DeviceID.Equals(this.DeviceID) &&
        other.ServiceLocation.Equals(this.ServiceLocation);
    }
  }
}
