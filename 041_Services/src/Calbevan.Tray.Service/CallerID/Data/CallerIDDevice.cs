/*
 * Converts a loosely typed dictionary describing a caller ID device into DataContract objects that
 * can be serialized. CallerIDDevice reads its own keys, then passes each entry of the Lines array
 * to PhoneLine, which reads the per-line fields. Enum fields fall back to a default when their
 * text does not parse, but every other field is cast directly, so a missing key throws
 * KeyNotFoundException and a value of another type throws InvalidCastException.
 */
using Calbevan.Tray.Service.WCF.CallerID.Data;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.CallerID.Data
{
    [DataContract]
    public class CallerIDDevice
    {
        public CallerIDDevice(Dictionary<string, object> value)
        {
            SerialNumber = (string)value["SerialNumber"];
            EnDeviceType deviceType;
            // Parsing ignores case, and Enum.TryParse also accepts numeric text, so "2" yields
            // whatever value 2 maps to. A null Type entry throws on ToString before parsing.
            if (!Enum.TryParse(value["Type"].ToString(), true, out deviceType))
            {
                deviceType = EnDeviceType.Unknown;
            }
            Type = deviceType;
            Lines = new List<PhoneLine>();
            // Lines must be an object array whose elements are all string-keyed dictionaries; any
            // other shape throws. Lines keep their source order.
            foreach (Dictionary<string, object> line in (object[])value["Lines"])
            {
                Lines.Add(new PhoneLine(line));
            }
        }

        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public EnDeviceType Type { get; set; }

        [DataMember]
        public List<PhoneLine> Lines { get; set; }
    }

    [DataContract]
    public class PhoneLine
    {
        public PhoneLine(Dictionary<string, object> value)
        {
            TelCityCode = (string)value["TelCityCode"];
            TelDate = (string)value["TelDate"];
            // An (int) cast unboxes only a boxed Int32, so a long or double holding 5 throws
            // instead of converting. This key alone starts lower case.
            telDuration = (int)value["telDuration"];
            TelFullPhone = (string)value["TelFullPhone"];
            TelLocalLineNumber = (int)value["TelLocalLineNumber"];
            TelPhone = (string)value["TelPhone"];
            TelPublicLineNumber = (int)value["TelPublicLineNumber"];
            TelRing = (int)value["TelRing"];
            enLineState telState = enLineState.NotInit;
            if (!Enum.TryParse(value["TelState"].ToString(), true, out telState))
            {
                telState = enLineState.NotInit;
            }
            TelState = telState;
            enSaveState telSave = enSaveState.None;
            // An unparsable TelSave becomes None, just as TelState falls back to NotInit above.
            if (!Enum.TryParse(value["TelSave"].ToString(), true, out telSave))
            {
                telSave = enSaveState.None;
            }
            TelSave = telSave;
        }

        [DataMember]
        public int TelPublicLineNumber { get; set; }

        [DataMember]
        public int TelLocalLineNumber { get; set; }

        [DataMember]
        public string TelFullPhone { get; set; }

        [DataMember]
        public string TelCityCode { get; set; }

        [DataMember]
        public string TelPhone { get; set; }

        [DataMember]
        public string TelDate { get; set; }

        [DataMember]
        public int TelRing { get; set; }

        [DataMember]
        public enLineState TelState { get; set; }

        [DataMember]
        public int telDuration { get; set; }

        [DataMember]
        public enSaveState TelSave { get; set; }
    }
}
