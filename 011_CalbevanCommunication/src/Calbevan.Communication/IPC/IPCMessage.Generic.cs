/*
 * Defines the message envelope: a text Message, a generated ID, the RefID of the message it
 * answers, a LastPart flag and a typed Argument. A message can be built locally, which generates a
 * fresh ID, or rebuilt from a dictionary or a LiteDB BsonValue; both rebuild paths go through
 * ExtractFromDictionary. In the DataContract JSON form the Argument travels only as the
 * ArgumentJson text made by the private ToString(dynamic). ToBson writes the argument as a BSON
 * value and stores the ID under _id.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Calbevan.Communication.IPC
{
    [Serializable]
    [DataContract]
    public class IPCMessage<T> : IIPCMessage<T>
    {
        private readonly string section = "IPCMessage";

        /// <summary>
        /// Defaults to true, so a message counts as a single, final part unless a constructor says
        /// otherwise.
        /// </summary>
        [DataMember]
        public bool LastPart { get; private set; } = true;

        public IPCMessage()
        {
        }

        public IPCMessage(BsonValue bson)
        {
            var Bson = bson.AsDocument;
            try
            {

                // Keys are copied case-insensitively, so a key such as "message" satisfies the
                // lookups in ExtractFromDictionary.
                var dict = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

                foreach (var item in Bson)
                    dict.Add(item.Key, item.Value.RawValue);

                ExtractFromDictionary(dict);


            }
            catch (Exception e)
            {
                // This path runs when extraction throws, for instance because a document from
                // ToBson keeps the ID under _id and has no ID key; the fields are then read from
                // the document directly.
                ID = Bson["_id"];
                Message = Bson["Message"];
                RefID = Bson["RefID"];
                LastPart = Bson["LastPart"];


                try
                {
                    // Passes the raw BsonValue to a constructor of T; if T has no such
                    // constructor, the failure is swallowed and Argument keeps its default.
                    Argument = (T)Activator.CreateInstance(typeof(T), Bson["Argument"]);
                }
                catch
                {

                }


            }
        }

        public IPCMessage(Dictionary<string, object> message)
        {
            ExtractFromDictionary(message);

        }

        /// <summary>
        /// Message, ID, RefID and LastPart are required; a missing one throws KeyNotFoundException.
        /// </summary>
        private void ExtractFromDictionary(Dictionary<string, object> message)
        {
            Message = message["Message"].ToString();
            ID = Convert.ToInt64(message["ID"]);
            RefID = Convert.ToInt64(message["RefID"]);
            LastPart = Convert.ToBoolean(message["LastPart"]);
            // The "NULL" text written for a null argument maps back to null; any other text is
            // parsed as JSON and stored as an Argument entry in the caller's own dictionary.
            if (!message.ContainsKey("Argument") && message.ContainsKey("ArgumentJson")) // ToString() writes the argument as ArgumentJson (LiteDB buffer flow)
                message["Argument"] = "NULL".Equals(message["ArgumentJson"]) ? null : new System.Web.Script.Serialization.JavaScriptSerializer().DeserializeObject((string)message["ArgumentJson"]);

            // When neither Argument nor ArgumentJson is present, this lookup throws
            // KeyNotFoundException.
            if (message["Argument"] != null)
            {
                try
                {
                    // First tries a constructor of T that takes the value, then a direct cast; if
                    // both fail, Argument silently keeps its default.
                    Argument = (T)Activator.CreateInstance(typeof(T), message["Argument"]);
                }
                catch
                {
                    try
                    {
                        Argument = (T)message["Argument"];

                    }
                    catch
                    {

                    }



                }
            }
        }

        /// <summary>
        /// Static fields are per closed generic type, so each T keeps its own last_id under its own
        /// id_lock.
        /// </summary>
        static long last_id = 0;
        static readonly object id_lock = new object();
        public IPCMessage(string messageIn, long RefIDIn, T parameterIn, bool LastPartIn = true)
        {
            lock (id_lock)
            {
                // Ticks are scaled by 10 to leave room for bumps within one tick: two messages in
                // tick 1000 get IDs 10000 and 10001, and a message in tick 1001 gets 10010.
                ID = DateTime.Now.Ticks * 10;
                if (ID <= last_id)
                    ID = last_id + 1;
                last_id = ID;
            }



            // A RefID of 0 means the message answers nothing, so RefID keeps its default of 0.
            if (RefIDIn != 0)
                RefID = RefIDIn;

            Message = messageIn;
            LastPart = LastPartIn;

            if (!object.ReferenceEquals(parameterIn, null))
                Argument = parameterIn;
        }

        [DataMember]
        public string Message { get; internal set; }


        /// <summary>
        /// Argument has no DataMember, so JSON serialization writes this text form instead; the
        /// empty setter means data-contract deserialization drops it.
        /// </summary>
        [DataMember]
        string ArgumentJson
        {
            get
            {
                return ToString(Argument);
            }
            set
            {


            }
        }

        public T Argument { get; internal set; }


        [DataMember]
        [BsonId]
        public long ID { get; private set; }

        [DataMember]
        public long RefID { get; private set; }





        public void Dispose()
        {
        }




        /// <summary>
        /// On a serialization failure the error is logged, and the returned text is the error
        /// message rather than JSON.
        /// </summary>
        public override string ToString()
        {


            try
            {
                var ser = new DataContractJsonSerializer(this.GetType());
                var ms = new MemoryStream();
                ser.WriteObject(ms, this);

                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (Exception e)
            {

                var message = "Can not serialise object " + this.GetType().Name + "!";
                Loger.Log.Instance.WriteNew(new Exception(message, e));
                return message;
            }

        }

        /// <summary>
        /// Builds the text recursively: null gives "NULL", Dictionary&lt;,&gt; an object,
        /// List&lt;&gt; an array, a string is wrapped in quotes, and anything else uses its own
        /// ToString.
        /// </summary>
        string ToString(dynamic value)
        {

            if (value == null)
                return "NULL";


            // The generic-definition check matches Dictionary<,> itself only, so other dictionary
            // types fall through to the last branch.
            if (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition().IsAssignableFrom(typeof(Dictionary<,>)))
            {
                string content = "{";
                foreach (var item in value)
                {
                    // For example, keys a→1 and b→"x" give {"a":1,"b":"x"}; an empty dictionary
                    // gives {} because no trailing comma is left to trim.
                    content += string.Format(@"""{0}"":{1}," , item.Key,ToString(item.Value));
                }

                content = (content.EndsWith(",") ? content.Remove(content.Length - 1) : content) + "}";

                return content;

            }
            else if (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition().IsAssignableFrom(typeof(List<>)))
            {
                string content = "[";
                foreach (var item in (System.Collections.IEnumerable)value)
                {
                    content += ToString(item) + ",";
                }

                content = (content.EndsWith(",") ? content.Remove(content.Length - 1) : content) + "]";

                return content;

            }
            else if (value is string)
            {
                return string.Format("\"{0}\"", value);

            }
            else
            {
                return value.ToString() ?? "";
            }
        }

        public BsonDocument ToBson()
        {
            // The ID goes under _id to match the BsonId attribute, and that is the key the
            // BsonValue constructor's fallback reads back.
            BsonDocument Document = new BsonDocument()
            {
                ["_id"] = ID,
                ["Message"] = Message,
                ["RefID"] = RefID,
                ["LastPart"] = LastPart,
                ["Argument"] = new BsonValue(Argument)
            };

            return Document;
        }


    }
}
