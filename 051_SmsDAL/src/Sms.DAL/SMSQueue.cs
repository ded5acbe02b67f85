/*
 * Holds one queued outgoing SMS row: the target number, optional service, text and schedule ids,
 * status fields and a link to its SMSText.
 */
namespace Sms.DAL
{
    using System;
    
    public class SMSQueue
    {
        public int id { get; set; }
        public Nullable<int> SMSServiceID { get; set; }
        public Nullable<int> SMSTextID { get; set; }
        public string MobileNum { get; set; }
        /// <summary>
        /// Kept as a string, like InsertDate, so any date parsing happens outside this class.
        /// </summary>
        public string SendTime { get; set; }
        public Nullable<bool> ErrorBit { get; set; }
        public Nullable<int> ScheduleID { get; set; }
        public Nullable<byte> RemType { get; set; }
        public Nullable<byte> SMSStatus { get; set; }
        public string DeviceType { get; set; }
        public Nullable<int> PersonID { get; set; }
        public string InsertDate { get; set; }
        public Nullable<long> VoiceID { get; set; }
    
        public virtual SMSText SMSText { get; set; }
    }
}
