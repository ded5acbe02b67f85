/*
 * Models an SMS contest or poll. An SMSMatch holds the question, date range, lottery settings,
 * winner count and reply texts, and owns three child lists. SMSMatchList rows hold mobile numbers
 * tied to a match. SMSMatchParticipant rows record each entry with its date, text and winner flag.
 * SMSSelectionMatch rows hold answer choices. Each child points back to its match through MatchID
 * and its SMSMatch reference.
 */
using System;
using System.Collections.Generic;

namespace Calbevan.Tray.Sms.DAL
{
    public class SMSMatch
    {
        /// <summary>
        /// All three collections start as empty HashSets so children can be added without a null
        /// check; the child types do not override Equals, so the sets only reject the same instance
        /// twice.
        /// </summary>
        public SMSMatch()
        {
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
        public Nullable<byte> LotteryMode { get; set; }
        public Nullable<int> Precent { get; set; }
        public int NumberOfWinner { get; set; }
        public string SMSTextForWinner { get; set; }
        public string AnswerSMSText { get; set; }
        public Nullable<bool> RepeatPoll { get; set; }
        public bool OnlineService { get; set; }
        public string DeviceType { get; set; }
    
        public virtual ICollection<SMSMatchList> SMSMatchLists { get; set; }
        public virtual ICollection<SMSMatchParticipant> SMSMatchParticipants { get; set; }
        public virtual ICollection<SMSSelectionMatch> SMSSelectionMatches { get; set; }
    }

}

namespace Calbevan.Tray.Sms.DAL
{
    public class SMSMatchList
    {
        public int ID { get; set; }
        public int MatchID { get; set; }
        public byte Type { get; set; }
        public string MobileNumber { get; set; }
        public Nullable<int> PersonID { get; set; }
    
        public virtual SMSMatch SMSMatch { get; set; }
    }

}

namespace Calbevan.Tray.Sms.DAL
{
    public class SMSMatchParticipant
    {
        public int ID { get; set; }
        public int MatchID { get; set; }
        public string Date { get; set; }
        public string MobileNumber { get; set; }
        public string Text { get; set; }
        public Nullable<bool> Winner { get; set; }
        public Nullable<int> PersonID { get; set; }
    
        public virtual SMSMatch SMSMatch { get; set; }
    }
}
