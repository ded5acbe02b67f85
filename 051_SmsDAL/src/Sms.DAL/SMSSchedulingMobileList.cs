/*
 * Links one mobile number, and optionally a person, to a schedule through ScheduleID and its
 * navigation property.
 */
namespace Sms.DAL
{
    using System;
    
    public class SMSSchedulingMobileList
    {
        public int ID { get; set; }
        public int ScheduleID { get; set; }
        public string MobileNumber { get; set; }
        public Nullable<int> PersonID { get; set; }
    
        public virtual SMSScheduling SMSScheduling { get; set; }
    }
}
