/*
 * Turns stored setting data into typed settings objects. A SQL row's first column goes through the
 * validating JSON constructor, while the three JSON helpers let Json.NET build the object.
 */
using Newtonsoft.Json;
using System.Data.SqlClient;

namespace Calbevan.Tray.Common
{
  public class DeviceSettingAdapter
  {
    public static DeviceSettings GetDeviceSettingsFromSqlData(SqlDataReader sqlreader)
    {
      // Index 0 is the first column of the current row. An empty value, or one missing
      // ServiceLocation or DeviceID, makes the constructor throw.
      return new DeviceSettings(sqlreader[0].ToString());
    }

    public static DeviceSettings GetDeviceSettingFromJson(string value)
    {
      return JsonConvert.DeserializeObject<DeviceSettings>(value);
    }

    public static ScaleSettings GetScaleSettingFromJson(string value)
    {
      return JsonConvert.DeserializeObject<ScaleSettings>(value);
    }

    public static CallerIDSettings GetCallerIDSettingFromJson(string value)
    {
      return JsonConvert.DeserializeObject<CallerIDSettings>(value);
    }
  }
}
