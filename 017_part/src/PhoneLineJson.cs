/*
 * Copies a phone line into a data-contract object, either from another line or from a dictionary
 * of its values keyed by member name, so it can be written out as JSON. ToString serializes the
 * object. On failure it logs the error and returns a message instead.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Calbevan.Feature.Base.CallerID;
using Calbevan.Loger;

namespace Calbevan.Feature.CallerID.Define
{
    [DataContract]
    public class PhoneLineJson : PhoneLineBase
    {
        public PhoneLineJson(PhoneLineBase line) {
            // Each of these ten values is copied directly from the source line.
            this.TelCityCode = line.TelCityCode;
            this.TelDate     = line.TelDate;
            this.telDuration = line.telDuration;
            this.TelFullPhone= line.TelFullPhone;
            this.TelLocalLineNumber=line.TelLocalLineNumber;
            this.TelPhone    = line.TelPhone;
            this.TelPublicLineNumber = line.TelPublicLineNumber;
            this.TelRing     = line.TelRing;
            this.TelSave     = line.TelSave;
            this.TelState    = line.TelState;
        }
        /// <summary>
        /// Every key must exist. Numbers must be boxed as int, because a boxed long throws
        /// InvalidCastException. The two enum values may be boxed as the enum or as its underlying
        /// integer type.
        /// </summary>
        public PhoneLineJson(Dictionary<string,object> line) {
            this.TelCityCode = (string)line["TelCityCode"];
            this.TelDate     = (string)line["TelDate"];
            this.telDuration = (int)line["telDuration"];
            this.TelFullPhone= (string)line["TelFullPhone"];
            this.TelLocalLineNumber = (int)line["TelLocalLineNumber"];
            this.TelPhone    = (string)line["TelPhone"];
            this.TelPublicLineNumber = (int)line["TelPublicLineNumber"];
            this.TelRing     = (int)line["TelRing"];
            this.TelSave     = (enSaveState)line["TelSave"];
            this.TelState    = (enLineState)line["TelState"];
        }
        public override string ToString()
        {
            try
            {
                var serialzer = new DataContractJsonSerializer(this.GetType());
                var ms = new MemoryStream();

                serialzer.WriteObject(ms, this);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (System.Exception e)
            {
                string s = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new System.Exception(s, e));
                return s;
            }
        }
    }
}
