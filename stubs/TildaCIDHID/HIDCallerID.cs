// Stand-in for the Tilda T-Line USB HID caller-ID library (TildaCIDHID), which can't be had.
// The box is the device file "TildaCIDHID" (see ../DIS_CallerID_DLL/DeviceFile.cs): once tryFindDevice found it, the
// library reports HIDConnect when the file appears and HIDDisConnect when it goes. Each line in it is one report of the
// box, the CalllogDetail fields in order, split by ';':
// "<LineNumber>;<sUpdateFileds>;<Number>;<Date>;<Rings>", e.g. "1;NewCall,Number-;09121234567;1402/01/20 10:30;".
using System;
using System.IO;
using System.Threading;
using TildaCIDHID.Public;

namespace TildaCIDHID.Public
{
    public class CalllogDetail
    {
        public int LineNumber;
        public string sUpdateFileds;
        public string Number;
        public string Date;
        public string Rings;
        public string DialNumber;
    }
}

namespace TildaCIDHID.HID
{
    public delegate void onHIDConnect();
    public delegate void onHIDDisConnect();
    public delegate void onHIDStandby();
    public delegate void onHIDDataReceived(CalllogDetail c);
    public delegate void onHIDDataRaw(string s);

    public class HIDCallerID
    {
        private Thread reader;

        public event onHIDConnect HIDConnect;
        public event onHIDDisConnect HIDDisConnect;
        public event onHIDStandby HIDStandby;
        public event onHIDDataReceived HIDDataReceived;
        public event onHIDDataRaw HIDDataRaw;

        /// <summary> Looks for the box, reporting plug and unplug to the window hwnd; false without a window or a box </summary>
        public bool tryFindDevice(IntPtr hwnd)
        {
            if (hwnd == IntPtr.Zero || !File.Exists(DeviceFile.PathOf("TildaCIDHID")))
                return false;
            if (reader == null)
            {
                reader = new Thread(Read) { IsBackground = true };
                reader.Start();
            }
            return true;
        }

        /// <summary> The window procedure hands its messages on; plug and unplug are seen by the reader, so none is handled </summary>
        public void OnDeviceChange(int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            handled = false;
        }

        private void Read()
        {
            string path = DeviceFile.PathOf("TildaCIDHID");
            bool plugged = false;
            long position = 0;
            while (true)
            {
                if (File.Exists(path) != plugged)
                {
                    plugged = !plugged;
                    position = 0;
                    if (plugged)
                        HIDConnect?.Invoke();
                    else
                        HIDDisConnect?.Invoke();
                }
                string report;
                while (plugged && (report = DeviceFile.ReadLine(path, ref position)) != null)
                {
                    HIDDataRaw?.Invoke(report);
                    string[] fields = report.Split(';');
                    HIDDataReceived?.Invoke(new CalllogDetail { LineNumber = int.Parse(fields[0]), sUpdateFileds = fields[1], Number = fields[2], Date = fields[3], Rings = fields[4] });
                }
                Thread.Sleep(200);
            }
        }
    }
}
