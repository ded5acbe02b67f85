/*
 * Wraps a list of devices in a COM-visible collection that supports indexing, counting, appending
 * and enumeration.
 */
using Calbevan.Feature.Base.CallerID;
using Calbevan.Feature.CallerID.Define.Interfaces;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Calbevan.Feature.CallerID.Define
{
    [Guid("2F47BAF4-728D-496E-94C9-F3B3AE094060")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(ICallerIDDeviceCollection))]
    [ComVisible(true)]
    public class CallerIDDeviceCollection : ICallerIDDeviceCollection
    {
        /// <summary>
        /// Holds the caller's own list, not a copy, so additions made here or in the caller's list
        /// are seen by both.
        /// </summary>
        List<CallerIDDeviceBase> Devices;
        public CallerIDDeviceCollection(List<CallerIDDeviceBase> devices)
        {
            Devices = devices;
        }

        /// <summary>
        /// An index outside 0 to Count - 1 throws ArgumentOutOfRangeException from the list.
        /// </summary>
        public CallerIDDeviceBase this[int index]
        {
            get
            {
                return Devices[index];
            }
        }

        public int Count
        {
            get
            {
                return Devices.Count;
            }
        }

        /// <summary>
        /// Returns the index of the appended device; on an empty list the first Add returns 0.
        /// </summary>
        public int Add(CallerIDDeviceBase device)
        {
            Devices.Add(device);
            return Devices.Count - 1;
        }

        public IEnumerator GetEnumerator()
        {
            return ((IEnumerable)Devices).GetEnumerator();
        }
    }
}
