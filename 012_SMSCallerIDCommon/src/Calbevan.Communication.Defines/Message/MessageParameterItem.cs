/*
 * Wraps one value of type T, taken from the dictionary's "Item" entry, and renders itself as JSON.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text;
using Calbevan.Loger;

namespace Calbevan.Communication.IPC
{
    [DataContract]
    public class MessageParameterItem<T> : MessageParameter
    {
        public MessageParameterItem()
        {
        }

        public MessageParameterItem(Dictionary<string, Object> dictionary)
          : base(dictionary)
        {
            var type = typeof(T);
            try
            {
                // A direct cast succeeds only when the value already is a T, such as a string when
                // T is string.
                Item = (T)( dictionary["Item"]);
            }
            catch 
            {
                // Otherwise T is built through its constructor that takes the raw value, for
                // example a nested dictionary passed to a type with a dictionary constructor. If
                // the key is missing, the lookup throws again here and is not caught.
                Item = (T)(Activator.CreateInstance(type, dictionary["Item"]));
              
            }
        }

        [DataMember]
        public T Item { get; set; }

        public override string ToString()
        {
            try
            {
                DataContractJsonSerializer serialiser = new DataContractJsonSerializer(GetType());
                MemoryStream ms = new MemoryStream();

                serialiser.WriteObject(ms, this);

                return Encoding.UTF8.GetString(ms.ToArray());

            }
            catch (Exception ex)
            {
                string message = "Can not serialise object " + GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(message, ex));
                return message;
            }
        }
    }
}
