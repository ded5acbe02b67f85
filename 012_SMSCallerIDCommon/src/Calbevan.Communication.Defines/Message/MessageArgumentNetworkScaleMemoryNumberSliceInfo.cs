/*
 * Extends the memory-number argument with an integer Count. The base constructor reads
 * MemoryNumber before Count is read, so both keys must be present, and ToString serializes both
 * properties as JSON.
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
    public class MessageArgumentNetworkScaleMemoryNumberSlice : MessageArgumentNetworkScaleMemoryNumber
    {
        public MessageArgumentNetworkScaleMemoryNumberSlice()
        {
        }

        public MessageArgumentNetworkScaleMemoryNumberSlice(Dictionary<string, object> dictionary) : base(dictionary)
        {
            // Follows the same conversion rules as MemoryNumber: null becomes 0, and a double such
            // as 4.5 rounds to 4.
            Count = Convert.ToInt32(dictionary["Count"]);
        }

        [DataMember]
        public int Count { get; set; }

        public override string ToString()
        {
            // A failure yields the logged message text rather than JSON, so the result is not
            // always parseable.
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
