/*
 * Data contract for a caller ID device: its phone lines, serial number and device type, serialized
 * as members so the whole device round-trips through DataContract serializers.
 */
namespace Calbevan.Feature.Base.CallerID
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using Loger;

    [DataContract]
    public class CallerIDDeviceBase
    {
        [DataMember]
        public List<PhoneLineBase> Lines { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public enDeviceType Type { get; set; }
    }
}
