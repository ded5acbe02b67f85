/*
 * A sending device implements one call that sends a message to a number and returns a string.
 */
using Calbevan.Tray.Common;

namespace Calbevan.Tray.Sms.Common.Interfaces
{
    public interface ISenderDevice
    {
        string SendMessage(DeviceSettings device, string Message, string PhoneNumber,bool hasMultiPart);
    }
}
