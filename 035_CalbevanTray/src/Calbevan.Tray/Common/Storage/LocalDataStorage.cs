/*
 * Looks up device records in the DeviceUniqueIDs collection of the general data database, through
 * a single instance created on first use. A record can be found by device ID, which is the
 * collection key, or by its unique GUID. Nothing here writes to the collection.
 */
using LiteDB;
using Calbevan.Common;
using Calbevan.Common.Storage;
using Calbevan.Tray.Common.Storage.Records;
using Calbevan.Tray.Exceptions;
using System;

namespace Calbevan.Tray.Common.Storage
{
  public class LocalDataStorage
  {
    private static LocalDataStorage _Instance;
    public static LocalDataStorage Instance
    {
      get
      {
        if (_Instance == null)
        {
          _Instance = new LocalDataStorage();
        }
        return _Instance;
      }
    }
    private LocalDataStorage()
    {
      this.DeviceUnigueIDs = new LiteDbList<RecordDeviceID>(CalbevanPaths.Instance.DbGeneralData, "DeviceUniqueIDs");
    }


    public LiteDbList<RecordDeviceID> DeviceUnigueIDs { get; set; }

    /// <summary>
    /// پیدا کردن شماره منحصر به فرد دستگاه
    /// </summary>
    public RecordDeviceID GetDeviceUniqueID(string DeviceID)
    {
      if (string.IsNullOrEmpty(DeviceID))
        throw new DeviceIDIsEmptyOrNullException("Parameter for DeviceID is null or empty!");
      // DeviceID is the BsonId of RecordDeviceID, so this is a lookup by key.
      var item = this.DeviceUnigueIDs.Collection.FindById(DeviceID);
      if (null == item)
        return null;
      return item;
    }

    public RecordDeviceID GetDeviceUniqueID(Guid uniqueID)
    {
      // An empty GUID returns null without querying; any other value is matched by FindOne over
      // the UniqueID field.
      if (Guid.Empty == uniqueID)
        return null;
      var item = this.DeviceUnigueIDs.Collection.FindOne(x => x.UniqueID == uniqueID);
      if (null == item)
        return null;
      return item;
    }
  }
}
