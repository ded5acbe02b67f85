/*
 * Caller-ID arguments tied to a device line: MessageArgumentCallerIDLine adds DeviceLine, and two
 * subclasses add either the incoming phone number with its date and city code, or a ring count.
 * Each dictionary constructor calls its base first, so a phone-number argument needs the
 * SerialNumber, DeviceLine, PhoneNumber, Date and CityCode keys and fails at the first one
 * missing. Each ToString writes the runtime type as JSON or returns a logged error text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Calbevan.Loger;

namespace Calbevan.Communication.IPC
{
    [DataContract]
    public class MessageArgumentCallerIDLine : MessageArgumentCallerIDInfo
    {
        public MessageArgumentCallerIDLine()
        {
        }

        public MessageArgumentCallerIDLine(Dictionary<string, object> dictionary)
            : base(dictionary)
        {
            // Convert.ToInt32 accepts any IConvertible value, such as a boxed long or the string
            // "3". A null value gives 0, and a double is rounded to even, so 2.5 becomes 2.
            this.DeviceLine = Convert.ToInt32(dictionary["DeviceLine"]);
        }

        [DataMember]
        public int DeviceLine { get; set; }
        public override string ToString()
        {
            try
            {
                var serializer = new DataContractJsonSerializer(this.GetType());
                MemoryStream stream = new MemoryStream();
                serializer.WriteObject(stream, this);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (Exception ex)
            {
                string Message = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(Message, ex));
                return Message;
            }
        }
    }


    [DataContract]
    public class MessageArgumentCallerIDResivePhoneNumber : MessageArgumentCallerIDLine
    {
        public MessageArgumentCallerIDResivePhoneNumber()
        {
        }

        public MessageArgumentCallerIDResivePhoneNumber(Dictionary<string, object> dictionary)
            : base(dictionary)
        {
            this.PhoneNumber = (string)dictionary["PhoneNumber"];
            // A DateTime value is kept as is, a string is parsed with the invariant culture
            // whatever the machine locale, and null gives DateTime.MinValue.
            this.Date = Convert.ToDateTime(dictionary["Date"], System.Globalization.CultureInfo.InvariantCulture);
            this.CityCode = (string)dictionary["CityCode"];
        }

        [DataMember]
        public string PhoneNumber { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public string CityCode { get; set; }
        public override string ToString()
        {
            try
            {
                // The JSON lists base members first, then this class's own in alphabetical order:
                // SerialNumber, DeviceLine, CityCode, Date, PhoneNumber.
                var serializer = new DataContractJsonSerializer(this.GetType());
                MemoryStream stream = new MemoryStream();
                serializer.WriteObject(stream, this);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (Exception ex)
            {
                string Message = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(Message, ex));
                return Message;
            }
        }
    }

    [DataContract]
    public class MessageArgumentCallerIDResiveRing : MessageArgumentCallerIDLine
    {
        public MessageArgumentCallerIDResiveRing()
        {
        }

        public MessageArgumentCallerIDResiveRing(Dictionary<string, object> dictionary)
            : base(dictionary)
        {
            // Converted like DeviceLine, so a null Rings value gives 0 rather than an error.
            this.Rings = Convert.ToInt32(dictionary["Rings"]);
        }

        [DataMember]
        public int Rings { get; set; }
        public override string ToString()
        {
            try
            {
                var serializer = new DataContractJsonSerializer(this.GetType());
                MemoryStream stream = new MemoryStream();
                serializer.WriteObject(stream, this);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (Exception ex)
            {
                string Message = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(Message, ex));
                return Message;
            }
        }
    }
}
