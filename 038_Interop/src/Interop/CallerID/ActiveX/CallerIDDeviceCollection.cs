/*
 * Exposes a list of CallerIDDevice objects to COM clients through indexing, counting, appending
 * and enumeration, each delegating to the wrapped list.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Calbevan.Tray.Interop.CallerID.ActiveX
{
    [Guid("BC87DBBD-0D2E-43A8-B199-5BCE79E0D476")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CallerIDDeviceCollection
    {
        private List<CallerIDDevice> Devices;

        /// <summary>
        /// Stores the caller's list itself, not a copy, so both sides see every later Add.
        /// </summary>
        public CallerIDDeviceCollection(List<CallerIDDevice> devices)
        {
            Devices = devices;
        }

        public CallerIDDevice this[int index]
        {
            get
            {
                return Devices[index];
            }
        }
        public int Count
        {
            get { return Devices.Count; }
        }

        public int Add(CallerIDDevice device)
        {
            Devices.Add(device);
            // Returns the new zero-based index: Count 2 becomes 3, so 2 comes back.
            return Devices.Count - 1;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return Devices.GetEnumerator();
        }
    }
}
