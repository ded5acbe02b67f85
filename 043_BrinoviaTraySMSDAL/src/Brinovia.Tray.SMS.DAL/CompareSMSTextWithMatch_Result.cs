// Copied from 051 (src/DAL/Sms.DAL/CompareSMSTextWithMatch_Result.cs), the Payamak copy of this model; 043 lacks it.
using System;

namespace Calbevan.Tray.Sms.DAL
{
    /// <summary>
    /// A plain property bag with no logic of its own, so nothing here checks, parses or converts
    /// any value it holds.
    /// </summary>
    public class CompareSMSTextWithMatch_Result
    {
        public int ID { get; set; }
        public byte Type { get; set; }
        public string Question { get; set; }
        /// <summary>
        /// StartDate and EndDate are kept as strings, so any parsing or date comparison is left to
        /// the caller.
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public byte LotteryTime { get; set; }
        public byte LotteryType { get; set; }
        /// <summary>
        /// LotteryMode, Precent and RepeatPoll are nullable, so callers must handle a missing
        /// value, unlike the plain byte and int members.
        /// </summary>
        public byte? LotteryMode { get; set; }
        public int? Precent { get; set; }
        public int NumberOfWinner { get; set; }
        public string SMSTextForWinner { get; set; }
        public string AnswerSMSText { get; set; }
        public Nullable<bool> RepeatPoll { get; set; }
        public bool OnlineService { get; set; }
        public string DeviceType { get; set; }
    }
}
