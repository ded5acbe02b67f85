/*
 * Named event argument carrying a list of T, taken from a caller's list or rebuilt from a
 * dictionary whose Items entry is converted element by element. ToString writes the runtime type
 * as JSON or a logged error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Calbevan.Loger;

namespace Calbevan.Communication.IPC
{
    [DataContract]
    public class MessageArgumentEventItems<T> : MessageArgumentEvent
    {
        public MessageArgumentEventItems()
        {
        }

        public MessageArgumentEventItems(List<T> values)
        {
            // The caller's list object itself is stored, so later changes to it show up here.
            Items = values;
        }

        public MessageArgumentEventItems(Dictionary<string, object> dictionary)
            : base(dictionary)
        {
            Type type = typeof(T);
            Items = new List<T>();
            // Any IEnumerable<object> works, such as a List<object> or an object[], but an int[]
            // does not, because array covariance covers reference types only. Elements already of
            // type T are kept, and the others go to T's one-argument constructor.
            foreach (var value in (IEnumerable<object>)dictionary["Items"])
                Items.Add(value is T ? (T)value : (T)Activator.CreateInstance(type, value));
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
}
