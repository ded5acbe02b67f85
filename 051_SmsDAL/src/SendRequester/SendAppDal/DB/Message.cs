/*
 * Plain data class for one SMS message: its text, phone number, insert and expiration dates, plus
 * nullable send date, send status, delivery state and person id.
 */
namespace Sms.DAL
{
    using System;
    
    public class Message
    {
        public long MessageID { get; set; }
        public int OperationTypeID { get; set; }
        public string Text { get; set; }
        public string PhoneNumber { get; set; }
        public System.DateTime InsertDate { get; set; }
        public System.DateTime ExpirationDate { get; set; }
        public Nullable<System.DateTime> SendDate { get; set; }
        public Nullable<byte> SendStatus { get; set; }
        public Nullable<bool> DeliveryState { get; set; }
        public string DeviceType { get; set; }
        public Nullable<int> PersonID { get; set; }
    
        /// <summary>
        /// Virtual reference to the related operation type, kept beside the plain OperationTypeID
        /// number.
        /// </summary>
        public virtual OperatinType OperatinType { get; set; }
    }
}
