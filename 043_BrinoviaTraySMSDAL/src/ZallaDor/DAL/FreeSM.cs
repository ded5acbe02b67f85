/*
 * An entity mapped to the FreeSMS table. Its key is id under EF's case-insensitive Id convention,
 * and dates and times are kept as strings exactly as the database stores them.
 */
namespace Calbevan.Tray.Sms.DAL
{
    using System;
    
    public class FreeSM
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
        /// <summary>
        /// A plain text column, separate from the SMSText1 navigation that follows SMSTextID, so a
        /// row can carry text here while SMSTextID is null.
        /// </summary>
        public string SMSText { get; set; }
    
        public virtual SMSService SMSService { get; set; }
        public virtual SMSText SMSText1 { get; set; }
    }
}
