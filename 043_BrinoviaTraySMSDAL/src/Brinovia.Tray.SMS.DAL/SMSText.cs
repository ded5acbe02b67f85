/*
 * Holds one stored message body by id; FreeSM and SMSQueue rows refer to it, and both
 * back-collections start empty.
 */
using System.Collections.Generic;

namespace Calbevan.Tray.Sms.DAL
{
    public class SMSText
    {
        public SMSText()
        {
            this.FreeSMS = new HashSet<FreeSM>();
            this.SMSQueues = new HashSet<SMSQueue>();
        }
    
        public int id { get; set; }
        public string Message { get; set; }
    
        public virtual ICollection<FreeSM> FreeSMS { get; set; }
        public virtual ICollection<SMSQueue> SMSQueues { get; set; }
    }
}
