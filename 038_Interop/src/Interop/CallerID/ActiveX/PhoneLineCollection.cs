/*
 * Exposes a list of PhoneLine objects to COM clients, each member delegating to the list passed
 * in, which stays shared with its creator.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Calbevan.Tray.Interop.CallerID.ActiveX
{
    [Guid("EF4E0FDD-CA0D-4533-8F9F-69036CEDBE1E")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class PhoneLineCollection
    {
        private List<PhoneLine> Lines;

        public PhoneLineCollection(List<PhoneLine> lines)
        {
            Lines = lines;
        }

        public PhoneLine this[int index]
        {
            get
            {
                return Lines[index];
            }
        }
        public int Count
        {
            get { return Lines.Count; }
        }

        /// <summary>
        /// Appends the line, duplicates included, and returns its index, the count minus one; an
        /// empty collection returns 0.
        /// </summary>
        public int Add(PhoneLine device)
        {
            Lines.Add(device);
            return Lines.Count - 1;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return Lines.GetEnumerator();
        }
    }
}
