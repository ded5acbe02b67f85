/*
 * Describes a scheduled message job and its recipients. SMSScheduling keeps the text id, dates,
 * enable flag, timing options and last send time. Each SMSSchedulingMobileList row ties one mobile
 * number, and optionally a person, to a job through ScheduleID.
 */
using System;
using System.Collections.Generic;

namespace Calbevan.Tray.Sms.DAL
{
    public class SMSScheduling
    {
        /// <summary>
        /// Starts the recipient list empty so recipients can be added directly.
        /// </summary>
        public SMSScheduling()
        {
            this.SMSSchedulingMobileLists = new HashSet<SMSSchedulingMobileList>();
        }
    
        public int TextID { get; set; }
        /// <summary>
        /// InsertDate is not nullable, so an unset value reads as DateTime.MinValue; the other
        /// dates are nullable and stay null until set.
        /// </summary>
        public System.DateTime InsertDate { get; set; }
        public Nullable<System.DateTime> SendDate { get; set; }
        public Nullable<System.DateTime> ExpirationDate { get; set; }
        public Nullable<byte> SendStatus { get; set; }
        public int Schedule_ID { get; set; }
        public string DeviceType { get; set; }
        public Nullable<bool> Enabled { get; set; }
        public Nullable<int> SendTime { get; set; }
        public Nullable<byte> RandomDelay { get; set; }
        public Nullable<byte> Type { get; set; }
        public Nullable<byte> Interval { get; set; }
        public Nullable<long> DaysOfWeekOrMonth { get; set; }
        public Nullable<System.DateTime> LastSendDateTime { get; set; }
        public Nullable<byte> MessageType { get; set; }
    
        public virtual ICollection<SMSSchedulingMobileList> SMSSchedulingMobileLists { get; set; }
    }
}

namespace Calbevan.Tray.Sms.DAL
{
    public class SMSSchedulingMobileList
    {
        public int ID { get; set; }
        public int ScheduleID { get; set; }
        public string MobileNumber { get; set; }
        public Nullable<int> PersonID { get; set; }
    
        public virtual SMSScheduling SMSScheduling { get; set; }
    }
}
