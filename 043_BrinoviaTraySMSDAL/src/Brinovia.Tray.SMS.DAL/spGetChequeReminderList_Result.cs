/*
 * Holds one row of a cheque reminder list: message text and device type, row code, person code and
 * fullname, mobile, cheque id and date, bank name and branch, account id and a nullable decimal
 * Cost.
 */
using System;


namespace Calbevan.Tray.Sms.DAL
{
    
    public class spGetChequeReminderList_Result
    {
        public string ChequeText { get; set; }
        public string DeviceType { get; set; }
        public int code { get; set; }
        public int PerInfCode { get; set; }
        public string fullname { get; set; }
        public string Mobile { get; set; }
        public string ChequeID { get; set; }
        public string ChequeDate { get; set; }
        public string BankName { get; set; }
        public string BankBranch { get; set; }
        public string AccountID { get; set; }
        public Nullable<decimal> Cost { get; set; }
    }
}
