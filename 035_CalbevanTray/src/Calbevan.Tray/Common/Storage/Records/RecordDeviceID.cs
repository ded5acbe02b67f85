/*
 * Holds one device's record: its device ID, which LiteDB uses as the document key, its service
 * location and a unique GUID, plus a JSON text form from ToString.
 */
using LiteDB;
using Calbevan.Loger;
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Calbevan.Tray.Common.Storage.Records
{
  public class RecordDeviceID
  {
    public RecordDeviceID()
    {
      // Every new record starts with a fresh random GUID, so its UniqueID is never Guid.Empty
      // unless one is assigned later.
      this.UniqueID = Guid.NewGuid();
    }

    [BsonId]
    public string DeviceID { get; set; }
    public string ServiceLocation { get; set; }
    public Guid UniqueID { get; set; }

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
        var strEx = "Can not serialise object " + this.GetType().Name + "!";
        Log.Instance.WriteNew(new Exception(strEx, ex));
        return strEx;
      }
    }
  }


}
