/*
 * Records one service session with start and end date and time strings and a device type, and owns
 * collections of RecivedSM and FreeSM rows.
 */
using System.Collections.Generic;

namespace Calbevan.Tray.Sms.DAL
{
    public class SMSService
    {
        public SMSService()
        {
            // Both collections start empty, so neither is null on a new instance.
            this.RecivedSMS = new HashSet<RecivedSM>();
            this.FreeSMS = new HashSet<FreeSM>();
        }
    
        public int ID { get; set; }
        public string Sdate { get; set; }
        public string Stime { get; set; }
        public string Edate { get; set; }
        public string Etime { get; set; }
        public string DeviceType { get; set; }
    
        public virtual ICollection<RecivedSM> RecivedSMS { get; set; }
        public virtual ICollection<FreeSM> FreeSMS { get; set; }
    }
}
