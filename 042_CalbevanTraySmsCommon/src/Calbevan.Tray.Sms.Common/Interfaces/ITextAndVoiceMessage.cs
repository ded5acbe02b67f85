/*
 * Read-write shape of a sent or received text or voice message: recipient name and mobile number,
 * text, date and time kept as strings, send and delivery status, and optional links to a person,
 * schedule, reference, service, text and voice record. Several codes have a matching ...Desc
 * string that carries their display text.
 */
using System;

namespace Calbevan.Tray.Sms.Common
{
    public interface ITextAndVoiceMessage
    {
        bool Checked { get; set; }

        bool DeliveryStatus { get; set; }

        string DeliveryTime { get; set; }

        int ID { get; set; }

        string LName { get; set; }

        string MessageText { get; set; }

        string MobileNum { get; set; }

        string Name { get; set; }

        int? PersonID { get; set; }

        long? RefrenceID { get; set; }

        long? ScheduleID { get; set; }

        string SendDeviceType { get; set; }

        string SendDeviceTypeDesc { get; set; }

        string SendOrRecieveDate { get; set; }

        string SendOrRecieveTime { get; set; }

        string ServiceResultID { get; set; }

        int? SMSServiceID { get; set; }

        int? SMSTextID { get; set; }

        /// <summary>
        /// Nullable, so the status has three states: true, false or not set.
        /// </summary>
        bool? Status { get; set; }

        string StatusDesc { get; set; }

        int? Type { get; set; }

        string TypeDesc { get; set; }

        long? VoiceID { get; set; }
    }
}
