/*
 * Holds one answer choice of a match, tied by MatchID; Correct is nullable, so it can stay unset.
 */
using System;

namespace Calbevan.Tray.Sms.DAL
{
    public class SMSSelectionMatch
    {
        public int ID { get; set; }
        public int MatchID { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public Nullable<bool> Correct { get; set; }
    
        public virtual SMSMatch SMSMatch { get; set; }
    }
}
