// Missing in the first commit: the COM class of one caller-ID box that CallerIDDeviceCollection holds (shape of the
// service's Calbevan.Tray.Service.CallerID.Data.CallerIDDevice).
using System.Runtime.InteropServices;

namespace Calbevan.Tray.Interop.CallerID.ActiveX
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CallerIDDevice
    {
        public string SerialNumber { get; set; }
        public EnDeviceType Type { get; set; }
        public PhoneLineCollection Lines { get; set; }
    }
}
