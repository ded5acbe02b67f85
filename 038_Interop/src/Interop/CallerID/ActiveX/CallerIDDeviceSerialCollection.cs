/*
 * Gives COM clients the same index, count, append and enumerate access over a list of strings,
 * delegating each call to the wrapped list.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Calbevan.Tray.Interop.CallerID.ActiveX
{
    [Guid("7F543A49-521B-45B4-9DDC-E40EF0764767")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CallerIDDeviceSerialCollection
    {
        private List<String> Devices;

        public CallerIDDeviceSerialCollection(List<String> devices)
        {
            Devices = devices;
        }

        public String this[int index]
        {
            get
            {
                // The list indexer throws ArgumentOutOfRangeException for an index below 0 or at
                // or past Count.
                return Devices[index];
            }
        }
        public int Count
        {
            get { return Devices.Count; }
        }

        public int Add(String device)
        {
            Devices.Add(device);
            return Devices.Count - 1;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            // Lets COM clients enumerate the strings in list order.
            return Devices.GetEnumerator();
        }
    }
}
