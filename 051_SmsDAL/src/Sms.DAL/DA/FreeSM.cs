/*
 * Entity Framework entity for one SMS record, holding its columns, the foreign keys SMSServiceID
 * and SMSTextID, and virtual navigation properties to the matching SMSService and SMSText rows.
 * ToString prints a short summary, and the partial class lets other parts add members.
 */
namespace Sms.DAL {
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Data.EntityClient;
    
    public partial class FreeSM
    {
        
        public int id { get; set; }

        public int SMSServiceID { get; set; }

        public Nullable<int> SMSTextID { get; set; }

        public string Part { get; set; }

        public string SMSNumber { get; set; }

        public Nullable<bool> Delivery { get; set; }

        public string DeliveryTime { get; set; }

        public string SentTime { get; set; }

        public string MobileNum { get; set; }

        public string SentDate { get; set; }

        public Nullable<byte> RemType { get; set; }

        public Nullable<int> ScheduleID { get; set; }

        public string OperationCode { get; set; }

        public string DeviceType { get; set; }

        public Nullable<int> PersonID { get; set; }

        public Nullable<long> VoiceID { get; set; }

        public string SMSText { get; set; }
    
        public virtual SMSService SMSService { get; set; }

        /// <summary>
        /// Named SMSText1 because the string property SMSText already uses that name in this class.
        /// </summary>
        public virtual SMSText SMSText1 { get; set; }

        public override string ToString()
        {
            // The Text field shows the SMSTextID number, and smstext shows the related entity's
            // own ToString; null values print as empty.
            return String.Format("FreeSM[id: {0} Text: {1} smsnumber: {2} mobile: {3} person: {4} smstext: {5}]",
                this.id, this.SMSTextID, this.SMSNumber, this.MobileNum,this.PersonID,this.SMSText1);
        }
    }
    
}
