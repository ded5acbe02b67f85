/*
 * Data contract for one line of a scale factor, filled either by setting properties or from a
 * string-keyed dictionary whose five values are cast to string. A missing key throws
 * KeyNotFoundException, and a non-string value throws InvalidCastException.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.Scale.Data.old
{
    [DataContract]
    public class FactorItem
    {
        public FactorItem(Dictionary<string,object> item)
        {
            this.MemoryNumber = (string)item["MemoryNumber"];
            this.Price = (string)item["Price"];
            this.ProductCode = (string)item["ProductCode"];
            this.UnitPrice = (string)item["UnitPrice"];
            this.WeightOrCount = (string)item["WeightOrCount"];
        }
        public FactorItem()
        {

        }
        [DataMember]
        public string MemoryNumber { get; set; }
        [DataMember]
        public string WeightOrCount { get; set; }
        [DataMember]
        public string UnitPrice { get; set; }
        [DataMember]
        public string Price { get; set; }
        [DataMember]
        public string ProductCode { get; set; }

    }
}
