/*
 * Carries a device identifier, a memory fact number and a date as data-contract fields, and
 * renders itself as JSON text through ToString. If serialization fails, ToString logs the error
 * and returns an error message instead.
 */
namespace Calbevan.Tray.Common
{
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Text;
    using System.Runtime.Serialization.Json;
    using System.IO;
    using Calbevan.Loger;

    [DataContract]
    public class Barcode
    {
        [DataMember]
        public string DeviceID;
        [DataMember]
        public int MemoryFactNumber;
        [DataMember]
        public string Date;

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
                // On failure the caller gets this plain message rather than JSON. The inner
                // exception is kept only in the log.
                string serr = "Can not serialise object " + GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(serr, ex));
                return serr;
            }
        }
    }
}
