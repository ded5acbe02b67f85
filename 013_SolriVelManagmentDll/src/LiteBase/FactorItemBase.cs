/*
 * Holds one invoice read from a scale, with its line items, and converts it between three forms: a
 * loose dictionary, a LiteDB BSON document and the DataContract shape. Identity rests on ScaleMac,
 * MemoryNumber and Date compared case-insensitively: Equals, GetHashCode and the == and !=
 * operators use them, and ToBson stores that hash as _id, so two invoices with the same three
 * values map to the same document id. Each line item is converted by FactorItemBase in both
 * directions.
 */
namespace Calbevan.Feature.Base
{
    using LiteDB;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using Loger;

    [ClassInterface(ClassInterfaceType.AutoDual), Guid("3108c83e-648c-4933-9762-0e3edd570c50"), ComVisible(true)]
    [Serializable]
    [DataContract]
    public class ScaleFactorBase : IEquatable<ScaleFactorBase>, IScaleFactor
    {
        [DataMember]
        public virtual string MemoryNumber { get; set; } = "";

        [DataMember]
        public virtual string ScaleName { get; set; } = "";

        [DataMember]
        public virtual string Date { get; set; } = "";

        [DataMember]
        public virtual string Time { get; set; } = "";

        [DataMember]
        public virtual string Cashier { get; set; } = "";

        [DataMember]
        public virtual string Number { get; set; } = "";

        [DataMember]
        public virtual string SumTotal { get; set; } = "";

        [DataMember]
        public virtual string ProductCount { get; set; } = "";

        [DataMember]
        public virtual string Tax { get; set; } = "";

        [DataMember]
        public virtual string Off { get; set; } = "";

        [DataMember]
        public virtual string SumAll { get; set; } = "";

        [DataMember]
        public virtual List<FactorItemBase> Items { get; set; }

        /// <summary>
        /// ScaleMac has no DataMember attribute, so the JSON contract leaves it out, while the
        /// dictionary and BSON paths both carry it.
        /// </summary>
        public string ScaleMac { get; set; } = "";

        public ScaleFactorBase()
        {
        }

        /// <summary>
        /// Every key must be present and hold a string: a missing key throws KeyNotFoundException
        /// and a non-string value throws InvalidCastException. Items must be an object[] whose
        /// elements are each a Dictionary&lt;string, object&gt;.
        /// </summary>
        public ScaleFactorBase(Dictionary<string, object> value)
        {
            this.ScaleMac = (string) value["ScaleMac"];
            this.Cashier = (string) value["Cashier"];
            this.Date = (string) value["Date"];
            this.Time = (string) value["Time"];
            this.MemoryNumber = (string) value["MemoryNumber"];
            this.Number = (string) value["Number"];
            this.Off = (string) value["Off"];
            this.ProductCount = (string) value["ProductCount"];
            this.ScaleName = (string) value["ScaleName"];
            this.SumAll = (string) value["SumAll"];
            this.SumTotal = (string) value["SumTotal"];
            this.Tax = (string) value["Tax"];
            this.Items = new List<FactorItemBase>();
            foreach (object obj2 in (object[]) value["Items"])
            {
                this.Items.Add(new FactorItemBase((Dictionary<string, object>) obj2));
            }
        }

        /// <summary>
        /// Reads back exactly the fields ToBson writes, including each nested document in the Items
        /// array, so a saved invoice round-trips.
        /// </summary>
        public ScaleFactorBase(BsonValue bson)
        {
            BsonDocument document = bson.AsDocument;
            this.MemoryNumber = document["MemoryNumber"].AsString;
            this.ScaleMac = document["ScaleMac"].AsString;
            this.ScaleName = document["ScaleName"].AsString;
            this.Date = document["Date"].AsString;
            this.Time = document["Time"].AsString;
            this.Cashier = document["Cashier"].AsString;
            this.Number = document["Number"].AsString;
            this.SumTotal = document["SumTotal"].AsString;
            this.ProductCount = document["ProductCount"].AsString;
            this.Tax = document["Tax"].AsString;
            this.Off = document["Off"].AsString;
            this.SumAll = document["SumAll"].AsString;
            this.Items = new List<FactorItemBase>();
            foreach (BsonValue value2 in document["Items"].AsArray)
            {
                this.Items.Add(new FactorItemBase(value2));
            }
        }

        public override bool Equals(object obj)
        {
            // A string argument is matched against MemoryNumber alone, ignoring case, so
            // Equals("m12") is true when MemoryNumber is "M12"; any other argument goes to
            // object.Equals.
            if (obj is string)
            {
                string str = obj as string;
                return this.MemoryNumber?.ToLower() == str.ToLower();
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// True only when other is non-null and ScaleMac, MemoryNumber and Date all match ignoring
        /// case; fields such as SumAll, Cashier or Items are not compared.
        /// </summary>
        public bool Equals(ScaleFactorBase other)
        {
            bool flag;
            if (((other != null) && (this.ScaleMac.ToLower() == other.ScaleMac.ToLower())) && ((this.MemoryNumber?.ToLower() == other.MemoryNumber?.ToLower()) && (this.Date.ToLower() == other.Date.ToLower())))
            {
                flag = true;
            }
            else
            {
                flag = false;
            }
            return flag;
        }

        public override int GetHashCode()
        {
            // Lowercases the same three fields Equals compares, so equal invoices hash alike;
            // EqualityComparer hashes a null field as 0. Each step multiplies the running value by
            // -568654 and adds the next field's hash.
            return ((((unchecked(-546586546 * -568654) + EqualityComparer<string>.Default.GetHashCode(this.ScaleMac?.ToLower())) * -568654) + EqualityComparer<string>.Default.GetHashCode(this.MemoryNumber?.ToLower())) * -568654) + EqualityComparer<string>.Default.GetHashCode(this.Date?.ToLower());
        }

        public static bool operator ==(ScaleFactorBase item1, ScaleFactorBase item2)
        {
            // EqualityComparer.Default handles nulls first (two nulls are equal, one null is not)
            // and otherwise calls the IEquatable Equals(ScaleFactorBase) overload.
            return EqualityComparer<ScaleFactorBase>.Default.Equals(item1, item2);
        }

        public static bool operator !=(ScaleFactorBase item1, ScaleFactorBase item2)
        {
            return !(item1 == item2);
        }

        public BsonDocument ToBson()
        {
            // Using the content hash as _id means saving the same invoice again targets the same
            // key; invoices differing only in fields outside ScaleMac, MemoryNumber and Date share
            // an id.
            BsonDocument document = new BsonDocument {
                { 
                    

                    "_id", GetHashCode() },
                { "ScaleMac", this.ScaleMac },
                { "ScaleName", this.ScaleName },
                { "Cashier", this.Cashier },
                { "Date", this.Date },
                { "MemoryNumber", this.MemoryNumber },
                { "Number", this.Number },
                { "Off", this.Off },
                { "ProductCount", this.ProductCount },
                { "SumAll", this.SumAll },
                { "SumTotal", this.SumTotal },
                { "Tax", this.Tax },
                { "Time", this.Time }
            };
            // Items must be set before this call; each item becomes a nested document carrying its
            // own _id from FactorItemBase.ToBson.
            BsonArray array = new BsonArray();
            foreach (FactorItemBase base2 in this.Items)
            {
                array.Add(base2.ToBson());
            }
            document["Items"] = array;
            return document;
        }
    }
}
