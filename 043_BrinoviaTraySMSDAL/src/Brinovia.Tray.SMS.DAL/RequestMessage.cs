/*
 * Flattens a received message and its reply into one row: received id, optional person and names,
 * mobile, received date, time and text, request type, and sent time and text.
 */
namespace Calbevan.Tray.Sms.DAL
{
    public class RequestMessage
    {
        public int RecivedSMSID { get; set; }
        public int? PersonID { get; set; }
        public string Name { get; set; }
        public string LName { get; set; }
        public string FullName { get; set; }
        public string Mobile { get; set; }

        public string Reciveddate { get; set; }
        public string Recivedtime { get; set; }
        public string RecivedMessage { get; set; }
        public string RequestType { get; set; }

        public string Senttime { get; set; }
        public string SentMessage { get; set; }
    }
}
