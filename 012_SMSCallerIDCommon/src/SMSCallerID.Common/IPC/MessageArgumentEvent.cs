/*
 * Named event argument: the dictionary constructor reads the Name string, and ToString writes the
 * runtime type as JSON or logs the failure and returns an error sentence.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Calbevan.Loger;

namespace Calbevan.Communication.IPC
{
    [DataContract]
    public class MessageArgumentEvent : MessageArgument
    {
        public MessageArgumentEvent()
        {
        }

        public MessageArgumentEvent(System.Collections.Generic.Dictionary<string, object> dictionary)
        {
            // A missing key throws KeyNotFoundException and a non-string value throws
            // InvalidCastException, while null leaves Name null.
            this.Name = (string)dictionary["Name"];
        }

        [DataMember]
        public string Name { get; set; }
        public override string ToString()
        {
            try
            {
                var serializer = new DataContractJsonSerializer(this.GetType());
                MemoryStream stream = new MemoryStream();
                serializer.WriteObject(stream, this);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch(Exception ex)
            {
                string Message = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(Message, ex));
                return Message;
            }
        }
    }
}
