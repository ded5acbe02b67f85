/*
 * Data contract for a product held by a scale, built by setting properties or from a string-keyed
 * dictionary whose text fields are cast to string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.Scale.Data.old
{
    [DataContract]
    public class ScaleProduct
    {
        public ScaleProduct(Dictionary<string,object> value)
        {
            this.BarCode = (string)value["BarCode"];
            this.Code = (string)value["Code"];
            this.MemoryNumber = (string)value["MemoryNumber"];
            this.Name = (string)value["Name"];
            this.Price = (string)value["Price"];
            this.ScaleName = (string)value["ScaleName"];
            EnProductType type = EnProductType.Number;
            // Parsing ignores case, so "number" gives EnProductType.Number, and text that does not
            // parse also gives Number. A numeric string parses to that enum value, and a null
            // "Type" value throws on ToString.
            if (false == Enum.TryParse<EnProductType>(value["Type"].ToString(), /*ignoreCase*/true, out type))
            {
                type = EnProductType.Number;
            }
            this.Type = type;
        }
        public ScaleProduct()
        {

        }
        [DataMember]
        public string ScaleName { get; set; }
        [DataMember]
        public string MemoryNumber { get; set; }
        [DataMember]
        public string Price { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public EnProductType Type { get; set; }
        [DataMember]
        public string Code { get; set; }
        [DataMember]
        public string BarCode { get; set; }
    }
}
