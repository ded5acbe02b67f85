/*
 * Holds account and messaging figures as data-contract properties: prices, charge, credit, role,
 * user id, expiry and result. ToString renders them as JSON. Every property is marked DataMember,
 * so all twelve appear in the output. DateExpire travels as a string and is neither parsed nor
 * checked here.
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
    public class DataCommunicationInfoItem
    {
        [DataMember]
        public int RemaindayToExpire { get; set; }
        [DataMember]
        public long SendMessagePrice { get; set; }
        [DataMember]
        public long ReciveMessagePrice { get; set; }
        [DataMember]
        public long Charge { get; set; }
        [DataMember]
        public string Mssageinfo { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public long Credit { get; set; }
        [DataMember]
        public int Role { get; set; }
        [DataMember]
        public int UserId{ get; set; }
        [DataMember]
        public string DateExpire { get; set; }
        [DataMember]
        public string SmsNumber { get; set; }
        [DataMember]
        public int Result { get; set; }

        public override string ToString()
        {
            try
            {
                // The serializer is built from GetType(), so an instance of a derived type is
                // serialized by its runtime type's contract, not only by this class's members.
                DataContractJsonSerializer json = new DataContractJsonSerializer(GetType());
                MemoryStream stream = new MemoryStream();
                json.WriteObject(stream, this);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (Exception ex)
            {
                string serr = "Can not serialise object " + GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(serr, ex));
                return serr;
            }
        }
    }
}
