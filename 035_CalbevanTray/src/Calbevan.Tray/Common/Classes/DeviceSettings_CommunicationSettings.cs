/*
 * Communication device settings that can only be built from JSON, so the base check for
 * ServiceLocation and DeviceID always runs. Device type, model, connection type and baud rate are
 * read from and written to the shared dictionary.
 */
using Calbevan.Feature;
using System;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Common
{
  [DataContract()]
  public class CommunicationSettings : DeviceSettings
  {
    public CommunicationSettings(string json) : base(json)
    {
    }
    [DataMember]
    public string DeviceType
    {
      get { return (this.GetValue(nameof(DeviceType))).ToString(); }
      set { values[nameof(DeviceType)] = value; }
    }
    [DataMember]
    public string DeviceModel
    {
      get { return (this.GetValue(nameof(DeviceModel))).ToString(); }
      set { values[nameof(DeviceModel)] = value; }
    }
    [DataMember]
    public ConnectionType ConnectionType
    {
      get
      {
        var r = new ConnectionType();
        // The stored value may be the enum itself, from the setter, or a long, from Json.NET; the
        // ToString form of either parses.
        Enum.TryParse(this.GetValue(nameof(ConnectionType)).ToString(), out r);
        return r;
      }
      set { values[nameof(ConnectionType)] = value; }
    }
    [DataMember]
    public BaudRate BaudRate
    {
      get
      {
        var r = BaudRate.BaudeRateCBR_9600;
        Enum.TryParse(this.GetValue(nameof(BaudRate)).ToString(), out r);
        return r;
      }
      set { values[nameof(BaudRate)] = value; }
    }
  }
}
