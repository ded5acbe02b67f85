/*
 * Names a group of message templates and owns its SMSTemplate rows, with the collection started
 * empty; FLGMHK is a nullable int.
 */
using System;
using System.Collections.Generic;

namespace Calbevan.Tray.Sms.DAL
{
    public class SMSTemplateGroup
    {
        public SMSTemplateGroup()
        {
            this.SMSTemplates = new HashSet<SMSTemplate>();
        }
    
        public int ID { get; set; }
        public string Name { get; set; }
        public Nullable<int> FLGMHK { get; set; }
    
        public virtual ICollection<SMSTemplate> SMSTemplates { get; set; }
    }
}
