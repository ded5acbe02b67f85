/*
 * Records one participant entry for a match by MatchID: a date string, mobile number, text and a
 * nullable Winner flag.
 */
namespace Sms.DAL
{
    public class SMSMatchParticipant
    {
        public int ID { get; set; }
        public int MatchID { get; set; }
        public string Date { get; set; }
        public string MobileNumber { get; set; }
        public string Text { get; set; }
        public bool? Winner { get; set; }
        public int? PersonID { get; set; }
    
        public virtual SMSMatch SMSMatch { get; set; }
    }
}
