/*
 * Ties one mobile number, with an optional PersonID, to the match given by MatchID and SMSMatch.
 */
namespace Sms.DAL
{
    public class SMSMatchList
    {
        public int ID { get; set; }
        public int MatchID { get; set; }
        public byte Type { get; set; }
        public string MobileNumber { get; set; }
        public int? PersonID { get; set; }
    
        public virtual SMSMatch SMSMatch { get; set; }
    }
}
