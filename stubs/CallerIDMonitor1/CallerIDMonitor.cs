// Stand-in for the old Danjeh caller-ID OCX "CallerIDMonitor" (CLSID E5BE5A75-1C22-48C2-BB40-292D29F0B6AE), which can't be had.
// Box n is the device file "CallerIDMonitor.<n>" (see ../DIS_CallerID_DLL/DeviceFile.cs). Each line "<line>,<text>" in it
// is one CallerIDDetect event of the selected box while EnableOcx is on; text is a number, "Offhook" or "Onhook".
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace CallerIDMonitor1
{
    public delegate void __CallerIDMonitor_CallerIDDetectEventHandler([In, Out] ref byte Line, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Number);

    [ComImport, Guid("A4F4C1E2-5B0D-4D4B-9B57-2C8E6F1D7A10"), CoClass(typeof(CallerIDMonitorClass))]
    public interface CallerIDMonitor
    {
        byte Selected_Device { set; }
        bool EnableOcx { get; set; }
        int Total_Devices { get; }
        event __CallerIDMonitor_CallerIDDetectEventHandler CallerIDDetect;
    }

    [Guid("E5BE5A75-1C22-48C2-BB40-292D29F0B6AE")]
    public class CallerIDMonitorClass : CallerIDMonitor
    {
        private byte selectedDevice;
        private bool enabled;
        private Thread reader;

        public event __CallerIDMonitor_CallerIDDetectEventHandler CallerIDDetect;

        public byte Selected_Device
        {
            set { selectedDevice = value; }
        }

        /// <summary> Number of boxes plugged in: the files CallerIDMonitor.1, CallerIDMonitor.2, ... that exist </summary>
        public int Total_Devices
        {
            get
            {
                int count = 0;
                while (File.Exists(DeviceFile.PathOf("CallerIDMonitor." + (count + 1))))
                    count++;
                return count;
            }
        }

        public bool EnableOcx
        {
            get { return enabled; }
            set
            {
                enabled = value;
                if (enabled && reader == null)
                {
                    reader = new Thread(Read) { IsBackground = true };
                    reader.Start();
                }
            }
        }

        private void Read()
        {
            string path = DeviceFile.PathOf("CallerIDMonitor." + selectedDevice);
            long position = 0;
            while (enabled)
            {
                string message;
                while (enabled && (message = DeviceFile.ReadLine(path, ref position)) != null)
                {
                    string[] parts = message.Split(new[] { ',' }, 2);
                    byte line = byte.Parse(parts[0]);
                    string number = parts[1];
                    CallerIDDetect?.Invoke(ref line, ref number);
                }
                Thread.Sleep(200);
            }
            reader = null;
        }
    }
}
