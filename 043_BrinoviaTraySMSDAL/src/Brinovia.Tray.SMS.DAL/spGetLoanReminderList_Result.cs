/*
 * Holds one row of a loan reminder list. It carries message text and device type, row and person
 * codes, Prifix, names, fullname, mobile, ComName, BrthDay, RemainPrd and AccStatus, and the
 * loan's type, detail type, cost, code, date and number.
 */
using System;


namespace Calbevan.Tray.Sms.DAL
{
    public class spGetLoanReminderList_Result
    {
        public string LoanText { get; set; }
        public string DeviceType { get; set; }
        public int code { get; set; }
        public int PerInfCode { get; set; }
        public string Prifix { get; set; }
        public string Name { get; set; }
        public string LName { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// LoanType is a byte while LoanDetailType is an int.
        /// </summary>
        public byte LoanType { get; set; }
        public Nullable<decimal> Cost { get; set; }
        public int LoanCode { get; set; }

        public string fullname { get; set; }
        public int LoanDetailType { get; set; }
        public string LoanDate { get; set; }
        public int LoanNum { get; set; }
        public string BrthDay { get; set; }
        public Nullable<decimal> RemainPrd { get; set; }
        public string AccStatus { get; set; }
        public string ComName { get; set; }
    }
}
