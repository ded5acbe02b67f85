/*
 * Holds one titled message template text, assigned to an SMSTemplateGroup by GroupID, plus the
 * nullable idmhk.
 */
using System;

namespace Calbevan.Tray.Sms.DAL
{
    public class SMSTemplate
    {
        public int ID { get; set; }
        public int GroupID { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public Nullable<int> idmhk { get; set; }
    
        public virtual SMSTemplateGroup SMSTemplateGroup { get; set; }
    }
}
