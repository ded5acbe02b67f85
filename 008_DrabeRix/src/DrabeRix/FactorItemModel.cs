/*
 * Holds one factor item's fields as strings, and ToString renders them as JSON text.
 */
using System;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

namespace DrabeRix
{
    [Serializable]
    public class FactorItemModel
    {
        public string MemoryNumber { get; set; }
        public string WeightOrCount { get; set; }
        public string UnitPrice { get; set; }
        public string Price { get; set; }
        public string ProductCode { get; set; }

        /// <summary>
        /// Serializes with DataContractJsonSerializer into a memory stream and decodes the bytes as
        /// UTF-8. A serialization failure is logged and returned as a message naming the type
        /// rather than thrown.
        /// </summary>
        public override string ToString()
        {
            try
            {
                DataContractJsonSerializer dcjs = new DataContractJsonSerializer(this.GetType());
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                dcjs.WriteObject(memoryStream, this);
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
            catch (Exception ex)
            {
                string result = "Can not serialise object " + this.GetType().Name + "!";
                Calbevan.Loger.Log.Instance.WriteNew(new Exception(result, ex));
                return result;
            }
        }
    }
}
