/*
 * Records one incoming message: service id, user, sender mobile, date and time strings, text,
 * validity and read flags, device type and optional person. It also holds references to its
 * SMSService and to its SentSM reply.
 */
using System;

namespace Calbevan.Tray.Sms.DAL
{
    public class RecivedSM
    {
        public int ID { get; set; }
        public Nullable<int> SMSServiceID { get; set; }
        public string UserName { get; set; }
        public string Mobilenum { get; set; }
        public string Reciveddate { get; set; }
        public string Recivedtime { get; set; }
        public string Textmessage { get; set; }
        public Nullable<bool> valid { get; set; }
        public Nullable<bool> ReadStatus { get; set; }
        public string DeviceType { get; set; }
        public Nullable<int> PersonID { get; set; }
    
        public virtual SMSService SMSService { get; set; }
        public virtual SentSM SentSM { get; set; }
    }
}
