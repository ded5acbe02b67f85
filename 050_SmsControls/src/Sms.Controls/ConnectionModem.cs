// Missing from the first commit: what Sms.Design (047) reads of the modem connection: the value a device choice holds
// when the GSM modem has an error (the scheduled sending then does nothing).
namespace Sms.Controls
{
    public static class ConnectionModem
    {
        public const string ERROR_GSM_MODEM = "ERROR_GSM_MODEM";
    }
}
