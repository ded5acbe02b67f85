/*
 * Wraps a list of T built from an "Items" array of dictionaries. Each dictionary becomes one T
 * through T's dictionary constructor, and ToString writes the list as JSON.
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
    public class MessageParameterItems<T> : MessageParameter
    {
        public MessageParameterItems()
        {

        }

        /// <summary>
        /// Calls the parameterless base constructor, which has the same effect because
        /// MessageParameter's dictionary constructor reads nothing.
        /// </summary>
        public MessageParameterItems(Dictionary<string, object> dictionary)
        {
            var type = typeof(T);

            Items = new List<T>();
            // The value must really be a Dictionary<string, object>[]; an object[] that holds
            // dictionaries fails this cast with InvalidCastException.
            foreach (Dictionary<string, Object> dictionaryItem in (Dictionary<string, Object>[])dictionary["Items"])
            {
                // For example, with T = MessageArgumentNetworkScaleWeight, each entry such as
                // {"Weight": 2.5, ...} becomes one weight argument.
                Items.Add((T)(Activator.CreateInstance(type, dictionaryItem)));
            }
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
