/*
 * Gives native callers two independent entry points: one builds a terminal object for a numeric
 * type code, serial port and owner window and returns it as a COM interface, and the other lists
 * the machine's serial ports, queried through WMI, as one delimited string.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Management;

namespace Pos
{
    static class Exports
    {
        public static void GetPosInstance(
            [MarshalAs(UnmanagedType.I4)] int posType,
            [MarshalAs(UnmanagedType.BStr)] string serialPort,
            IntPtr ownerWindow,
            [MarshalAs(UnmanagedType.Interface)] out IPos instance)
        {
            // Type codes 1, 2, 4, 5, 6 and 7 each select a terminal class; 3 and every other value
            // fall through to null.
            if (posType == 1)
            {
                instance = new MellatGx8Pos(serialPort, ownerWindow);
            }
            else if (posType == 2)
            {
                instance = new ParsianPos(serialPort, ownerWindow);
            }
            else if (posType == 4)
            {
                instance = new SamanPos(serialPort, ownerWindow);
            }
            else if (posType == 5)
            {
                instance = new ParsianPos1(serialPort, ownerWindow);
            }
            else if (posType == 6)
            {
                instance = new IranKish(serialPort, ownerWindow);
            }
            else if (posType == 7)
            {
                instance = new AsanPardakht_VX520(serialPort, ownerWindow);
            }
            else
            {
                // Unknown codes raise no error, so callers must check the returned instance for
                // null.
                instance = null;
            }

            return;
        }

        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string GetSerialPorts()
        {
            // The 1000 is only initial capacity; the builder grows as needed.
            StringBuilder sb = new StringBuilder(1000);
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_SerialPort");

            foreach (ManagementObject wmiPort in searcher.Get())
            {
                // The backtick separator goes only before the second and later ports, so the
                // result has no leading or trailing one.
                if (sb.Length > 0)
                {
                    sb.Append("`");
                }

                // Each port becomes six fields joined by "$", with a missing property written as a
                // space, for example "COM1$...$OK`COM2$...".
                sb.Append((wmiPort["DeviceID"] ?? " ") + "" + "$");
                sb.Append((wmiPort["Name"] ?? " ") + "" + "$");
                sb.Append((wmiPort["Caption"] ?? " ") + "" + "$");
                sb.Append((wmiPort["Description"] ?? " ") + "" + "$");
                sb.Append((wmiPort["ProviderType"] ?? " ") + "" + "$");
                sb.Append((wmiPort["Status"] ?? " "));
            }

            // With no serial ports found, the result is an empty string.
            return sb.ToString();
        }
    }
}
