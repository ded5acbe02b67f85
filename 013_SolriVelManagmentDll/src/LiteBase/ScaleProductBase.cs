/*
 * Describes one product stored on a scale (name, price, codes, product type and its hot key
 * binding). It is built from a dictionary, a LiteDB BSON document or a SQL row, and converts to
 * BSON or JSON. For storage, identity is MemoryNumber plus ScaleID, ignoring case, through
 * GetHashCode, which ToBson uses as _id. ScaleHotKey handles the Shortcut in every conversion, and
 * a null shortcut survives the BSON round trip.
 */
namespace Calbevan.Feature.Base
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using System.Text;
    using LiteDB;
    using Calbevan.Feature.Base.Storage;

    [DataContract]
    public class ScaleProductBase : IScaleProduct
    {
        private SqlDataReader sqlreader;

        public ScaleProductBase()
        {
        }

        public ScaleProductBase(Dictionary<string, object> value)
        {
            this.BarCode = (string) value["BarCode"];
            this.Code = (string) value["Code"];
            this.MemoryNumber = (string) value["MemoryNumber"];
            this.Name = (string) value["Name"];
            this.Price = (string) value["Price"];
            this.ScaleID = (string) value["ScaleID"];
            this.ScaleName = (string) value["ScaleName"];
            EnProductType type = EnProductType.Number;
            // Parsing ignores case; text that is neither an enum name nor a number leaves Type at
            // the enum's zero value, because TryParse resets its out argument on failure.
            Enum.TryParse<EnProductType>(value["Type"].ToString(), true, out type);
            this.Type = type;
            // A null Shortcut entry casts to null, which ScaleHotKey turns into a key with all
            // defaults.
            this.Shortcut = new ScaleHotKey((Dictionary<string, object>) value["Shortcut"]);
        }

        public ScaleProductBase(BsonValue bson)
        {
            BsonDocument document = bson.AsDocument;
            this.BarCode = document["BarCode"].AsString;
            this.Code = document["Code"].AsString;
            this.MemoryNumber = document["MemoryNumber"].AsString;
            this.ScaleID = document["ScaleID"].AsString;
            this.Name = document["Name"].AsString;
            this.Price = document["Price"].AsString;
            this.ScaleName = document["ScaleName"].AsString;
            EnProductType type = EnProductType.Number;
            // Type is read back from the name string ToBson writes; for example, a stored "Number"
            // parses to EnProductType.Number.
            Enum.TryParse<EnProductType>(document["Type"].AsString, true, out type);
            this.Type = type;
            // A Shortcut stored as null comes back as a BSON null, which ScaleHotKey accepts and
            // turns into a default key.
            this.Shortcut = new ScaleHotKey(document["Shortcut"]);
        }

        /// <summary>
        /// ScaleID and ScaleName are not read here and stay null, and Type is cast from the
        /// column's integer value rather than parsed from a name. The same row also feeds
        /// ScaleHotKey, so it must contain KeyNumber, MemoryNumber and PageNumber columns.
        /// </summary>
        public ScaleProductBase(SqlDataReader sqlreader)
        {
            this.sqlreader = sqlreader;
            this.BarCode = sqlreader["BarCode"].ToString();
            this.Code = sqlreader["Code"].ToString();
            this.MemoryNumber = sqlreader["MemoryNumber"].ToString();
            this.Name = sqlreader["Name"].ToString();
            this.Price = sqlreader["Price"].ToString();
            this.Type = (EnProductType) Convert.ToInt32(sqlreader["Type"]);
            this.Shortcut = new ScaleHotKey(sqlreader);
        }

        [DataMember]
        public virtual string ScaleName { get; set; }

        [DataMember]
        public virtual string ScaleID { get; set; }

        [DataMember]
        public virtual string MemoryNumber { get; set; }

        [DataMember]
        public virtual string Price { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual EnProductType Type { get; set; }

        [DataMember]
        public virtual string Code { get; set; }

        [DataMember]
        public virtual string BarCode { get; set; }

        [DataMember]
        public virtual ScaleHotKey Shortcut { get; set; }

        public BsonDocument ToBson()
        {
            return new BsonDocument { 
                { 
                    

                    "_id", GetHashCode() },
                { "BarCode", BarCode },
                { "Code", Code },
                { "MemoryNumber", MemoryNumber },
                { "Name", Name },
                { "Price", Price },
                { "ScaleName", ScaleName },
                { "ScaleID", ScaleID },
                { "Type", Type.ToString() },
                { "Shortcut", Shortcut?.ToBson() }
             };
        }

        public override int GetHashCode()
        {
            // Only MemoryNumber and ScaleID feed the hash, ignoring case, so ("a1","S2") and
            // ("A1","s2") give the same value and therefore the same _id in ToBson; a null field
            // counts as 0.
            return (((unchecked(-65421552 * -8465) + EqualityComparer<string>.Default.GetHashCode(this.MemoryNumber?.ToLower())) * -8465) + EqualityComparer<string>.Default.GetHashCode(this.ScaleID?.ToLower()));
        }

        public override string ToString()
        {
            string str;
            try
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(base.GetType());
                MemoryStream stream = new MemoryStream();
                serializer.WriteObject(stream, this);
                str = Encoding.UTF8.GetString(stream.ToArray());
            }
            catch
            {
                // The fallback lists the fields by hand instead of producing JSON, and the
                // exception is neither logged nor rethrown.
                str = $"Can not serialise object ScaleProductBase!{this.ScaleName}-{this.ScaleID}-{this.Code}-{this.MemoryNumber}-{this.Name}-{this.Price}-{this.ScaleName}-{this.Type}";
            }
            return str;
        }
    }
}
