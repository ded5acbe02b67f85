/*
 * Holds one row of a birthday reminder list: message text, device type, account status, person
 * code, names, mobile, Prifix, BrthDay and a nullable RemainPrd.
 */
using System;


namespace Calbevan.Tray.Sms.DAL
{
    
    public class spGetBirthdayReminderList_Result
    {
        public string BirthDayText { get; set; }
        public string DeviceType { get; set; }
        public string AccStatus { get; set; }
        public int code { get; set; }
        public string Name { get; set; }
        public string LName { get; set; }
        public string Mobile { get; set; }
        public string Prifix { get; set; }
        public string BrthDay { get; set; }
        public Nullable<decimal> RemainPrd { get; set; }
    }
}
