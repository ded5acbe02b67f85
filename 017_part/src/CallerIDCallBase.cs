/*
 * Holds one recorded caller ID call: device serial number, device line, phone number, city code
 * and time. It converts the call to and from the dictionary and BSON forms used elsewhere. The
 * BSON constructor and ToBson are paired through a mapper registration in ListCalls, so their key
 * names must stay identical.
 */
using LiteDB;
using Calbevan.Feature.Base;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Calbevan.Feature.CallerID.Define
{
    [DataContract]
    public class CallerIDCallBase : ICallerIDCall
    {
        public CallerIDCallBase()
        {
        }
        /// <summary>
        /// Each key must be present and must hold a value boxed as the exact type it is cast to.
        /// Otherwise KeyNotFoundException or InvalidCastException is thrown.
        /// </summary>
        public CallerIDCallBase(Dictionary<string, object> value)
        {
            CityCode = (string)value["CityCode"];
            DeviceLine = (string)value["DeviceLine"];
            PhoneNumber = (string)value["PhoneNumber"];
            SerialNumber = (string)value["SerialNumber"];
            Date = (DateTime)value["Date"];
        }

        public CallerIDCallBase(BsonValue bson)
        {
            var item = bson.AsDocument;
            CityCode = item["CityCode"].AsString;
            Date = item["Date"].AsDateTime;
            DeviceLine = item["DeviceLine"].AsString;
            PhoneNumber = item["PhoneNumber"].AsString;
            SerialNumber = item["SerialNumber"].AsString;
        }
        [DataMember, BsonId(true)]
        public string ID { get; set; }
        [DataMember]
        public string SerialNumber { get; set; }
        [DataMember]
        public string DeviceLine { get; set; }
        [DataMember]
        public string PhoneNumber { get; set; }
        [DataMember]
        public string CityCode { get; set; }
        [DataMember]
        public DateTime Date { get; set; }

        /// <summary>
        /// ID is not written here, and the BSON constructor does not read it, so only these five
        /// keys round-trip.
        /// </summary>
        public BsonDocument ToBson()
        {
            return new BsonDocument() {
                { "CityCode", new BsonValue(CityCode)},
                { "Date", new BsonValue(Date)},
                { "DeviceLine" , new BsonValue(DeviceLine)},
                { "PhoneNumber", new BsonValue(PhoneNumber)},
                { "SerialNumber", new BsonValue(SerialNumber)}
            };
        }
    }
}
