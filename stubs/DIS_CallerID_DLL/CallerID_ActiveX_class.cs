// Stand-in for the Danjeh "DIS" caller-ID ActiveX (DIS_CallerID_DLL.CallerID_ActiveX_class), which can't be had.
// Box n is the device file "DIS_CallerID.<n>" (n = 1, 2, ...; see DeviceFile.cs). Each line in it is one message of the
// box as Read_Buffer hands it on: "L<line>CID:<number>@", "L<line>Ring:<count>@", "L<line>Offhook@", "L<line>Onhook@", "Connect".
using System.IO;

namespace DIS_CallerID_DLL
{
    public class CallerID_ActiveX_class
    {
        private string devicePath;
        private long readPosition;
        private bool enabled;

        /// <summary> Number of boxes plugged in: the files DIS_CallerID.1, DIS_CallerID.2, ... that exist </summary>
        public int Total_Devices()
        {
            int count = 0;
            while (File.Exists(DeviceFile.PathOf("DIS_CallerID." + (count + 1))))
                count++;
            return count;
        }

        public void Select_Device(ref byte deviceNumber)
        {
            devicePath = DeviceFile.PathOf("DIS_CallerID." + deviceNumber);
            readPosition = 0;
        }

        /// <summary> Starts reading the selected box; false when it is not plugged in </summary>
        public bool Enable_CallerID()
        {
            enabled = devicePath != null && File.Exists(devicePath);
            return enabled;
        }

        public void Disable_CallerID()
        {
            enabled = false;
        }

        /// <summary> The next message of the selected box, or "" when there is none </summary>
        public string Read_Buffer()
        {
            return enabled ? DeviceFile.ReadLine(devicePath, ref readPosition) ?? "" : "";
        }
    }
}
