/*
 * Describes one service window by start and end date and time strings and a device type, and
 * collects the received and free messages that go with it.
 */
namespace Sms.DAL
{
    #region

    using System.Collections.Generic;

    #endregion

    public class SMSService
    {
        #region Constructors

        public SMSService()
        {
            // Both sets start empty, so the two collections are not null on a new instance.
            RecivedSMS = new HashSet<RecivedSM>();
            FreeSMS = new HashSet<FreeSM>();
        }

        #endregion

        #region Public Properties

        public int ID { get; set; }

        public string Sdate { get; set; }

        public string Stime { get; set; }

        public string Edate { get; set; }

        public string Etime { get; set; }

        public string DeviceType { get; set; }

        public virtual ICollection<RecivedSM> RecivedSMS { get; set; }

        public virtual ICollection<FreeSM> FreeSMS { get; set; }

        #endregion
    }
}
