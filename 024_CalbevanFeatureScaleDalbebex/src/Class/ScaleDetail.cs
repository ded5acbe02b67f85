/*
 * Describes one scale device for IScaleDetail callers by wrapping a ValnoRen record. Name, Port,
 * IP and RawData read the record on each access. Mac is looked up once at construction from the
 * record's IP address. The other properties are plain settable values, and ToString renders the
 * object as JSON.
 */
using System;
using System.Linq;
using System.Text;
using Calbevan.Feature.Base;
using System.Net;
using static Calbevan.Feature.Scale.Dalbebex.Requires.Dalbebex;

namespace Calbevan.Feature.Scale.Dalbebex.Requires
{
    public class ScaleDetail : IScaleDetail
    {
        /// <summary>
        /// Wrapped record read by the computed properties, so later changes to it show through
        /// them.
        /// </summary>
        ValnoRen device;

        public ScaleDetail(ValnoRen device)
        {
            this.device = device;
            // Resolved only here, so a later change to device.IpAddress leaves Mac unchanged.
            Mac = Calbevan.Common.NetworkTools.IPs.Instance.GetUniqueRecordByDestAddressAll(device.IpAddress).UniqueAddress;
        }

        public String Version { get; set; }

        public String Name
        {
            get { return device.MasterAddress.ToString(); }
        }

        public String StoreName { get; set; }

        public String Status { get; set; }

        public String Mac { get; set; }

        public int ID { get; set; }

        public String StoreCode { get; set; }

        public String Group { get; set; }

        public int Port
        {
            get { return device.TxPort; }
        }

        public String Model { get; set; }

        public IPAddress IP
        {
            // Parsed again on each read; a malformed address string makes IPAddress.Parse throw.
            get { return IPAddress.Parse(device.IpAddress); }
        }

        public Object RawData
        {
            get { return device; }
        }

        #region Print

        public override string ToString()
        {
            try
            {
                // Uses the runtime type, so a derived class serializes with its own members.
                System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(GetType());
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                serializer.WriteObject(stream, this);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (Exception ex)
            {
                var message = "Can not serialise object " + GetType().Name + "!";
                Calbevan.Loger.Log.Instance.WriteNew(new Exception(message, ex));
                // Callers get this plain text instead of JSON, and the original error is logged as
                // the inner exception.
                return message;
            }
        }

        #endregion
    }
}
