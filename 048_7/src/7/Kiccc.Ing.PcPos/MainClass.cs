/*
 * Offers two static entry points. GetPosInstance turns a PosType value and a connection string
 * into the matching terminal object, and GetSerialPorts lists the machine's serial ports through
 * WMI as one delimited string.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;

namespace Pos
{
    public class MainClass
    {
        /// <summary>
        /// A type not handled below yields a null instance with no error. The connection string
        /// format depends on the class: "host:port" for AsanPardakht_VX520 and ';'-separated parts
        /// for the two Irankish classes. Constructor exceptions reach the caller, except in
        /// Irankish_PAX_S800, which stores them.
        /// </summary>
        public static void GetPosInstance([MarshalAs(UnmanagedType.I4)] PosType posType, [MarshalAs(UnmanagedType.BStr)] string serialPortOrIP, IntPtr ownerWindow, [MarshalAs(UnmanagedType.Interface)] out IPos instance)
        {
            switch (posType)
            {
                // No file holds these four terminal classes or shows how they talk: not supported (default, null).
                //case PosType.MellatGX8: instance = new MellatGx8Pos(serialPortOrIP, ownerWindow); break;
                //case PosType.Parsian: instance = new ParsianPos(serialPortOrIP, ownerWindow); break;
                //case PosType.Saman: instance = new SamanPos(serialPortOrIP, ownerWindow); break;
                //case PosType.Parsian1: instance = new ParsianPos1(serialPortOrIP, ownerWindow); break;
                case PosType.Irankish_AMP: instance = new Pos.IranKish(serialPortOrIP, ownerWindow); break;
                case PosType.AsanPardakht_VX520: instance = new Pos.AsanPardakht_VX520(serialPortOrIP, ownerWindow); break;
                case PosType.Irankish_PAX_S800: instance = new Pos.Irankish_PAX_S800(serialPortOrIP, ownerWindow); break;
                // These two cases build the same adapter class and differ only in the
                // ConnectionType passed.
                case PosType.Parsian_Lan: instance = new Pos.AdapterParsianV1(serialPortOrIP, ConnectionType.Lan, ownerWindow); break;
                case PosType.Parsian_Serial: instance = new Pos.AdapterParsianV1(serialPortOrIP, ConnectionType.Serial, ownerWindow); break;
                default: instance = null; break;
            }
        }

        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string GetSerialPorts()
        {
            // 1000 is only the starting capacity; the builder grows if more text is added.
            StringBuilder sb = new StringBuilder(1000);
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_SerialPort");
            foreach (ManagementObject obj in searcher.Get())
            {
                // Ports are separated by '`' and values within a port by '$'. A missing property
                // becomes a single space, so each port adds six values, for example
                // "COM1$name$caption$description$type$OK".
                if (sb.Length > 0)
                    sb.Append("`");

                sb.Append((obj["DeviceID"] ?? " ") + "$");
                sb.Append((obj["Name"] ?? " ") + "$");
                sb.Append((obj["Caption"] ?? " ") + "$");
                sb.Append((obj["Description"] ?? " ") + "$");
                sb.Append((obj["ProviderType"] ?? " ") + "$");
                sb.Append((obj["Status"] ?? " "));
            }

            // Returns "" when WMI reports no serial ports.
            return sb.ToString();
        }
    }
}
