/*
 * Keeps scale connection settings as positional strings and resolves device records through a
 * shared in-memory cache. ScaleArguments holds up to twenty text slots; its typed properties read
 * and write the first five, ToList trims trailing empty slots, and ToString emits JSON.
 * Tools.Device searches the static Devices list first, then local storage by ID or GUID, or
 * network storage by service location and ID, and adds each record it loads or creates to that
 * list.
 */
using Calbevan.Tray.Common.Storage;
using Calbevan.Tray.Common.Storage.Records;
using Calbevan.Tray.Exceptions;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;
using System.Text;
using System.Runtime.Serialization.Json;
using System.IO;
using Calbevan.Feature;
using Calbevan.Loger;

namespace Calbevan.Tray.Common.Classes
{
    [Serializable]
    public class ScaleArguments
    {
        public ScaleArguments()
        { }

        /// <summary>
        /// Values fill slots from index 0 in list order; a twenty-first item throws
        /// IndexOutOfRangeException.
        /// </summary>
        public ScaleArguments(List<string> arguments)
        {
            // عوض کردن مقدار آرگومان ها از طریق اضافه بودن آن ها در لیست
            var i = 0;
            foreach (var val in arguments)
            {
                _arguments[i++] = val;
            }
        }
        /// <summary>
        /// Each value goes through Convert.ToString, so numbers and enum values are stored as text.
        /// </summary>
        public ScaleArguments(List<object> arguments)
        {
            // عوض کردن مقدار آرگومان ها از طریق اضافه بودن آن ها در لیست
            var i = 0;
            if(arguments == null)
                throw new SomeOfArgumentNullOrEmptyException("List of scale argumentt is null !");

            foreach (var val in arguments)
            {
                _arguments[i++] = Convert.ToString(val);
            }
        }
        /// <summary>
        /// Slot order is the contract: 0 DeviceID, 1 ScaleNumber, 2 ConnectionType, 3 Baudrate, 4
        /// PriceDiv.
        /// </summary>
        private String[] _arguments = new string[20];

        [DataMember]
        public string DeviceID { get { return _arguments[0]; } set { _arguments[0] = value; } }

        /// <summary>
        /// Convert.ToInt32 turns an unset slot into 0 and throws FormatException on non-numeric
        /// text.
        /// </summary>
        [DataMember]
        public int ScaleNumber { get { return Convert.ToInt32(_arguments[1]); } set { _arguments[1] = String.Format("{0}", value); } }
        /// <summary>
        /// An empty or unparsable slot leaves whatever Enum.TryParse writes on failure, which is
        /// the enum's zero value.
        /// </summary>
        [DataMember]
        public ConnectionType ConnectionType { get { ConnectionType type = ConnectionType.COM; Enum.TryParse<ConnectionType>(_arguments[2], out type); return type; } set { _arguments[2] = String.Format("{0}", value); } }
        [DataMember]
        public BaudRate Baudrate { get { BaudRate type = BaudRate.BaudRate9600; Enum.TryParse<BaudRate>(_arguments[3], out type); return type; } set { _arguments[3] = String.Format("{0}", value); } }
        [DataMember]
        public int PriceDiv { get { return Convert.ToInt32(_arguments[4]); } set { _arguments[4] = String.Format("{0}", value); } }

        /// <summary>
        /// Yields slots up to the last non-empty one and keeps empty slots in between so positions
        /// stay aligned. With slots 0, 1 and 3 set it yields four items, slot 2 as null; with none
        /// set it yields nothing.
        /// </summary>
        public IEnumerable<String> ToList()
        {
            var lastAssignedIndex = 0;
            for (var i = _arguments.Length - 1; i >= 0; i--)
                if (!string.IsNullOrEmpty(_arguments[i]))
                {
                    lastAssignedIndex = i + 1;
                    break;
                }

            for (var i = 0; i < lastAssignedIndex; i++)
                yield return _arguments[i];
        }

        /// <summary>
        /// On failure the exception is logged and the caller receives the error message text
        /// instead of JSON.
        /// </summary>
        public override string ToString()
        {
            // به صورت موردی انجام می شود چرا که مخصوص این آبجکت مربوط به ترازو است و باید آرگومان های خالی نیز ارسال شوند
            try
            {
                var serializer = new DataContractJsonSerializer(this.GetType());
                MemoryStream m = new MemoryStream();
                serializer.WriteObject(m, this);

                return Encoding.UTF8.GetString(m.ToArray());
            }
            catch (Exception ex)
            {
                var errorMessage = string.Format("Can not serialise object {0}!", this.GetType().Name);
                Log.Instance.WriteNew(new Exception(errorMessage, ex));
                return errorMessage;
            }
        }
    }

