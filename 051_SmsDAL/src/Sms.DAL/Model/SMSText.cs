/*
 * Holds one stored message text and the FreeSM and SMSQueue records linked to it, with a readable
 * one-line form.
 */
using System.Collections.Generic;

namespace Sms.DAL
{
    public partial class SMSText
    {
        public SMSText()
        {
            // Both collections start empty, never null.
            this.FreeSMS = new HashSet<FreeSM>();
            this.SMSQueues = new HashSet<SMSQueue>();
        }

        public int id { get; set; }
        public string Message { get; set; }

        public virtual ICollection<FreeSM> FreeSMS { get; set; }
        public virtual ICollection<SMSQueue> SMSQueues { get; set; }

        public override string ToString()
        {
            // Writes the id in brackets, a tab, then the message, so id 7 with "Hi" gives
            // "[7]\tHi".
            return string.Format("[{0}]\t{1}", this.id , this.Message);
        }

    }
}
