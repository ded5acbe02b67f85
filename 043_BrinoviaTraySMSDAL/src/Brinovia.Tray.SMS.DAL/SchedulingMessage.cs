/*
 * Extends SMSScheduling with a Checked flag, message text, an optional person and a single mobile
 * number.
 */
namespace Calbevan.Tray.Sms.DAL
{
    public class SchedulingMessage : SMSScheduling
    {
        public bool Checked { get; set; }
        public string MessageText { get; set; }
        public int? PersonID { get; set; }
        public string MobileNum { get; set; }
    }
}
