/*
 * Data contract for a scale factor header and its lines, built either by setting properties or
 * from a string-keyed dictionary. Every field is kept as the string it arrives as, with no parsing
 * of amounts, dates or times.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.Scale.Data.old
{
    [DataContract]
    public class ScaleFactor
    {
        /// <summary>
        /// Each listed key must exist and hold a string or null, otherwise the lookup or cast
        /// throws.
        /// </summary>
        public ScaleFactor(Dictionary<string,object> value)
        {
            this.ScaleMac = (string)value["ScaleMac"];
            this.Cashier = (string)value["Cashier"];
            this.Date = (string)value["Date"];
            this.Time = (string)value["Time"];
            this.MemoryNumber = (string)value["MemoryNumber"];
            this.Number = (string)value["Number"];
            this.Off = (string)value["Off"];
            this.ProductCount = (string)value["ProductCount"];
            this.ScaleName = (string)value["ScaleName"];
            this.SumAll = (string)value["SumAll"];
            this.SumTotal = (string)value["SumTotal"];
            this.Tax = (string)value["Tax"];
            this.Items = new List<FactorItem>();
            // "Items" must be an object[] whose elements are Dictionary<string, object>. Each
            // element becomes a FactorItem in the same order, and an empty array gives an empty
            // list.
            foreach (var item in (object[])value["Items"])
            {
                this.Items.Add(new FactorItem((Dictionary<string, object>)item));
            }
        }
        /// <summary>
        /// Items stays null when this constructor is used.
        /// </summary>
        public ScaleFactor()
        {

        }
        [DataMember]
        public string ScaleMac { get; set; }
        [DataMember]
        public string MemoryNumber { get; set; }
        [DataMember]
        public string Date { get; set; }
        [DataMember]
        public string Time { get; set; }
        [DataMember]
        public string ScaleName { get; set; }
        [DataMember]
        public string Cashier { get; set; }
        [DataMember]
        public string Number { get; set; }
        [DataMember]
        public string SumTotal { get; set; }
        [DataMember]
        public string ProductCount { get; set; }
        [DataMember]
        public string Tax { get; set; }
        [DataMember]
        public string Off { get; set; }
        [DataMember]
        public string SumAll { get; set; }
        [DataMember]
        public List<FactorItem> Items { get; set; }

    }
}
