/*
 * Describes a scale hot key binding by page, key number, memory number and group. It is built from
 * a dictionary, a LiteDB BSON value or a SQL row, and converts back to BSON. The dictionary and
 * BSON constructors treat null input as empty and leave the defaults (0 and a null Group), so
 * ScaleProductBase can pass a missing shortcut straight through.
 */
namespace Calbevan.Feature.Base
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using LiteDB;

    [DataContract]
    public class ScaleHotKey : IScaleHotKey
    {
        private SqlDataReader sqlreader;

        public ScaleHotKey()
        {
        }

        public ScaleHotKey(Dictionary<string, object> value)
        {
            if (value != null)
            {
                this.Group = (string) value["Group"];
                this.KeyNumber = (int) value["KeyNumber"];
                this.MemoryNumber = (int) value["MemoryNumber"];
                this.PageNumber = (int) value["PageNumber"];
            }
        }

        public ScaleHotKey(BsonValue bson)
        {
            if (!(bson == null || bson.IsNull))
            {
                BsonDocument document = bson.AsDocument;
                this.Group = document["Group"].AsString;
                this.KeyNumber = document["KeyNumber"].AsInt32;
                this.MemoryNumber = document["MemoryNumber"].AsInt32;
                this.PageNumber = document["PageNumber"].AsInt32;
            }
        }

        /// <summary>
        /// Reads only the three numeric columns of the current row; Group is not read on this path
        /// and stays null. Convert.ToInt32 accepts any numeric column type.
        /// </summary>
        public ScaleHotKey(SqlDataReader sqlreader)
        {
            this.sqlreader = sqlreader;
            this.KeyNumber = Convert.ToInt32(sqlreader["KeyNumber"]);
            this.MemoryNumber = Convert.ToInt32(sqlreader["MemoryNumber"]);
            this.PageNumber = Convert.ToInt32(sqlreader["PageNumber"]);
        }

        [DataMember]
        public int MemoryNumber { get; set; }

        [DataMember]
        public int PageNumber { get; set; }

        [DataMember]
        public int KeyNumber { get; set; }

        [DataMember]
        public string Group { get; set; }

        public BsonValue ToBson()
        {
            // _id comes from GetHashCode, which this class does not override, so it identifies the
            // instance rather than its values.
            return new BsonDocument { 
                { 
                    

                    "_id", GetHashCode() },
                { "Group", Group },
                { "KeyNumber", KeyNumber },
                { "MemoryNumber", MemoryNumber },
                { "PageNumber", PageNumber }
             };
        }
    }
}
