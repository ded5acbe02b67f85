/*
 * Wraps a device result object as a scale record for the data-contract JSON serializer. The
 * constructor keeps the result in RawData, and Version, Name, StoreName and Model cast it back to
 * that type on each read, giving null when RawData is null. ToString returns UTF-8 JSON of the
 * record, or logs and returns a hand-built text of the same fields if serialization throws.
 */
using SolriVel;
using Calbevan.Loger;
using Calbevan.Feature.Base;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Runtime.Serialization;

namespace Calbevan.Feature.Scale.Calbevan.Requires
{

    [DataContract]
    public class ScaleDetail : IScaleDetail
    {
        private string _mac = "";

        public ScaleDetail()
        {
        }

        public ScaleDetail(SolriVel.SolriVel result)
        {
            RawData = result;
            this.SetMac();
        }

        private void SetMac()
        {
            _ = RawData;
        }

        [DataMember]
        public string Version =>
            $"{((SolriVel.SolriVel) this.RawData)?.Version},{((SolriVel.SolriVel) this.RawData)?.Version1},{((SolriVel.SolriVel) this.RawData)?.Version2}";

        [DataMember]
        public string Name => ((SolriVel.SolriVel) this.RawData)?.ModelName;

        [DataMember]
        public string StoreName => ((SolriVel.SolriVel) this.RawData)?.ShopName;

        [DataMember]
        public string Status => "";

        [DataMember]
        public string Mac
        {
            get => _mac;
            // Strips dashes and uppercases, so "aa-bb-cc" is stored as "AABBCC"; a null value
            // throws.
            internal set => this._mac = value.Replace("-", "").ToUpper();
        }

        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string StoreCode => "";

        [DataMember]
        public string Group => "";

        [DataMember]
        public int Port { get; set; }

        /// <summary>
        /// Not a data member, so it is left out of the JSON.
        /// </summary>
        public object RawData { get; set; }

        /// <summary>
        /// Starts as IPAddress.None rather than null, and is not serialized.
        /// </summary>
        public IPAddress IP { get; set; } = IPAddress.None;

        public string Model => ((SolriVel.SolriVel) this.RawData)?.ModelName;

        public override string ToString()
        {
            try
            {
                var aJsSer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(this.GetType());
                var ms = new MemoryStream();
                aJsSer.WriteObject(ms, this);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (Exception ex)
            {
                // The same text is both logged and returned to the caller.
                var log = $"Can not serialise object {(object) GetType().Name}!{{Version="+ Version + ",Group=" + Group + "," + string.Format("ID={0},", (object)ID) + (object)this.IP + "," + this.Mac + "," + this.Model + "," + this.Name + "," + string.Format("{0},", (object)this.Port) + this.Status + "," + this.StoreName + ",}";
                Log.Instance.WriteNew(new Exception(log, ex));
                return log;
            }
        }
    }
}
