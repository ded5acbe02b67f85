/*
 * Named event argument carrying one value of type T, built either directly from a value or from a
 * dictionary. From a dictionary it first tries a plain cast of the Item entry, then falls back to
 * T's dictionary constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Calbevan.Loger;
using System.Security.Policy;

namespace Calbevan.Communication.IPC
{
    [DataContract]
    public class MessageArgumentEventItem<T> : MessageArgumentEvent
    {
        public MessageArgumentEventItem()
        {
        }

        /// <summary>
        /// This path skips the dictionary constructor, so Name stays null until it is set.
        /// </summary>
        public MessageArgumentEventItem(T value)
        {
            Item = value;
        }

        public MessageArgumentEventItem(Dictionary<string, object> dictionary)
            : base(dictionary)
        {
            Type type = typeof(T);
            // Any exception here, including a missing key, sends control to the fallback. If the
            // entry is also not a Dictionary<string, object>, as with T = int and a boxed long,
            // the fallback's exception escapes.
            try
            {
                Item = (T)dictionary["Item"];
            }
            catch
            {
                Item = (T)Activator.CreateInstance(type, (Dictionary<string, object>)dictionary["Item"]);
            }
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
