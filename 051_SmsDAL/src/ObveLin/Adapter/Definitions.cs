// The message kinds, delete modes and event handlers of the SMS_BAN adapters (SMSBan, smsBanInbox, NorleRiaMessage*), which
// no first-commit file holds: written from their users. A message type is the box's text with '_' for ' '; a status and a
// delete mode are the numbers of 3GPP TS 23.040 (TP-Status 0 = delivered) and of AT+CMGD.
namespace Sms.DAL.ObveLin.Adapter
{
    public enum enMessageType { NONE, SMS_RECEIVED, SMS_STATUS_REPORT }

    public enum enStatusType { Error = -1, Delivered = 0 }

    public enum norleRiaMessageDeleteType { ReadedAndSendedMessages = 2, ReadedAndSendedAndNotSendedMessages = 3, All = 4 }

    public delegate void NorleRiaNewDeliveryReportEventHandler(object sender, NorleRiaNewDeliveryReportEventArgs e);

    public delegate void NorleRiaNewUSSDReceivedEventhandler(object sender, NorleRiaNewUSSDReceivedEventArgs e);
}
