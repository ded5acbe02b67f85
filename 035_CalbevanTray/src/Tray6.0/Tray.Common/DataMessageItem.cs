/*
 * Describes one message or message part as data-contract properties, and ToString renders it as
 * JSON. The properties are its identifier, memory number, phone number, timestamp, part count,
 * sequence number, response timeout and text.
 */
namespace Calbevan.Tray.Common
{
    using Calbevan.Tray.Defines;
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Text;
    using System.Runtime.Serialization.Json;
    using System.IO;
    using Calbevan.Loger;

    [DataContract]
    public class DataMessageItem
    {
        [DataMember]
        public Guid UniqueID { get; set; }
        [DataMember]
        public int MemoryNumber { get; set; }
        [DataMember]
        public string PhoneNumber { get; set; }
        /// <summary>
        /// DataContractJsonSerializer writes this DateTime in its own \/Date(milliseconds)\/ form,
        /// not ISO 8601, and writes the Guid above as a quoted string.
        /// </summary>
        [DataMember]
        public DateTime Timestamp { get; set; }
        [DataMember]
        public int TotalParts { get; set; }
        [DataMember]
        public int ResponseTimeout { get; set; }
        [DataMember]
        public int SequenceNumber { get; set; }
        [DataMember]
        public string Message { get; set; }
        
        public override string ToString()
        {
            try
            {
                DataContractJsonSerializer json = new DataContractJsonSerializer(GetType());
                MemoryStream stream = new MemoryStream();
                json.WriteObject(stream, this);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (Exception ex)
            {
                // The error is logged once, wrapped with the type name, and the same text is
                // returned in place of JSON.
                string serr = "Can not serialise object " + GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(serr, ex));
                return serr;
            }
        }
    }
}
