/*
 * Generic argument that holds a list of T on top of the base dictionary fields. The list is built
 * one element at a time from an "Items" array, and ToString writes the runtime type as
 * DataContract JSON.
 */
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Calbevan.Communication.IPC
{
    [DataContract]
    public class MessageArgumentNetworkScaleInfoItems<T> : MessageArgumentNetworkScaleInfo
    {
        public MessageArgumentNetworkScaleInfoItems(Dictionary<string, object> dictionary) : base(dictionary)
        {
            Type type = typeof(T);

            Items = new List<T>();
            // The value must be an object[]. Each element is passed to a public constructor of T
            // that takes that element, so T needs such a constructor. An empty array leaves Items
            // as an empty list.
            foreach (object item in (object[])dictionary["Items"])
            {
                Items.Add((T)(Activator.CreateInstance(type, item)));
            }
        }

        /// <summary>
        /// Items stays null here until something sets it.
        /// </summary>
        public MessageArgumentNetworkScaleInfoItems()
        {
        }

        [DataMember]
        public List<T> Items { get; set; }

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
