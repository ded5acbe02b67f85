/*
 * A message row entity. MessageID is the key by EF's <ClassName>ID convention, and because
 * OperationTypeID matches OperatinType's key name, EF uses it as the required foreign key behind
 * OperatinType.
 */
using System;

namespace Calbevan.Tray.Sms.DAL
{
    public class Message
    {
        public long MessageID { get; set; }
        public int OperationTypeID { get; set; }
        public string Text { get; set; }
        public string PhoneNumber { get; set; }
        public DateTime InsertDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public DateTime? SendDate { get; set; }
        public byte? SendStatus { get; set; }
        public bool? DeliveryState { get; set; }
        public string DeviceType { get; set; }
        public int? PersonID { get; set; }
        public virtual OperatinType OperatinType { get; set; }
    }
}