    public static class Tools
    {
        // Device ID or Scale ID
        public static class Device
        {
            /// <summary>
            /// Process-wide cache shared by every lookup below; entries are only added, never
            /// removed, and the list has no locking.
            /// </summary>
            public static List<RecordDeviceID> Devices = new List<RecordDeviceID>();
            public static RecordDeviceID GetUniqueID(DeviceSettings device)
            {
                return GetUniqueID(device.ServiceLocation, device.DeviceID);
            }

            /// <summary>
            /// Lookup order is cache, then local storage, then creation when CreateOnNew is true;
            /// with it false a miss throws. Matching ignores case under the current culture, so
            /// "ab" and "AB" give the same record.
            /// </summary>
            public static RecordDeviceID GetUniqueID(string deviceID, bool CreateOnNew = true)
            {
                if (string.IsNullOrEmpty(deviceID))
                    throw new DeviceIDIsEmptyOrNullException();

                var result = Devices.Find(delegate (RecordDeviceID item)
                {
                    return item.DeviceID.Equals(deviceID, StringComparison.CurrentCultureIgnoreCase);
                });

                if (result == null)
                {
                    // بازیابی 
                    result = LocalDataStorage.Instance.GetDeviceUniqueID(deviceID);

                    if (result == null)
                    {
                        // ایجاد 
                        if (!CreateOnNew)
                            throw new RecordDeviceIDDidNotExistOnLocalServiceDatabaseException("Cant get RecordDeviceID from local service database!");

                        // CreateUniqueID calls back into this method with CreateOnNew false, which
                        // stops the two from recursing into each other.
                        result = CreateUniqueID(deviceID);
                    }

                    Devices.Add(result);
                }

                return result;
            }

            /// <summary>
            /// The GUID lookup never creates a record: one absent from both cache and local storage
            /// throws.
            /// </summary>
            public static RecordDeviceID GetUniqueID(Guid uniqueID)
            {
                var result = Devices.Find(delegate (RecordDeviceID item) { return item.UniqueID == uniqueID; });

                if (result == null)
                {
                    // بازیابی 
                    result = LocalDataStorage.Instance.GetDeviceUniqueID(uniqueID);

                    if (result == null)
                        throw new RecordDeviceIDDidNotExistOnLocalServiceDatabaseException("Cant get RecordDeviceID from local service database!");

                    Devices.Add(result);
                }

                return result;
            }

            /// <summary>
            /// Returns an existing record if cache or local storage has one. Otherwise it builds a
            /// record holding only the device ID, writes it through UpsetItem and caches it.
            /// </summary>
            public static RecordDeviceID CreateUniqueID(string deviceID)
            {
                if (string.IsNullOrEmpty(deviceID))
                    throw new DeviceIDIsEmptyOrNullException();

                RecordDeviceID result;
                try
                {
                    result = GetUniqueID(deviceID, false);
                }
                catch (RecordDeviceIDDidNotExistOnLocalServiceDatabaseException)
                {
                    result = new RecordDeviceID() { DeviceID = deviceID };
                    LocalDataStorage.Instance.DeviceUnigueIDs.UpsetItem(result);
                    Devices.Add(result);
                }
                return result;
            }

            /// <summary>
            /// A cache hit needs a matching ID and a non-empty service location that matches
            /// ignoring case, so records cached by the local lookups without a location never match
            /// here. On a miss, the NetworkDataStorage result is cached as returned.
            /// </summary>
            public static RecordDeviceID GetUniqueID(string serviceLocation, string deviceID)
            {
                if (string.IsNullOrEmpty(deviceID))
                    throw new DeviceIDIsEmptyOrNullException();

                var result = Devices.Find(delegate (RecordDeviceID item)
                {
                    return item.DeviceID.Equals(deviceID, StringComparison.CurrentCultureIgnoreCase) && !string.IsNullOrEmpty(item.ServiceLocation) && item.ServiceLocation.Equals(serviceLocation, System.StringComparison.CurrentCultureIgnoreCase);
                });

                if (result == null)
                {
                    result = NetworkDataStorage.Instance.GetRecordDeviceID(serviceLocation, deviceID);
                    Devices.Add(result);
                }
                return result;
            }
        }
    }
}
