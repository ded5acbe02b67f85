/*
 * Copies a device description from a string-keyed dictionary into a DataContract object, one key
 * per property. Each read is a direct cast, so a missing key throws KeyNotFoundException, and an
 * ID or Port not boxed as Int32 throws InvalidCastException.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.Communication.Data
{
    [DataContract]
    public class CommunicationDevice
    {
        public CommunicationDevice(Dictionary<string, object> value)
        {
            Name = (string)value["Name"];
            Status = (string)value["Status"];
            DeviceID = (string)value["DeviceID"];
            ID = (int)value["ID"];
            Port = (int)value["Port"];
            Model = (string)value["Model"];
            Name = (string)value["Name"];
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Status { get; set; }
        [DataMember]
        public string DeviceID { get; set; }

        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public int Port { get; set; }

        [DataMember]
        public string Model { get; set; }
    }
}
