/*
 * Records the reply sent for a received message, keyed by RecivedSMSID. It holds the send time,
 * delivery flag and stamps, request type, response, sender number and a part string.
 */
using System;

namespace Calbevan.Tray.Sms.DAL
{ 
    public class SentSM
    {
        public int RecivedSMSID { get; set; }
        
        public string Senttime { get; set; }

        public Nullable<bool> Delivery { get; set; }
        public string Deliverydate { get; set; }
        public string Deliverytime { get; set; }
        public string Typerequest { get; set; }
        public string Response { get; set; }

        public string SMSNumber { get; set; }
        public string Part { get; set; }

        public virtual RecivedSM RecivedSM { get; set; }
    }
}
