/*
 * Caller-ID arguments that can be rebuilt from a string-keyed dictionary and written out as JSON
 * text. The base reads SerialNumber, and the generic subclass lets it do so before building Item
 * through T's dictionary constructor by reflection. Both ToString overrides serialize the runtime
 * type and, on failure, log the error and return an error sentence.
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
    public class MessageArgumentCallerIDInfo : MessageArgument
    {
        public MessageArgumentCallerIDInfo()
        {
        }

        public MessageArgumentCallerIDInfo(Dictionary<string, object> dictionary)
        {
            // A missing key throws KeyNotFoundException and a non-string value throws
            // InvalidCastException, while a null value leaves SerialNumber null.
            this.SerialNumber = (string)dictionary["SerialNumber"];
        }

        [DataMember]
        public string SerialNumber { get; set; }
        public override string ToString()
        {
            try
            {
                // Using the runtime type means a derived object such as
                // MessageArgumentCallerIDLine also writes its own members, e.g. DeviceLine next to
                // SerialNumber.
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

namespace Calbevan.Communication.IPC
{
    [DataContract]
    public class MessageArgumentCallerIDInfoItem<T> : MessageArgumentCallerIDInfo
    {
        public MessageArgumentCallerIDInfoItem()
        {
        }

        public MessageArgumentCallerIDInfoItem(Dictionary<string, object> dictionary)
            : base(dictionary)
        {
            Type type = typeof(T);
            // The Item entry must be a Dictionary<string, object> and T needs a public constructor
            // taking one, as the classes here have, so nested arguments are built recursively.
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
