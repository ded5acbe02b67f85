/*
 * One invoice line (memory number, weight or count, unit price, price and product code), exposed
 * to COM with fixed dispatch ids. It is built from a dictionary or a LiteDB BSON document and
 * converts back to BSON. ScaleFactorBase builds and saves its Items through these conversions.
 */
namespace Calbevan.Feature.Base
{
    using LiteDB;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization.Json;
    using System.Text;
    using Loger;

    [Serializable, ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true), Guid("8B296416-9461-47E7-AB26-F8991886C1B3")]
    public class FactorItemBase : IFactorItem
    {
        public FactorItemBase()
        {
        }

        /// <summary>
        /// All five keys must exist and hold strings or null; otherwise the lookup or the cast
        /// throws.
        /// </summary>
        public FactorItemBase(Dictionary<string, object> item)
        {
            this.MemoryNumber = (string) item["MemoryNumber"];
            this.Price = (string) item["Price"];
            this.ProductCode = (string) item["ProductCode"];
            this.UnitPrice = (string) item["UnitPrice"];
            this.WeightOrCount = (string) item["WeightOrCount"];
        }

        public FactorItemBase(BsonValue bson)
        {
            BsonDocument document = bson.AsDocument;
            this.MemoryNumber = document["MemoryNumber"].AsString;
            this.WeightOrCount = document["WeightOrCount"].AsString;
            this.UnitPrice = document["UnitPrice"].AsString;
            this.Price = document["Price"].AsString;
            this.ProductCode = document["ProductCode"].AsString;
        }

        /// <summary>
        /// The DispId values fix the COM dispatch ids, so COM clients that bind by id depend on
        /// them staying unchanged.
        /// </summary>
        [DispId(210010)]
        public virtual string MemoryNumber { get; set; }

        [DispId(210020)]
        public virtual string WeightOrCount { get; set; }

        [DispId(210030)]
        public virtual string UnitPrice { get; set; }

        [DispId(210040)]
        public virtual string Price { get; set; }

        [DispId(210050)]
        public virtual string ProductCode { get; set; }

        public BsonDocument ToBson()
        {
            // _id comes from GetHashCode, which this class does not override, so it identifies the
            // instance rather than the line's values.
            return new BsonDocument { 
                { 
                    

                    "_id", GetHashCode() },
                { "MemoryNumber", MemoryNumber },
                { "Price", Price },
                { "ProductCode", ProductCode },
                { "UnitPrice", UnitPrice },
                { "WeightOrCount", WeightOrCount }
             };
        }

        public override string ToString()
        {
            try
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(base.GetType());
                MemoryStream stream = new MemoryStream();
                serializer.WriteObject(stream, this);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (Exception exception)
            {
                // The fallback embeds the BSON form, so the failed object's values still reach
                // both the log and the caller.
                string message = "Can not serialise object " + base.GetType().Name + "!{" + this.ToBson().ToString() + ",WeightOrCount=" + this.WeightOrCount + "}";
                Log.Instance.WriteNew(new Exception(message, exception), new object[0]);
                return message;
            }
        }
    }
}
