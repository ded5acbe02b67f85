/*
 * Message arguments for communication requests and replies, all derived from
 * MessageArgumentCommunicationInfo, which carries a UniqueID Guid. Subclasses add a generic Item
 * or Items, or a MemoryNumber. Below MemoryNumber come USSD text with a status, an SMS message
 * with phone number, timestamp and part counters, a delivery report, and a date string, while a
 * separate subclass carries a DateTime. Each dictionary constructor calls its base first, so the
 * keys of every ancestor must be present. Each ToString writes the runtime type as JSON with
 * DataContractJsonSerializer, or logs the failure and returns an error sentence.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Calbevan.Loger;
using System.Collections.Generic;

namespace Calbevan.Communication.IPC
{
    [DataContract]
    public class MessageArgumentCommunicationInfo : MessageArgument
    {

        public MessageArgumentCommunicationInfo()
        {
        }

        public MessageArgumentCommunicationInfo(Dictionary<string, object> dictionary)
        {

            // Calling ToString first lets the value arrive either as a Guid or as text in a format
            // Guid.Parse accepts. A null value throws NullReferenceException and malformed text
            // throws FormatException.
            this.UniqueID = Guid.Parse(dictionary["UniqueID"].ToString());
        }

        [DataMember]
        public Guid UniqueID { get; set; }
        public override string ToString()
        {
            try
            {
                // With the runtime type, a delivery report becomes one JSON object: UniqueID, then
                // MemoryNumber, then the SMS members, then its own, each group in alphabetical
                // order.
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
    public class MessageArgumentCommunicationInfoItem<T> : MessageArgumentCommunicationInfo
    {
        public MessageArgumentCommunicationInfoItem()
        {
        }

        public MessageArgumentCommunicationInfoItem(Dictionary<string, object> dictionary)
            : base(dictionary)
        {
            Type type = typeof(T);
            // The Item entry must be a Dictionary<string, object>, otherwise the cast throws
            // before T is built through its one-parameter dictionary constructor.
            Item = (T)Activator.CreateInstance(type, (Dictionary<string, object>)dictionary["Item"]);
        }

        [DataMember]
        public T Item { get; set; }
        public override string ToString()
        {
            try
            {
                var serializer = new DataContractJsonSerializer(this.GetType());
                MemoryStream stream = new MemoryStream();
                serializer.WriteObject(stream, this);
                // If T cannot be handled by the data contract serializer, WriteObject throws and
                // the caller receives the error sentence instead of JSON.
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
    public class MessageArgumentCommunicationInfoItems<T> : MessageArgumentCommunicationInfo
    {
        public MessageArgumentCommunicationInfoItems(Dictionary<string, object> dictionary)
            : base(dictionary)
        {
            Type type = typeof(T);
            Items = new List<T>();
            // Items must be an object[]. Unlike the event list argument, an element already of
            // type T is not kept as is, so every element goes to T's one-argument constructor.
            foreach (var value in (object[])dictionary["Items"])
                Items.Add((T)Activator.CreateInstance(type, value));
        }

        public MessageArgumentCommunicationInfoItems()
        {
        }

        [DataMember]
        public List<T> Items { get; set; }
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

    /// <summary>
    /// Adds a MemoryNumber, which the USSD, SMS and date-string subclasses inherit.
    /// </summary>
    [DataContract]
    public class MessageArgumentCommunicationMemoryNumber : MessageArgumentCommunicationInfo
    {
        public MessageArgumentCommunicationMemoryNumber()
        {
        }

        public MessageArgumentCommunicationMemoryNumber(Dictionary<string, object> dictionary)
            : base(dictionary)
        {
            // Convert.ToInt32 takes a boxed long or numeric text, e.g. "2" gives 2, and turns null
            // into 0.
            this.MemoryNumber = Convert.ToInt32(dictionary["MemoryNumber"]);
        }

        [DataMember]
        public int MemoryNumber { get; set; }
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

    /// <summary>
    /// USSD reply argument: MemoryNumber plus Status and Message text.
    /// </summary>
    [DataContract]
    public class MessageArgumentCommunicationUSSDMessage : MessageArgumentCommunicationMemoryNumber
    {
        public MessageArgumentCommunicationUSSDMessage()
        {
        }

        public MessageArgumentCommunicationUSSDMessage(Dictionary<string, object> dictionary)
            : base(dictionary)
        {
            // ToString turns any value into text, so a number 0 becomes "0", but a null entry
            // throws NullReferenceException.
            this.Message = dictionary["Message"].ToString();
            this.Status = dictionary["Status"].ToString();
        }

        [DataMember]
        public string Status { get; set; }

        [DataMember]
        public string Message { get; set; }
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
                // Inside this block Message is the local error text, which hides the Message
                // property, so the return value is this sentence and never the USSD text.
                string Message = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(Message, ex));
                return Message;
            }
        }
    }

    [DataContract]
    public class MessageArgumentCommunicationMessage : MessageArgumentCommunicationMemoryNumber
    {
        public MessageArgumentCommunicationMessage()
        {
        }

        public MessageArgumentCommunicationMessage(Dictionary<string, object> dictionary)
            : base(dictionary)
        {
            this.Message = dictionary["Message"].ToString();
            this.PhoneNumber = dictionary["PhoneNumber"].ToString();
            // These four values are unboxed directly, so each must be exactly a DateTime or an
            // int. A boxed long 5 or a date string throws InvalidCastException, unlike the Convert
            // calls used for MemoryNumber.
            this.Timestamp = (DateTime)dictionary["Timestamp"];
            this.TotalParts = (int)dictionary["TotalParts"];
            this.SequenceNumber = (int)dictionary["SequenceNumber"];
            this.ResponseTimeout = (int)dictionary["ResponseTimeout"];
        }

        [DataMember]
        public string PhoneNumber { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }

        [DataMember]
        public int TotalParts { get; set; }

        [DataMember]
        public int ResponseTimeout { get; set; }

        [DataMember]
        public int SequenceNumber { get; set; }

        [DataMember]
        public string Message { get; set; }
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
    public class MessageArgumentCommunicationDeliveryMessage : MessageArgumentCommunicationMessage
    {
        public MessageArgumentCommunicationDeliveryMessage()
        {
        }

        public MessageArgumentCommunicationDeliveryMessage(Dictionary<string, object> dictionary)
            : base(dictionary)
        {
            // Status must be a boxed bool, so the string "true" throws. With the chained bases, a
            // delivery report needs eleven keys: UniqueID, MemoryNumber, Message, PhoneNumber,
            // Timestamp, TotalParts, SequenceNumber, ResponseTimeout, Status, SendDateTime and
            // DeliveryDateTime.
            this.Status = (bool)dictionary["Status"];
            // Unlike Timestamp, these two go through Convert.ToDateTime, so a string is parsed
            // with the invariant culture and null yields DateTime.MinValue.
            this.SendDateTime = Convert.ToDateTime(dictionary["SendDateTime"], System.Globalization.CultureInfo.InvariantCulture);
            this.DeliveryDateTime = Convert.ToDateTime(dictionary["DeliveryDateTime"], System.Globalization.CultureInfo.InvariantCulture);
        }

        [DataMember]
        public DateTime SendDateTime { get; set; }

        [DataMember]
        public DateTime DeliveryDateTime { get; set; }

        [DataMember]
        public bool Status { get; set; }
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
    public class MessageArgumentCommunicationMemoryNumberDate : MessageArgumentCommunicationMemoryNumber
    {
        public MessageArgumentCommunicationMemoryNumberDate()
        {
        }

        public MessageArgumentCommunicationMemoryNumberDate(Dictionary<string, object> dictionary)
            : base(dictionary)
        {
            // Date stays as the raw string and is never parsed. A non-string value throws
            // InvalidCastException, while null is kept.
            this.Date = (string)dictionary["Date"];
        }

        [DataMember]
        public string Date { get; set; }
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
    public class MessageArgumentCommunicationDateTime : MessageArgumentCommunicationInfo
    {
        public MessageArgumentCommunicationDateTime()
        {
        }

        public MessageArgumentCommunicationDateTime(Dictionary<string, object> dictionary)
            : base(dictionary)
        {
            // This type derives straight from MessageArgumentCommunicationInfo, so it needs only
            // the UniqueID and DateTime keys. A DateTime value is kept, and a string is parsed
            // with the invariant culture.
            this.DateTime = Convert.ToDateTime(dictionary["DateTime"], System.Globalization.CultureInfo.InvariantCulture);
        }

        [DataMember]
        public DateTime DateTime { get; set; }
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
