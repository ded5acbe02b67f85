/*
 * Describes one SMS match: its question, start and end dates held as strings, lottery settings,
 * winner count and reply texts, plus three collections of linked rows whose classes refer back to
 * it by MatchID.
 */
using System.Collections.Generic;

namespace Sms.DAL
{
    public class SMSMatch
    {
        public SMSMatch()
        {
            // Each collection starts as an empty HashSet, so a new match can take added rows
            // without a null check.
            this.SMSMatchLists = new HashSet<SMSMatchList>();
            this.SMSMatchParticipants = new HashSet<SMSMatchParticipant>();
            this.SMSSelectionMatches = new HashSet<SMSSelectionMatch>();
        }

        public int ID { get; set; }
        public byte Type { get; set; }
        public string Question { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public byte LotteryTime { get; set; }
        public byte LotteryType { get; set; }
        public byte? LotteryMode { get; set; }
        public int? Precent { get; set; }
        public int NumberOfWinner { get; set; }
        public string SMSTextForWinner { get; set; }
        public string AnswerSMSText { get; set; }
        public bool? RepeatPoll { get; set; }
        public bool OnlineService { get; set; }
        public string DeviceType { get; set; }
    
        public virtual ICollection<SMSMatchList> SMSMatchLists { get; set; }
        public virtual ICollection<SMSMatchParticipant> SMSMatchParticipants { get; set; }
        public virtual ICollection<SMSSelectionMatch> SMSSelectionMatches { get; set; }
    }
}
