using Calbevan.Tray.Common;
using Calbevan.Tray.Common.Classes;
using Calbevan.Tray.Common.Storage.Records;

namespace Calbevan.Tray.sms
{
    /// <summary> config.GetUniqueID() of ClientSms: the UniqueID of a device of this service in the device-ID registry, the one
    /// CalbevanServiceDuplex connects it under (ClientSms takes only the devices whose ServiceLocation is this machine) </summary>
    internal static class DeviceSettingsExtensions
    {
        public static RecordDeviceID GetUniqueID(this DeviceSettings device) => Tools.Device.GetUniqueID(device.DeviceID);
    }
}
