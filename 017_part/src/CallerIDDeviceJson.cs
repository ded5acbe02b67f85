/*
 * Builds a data-contract copy of a device, wrapping each phone line in a PhoneLineJson, so the
 * device can be written out as JSON text. ToString serializes the runtime type. On any serializer
 * failure it logs the error and returns an error message instead of throwing.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Calbevan.Feature.Base.CallerID;
using Calbevan.Feature.CallerID.Define.Interfaces;
using Calbevan.Loger;


namespace Calbevan.Feature.CallerID.Define
{
    [DataContract]
    public class CallerIDDeviceJson : CallerIDDeviceBase
    {
        /// <summary>
        /// The three scalar values are read through a cast to CallerIDDeviceJson. A null Lines on
        /// the source leaves this copy with an empty list.
        /// </summary>
        public CallerIDDeviceJson(CallerIDDeviceBase item) {
            Lines = new List<PhoneLineBase>();
            isConnected = (item as CallerIDDeviceJson).isConnected;
            SerialNumber = (item as CallerIDDeviceJson).SerialNumber;
            Type = (item as CallerIDDeviceJson).Type;
            if (item.Lines != null)
            foreach (var line in item.Lines)
            {
                Lines.Add(new PhoneLineJson(line));
            }
        }
        /// <summary>
        /// Each key must exist. The values must be boxed as exactly bool, string and enDeviceType
        /// (or the enum's underlying integer type), or the casts throw.
        /// </summary>
        public CallerIDDeviceJson(Dictionary<string,object> item){
            Lines = new List<PhoneLineBase>();
            isConnected = (bool)item["isConnected"];
            SerialNumber = (string)item["SerialNumber"];
            Type = (enDeviceType)item["Type"];
            foreach (var line in Lines)
            {
                Lines.Add(new PhoneLineJson(line));
            }
        }
        [DataMember]
        public bool isConnected { get; set; }
        public override string ToString()
        {
          try
          {
            var serialzer = new DataContractJsonSerializer(this.GetType());
            var ms = new MemoryStream();           

            serialzer.WriteObject(ms, this);
            return Encoding.UTF8.GetString(ms.ToArray());
      }catch (System.Exception e) {
        string s = "Can not serialise object " + this.GetType().Name + "!";
        Log.Instance.WriteNew(new System.Exception( s,e));
        return s;
      }
    }
  }
}
