using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Calbevan.Loger;
using Calbevan.Common.Exceptions;
namespace Calbevan.Common
{
    /// <summary>
    /// Reads the Windows IP-to-physical address (ARP) table through IpHlpApi.dll, so it only works
    /// on Windows.
    /// </summary>
    public static class NetworkArp
    {
        /// <summary>
        /// Width of the native physical address field, matching the eight bytes mac0 to mac7 in
        /// MIB_IPNETROW.
        /// </summary>
        private const int MAXLEN_PHYSADDR = 8;

        // API return value
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        private static readonly string section = "NetworkArp";

        [DllImport("IpHlpApi.dll")]
        [return: MarshalAs(UnmanagedType.U4)]
        private static extern int GetIpNetTable(IntPtr pIpNetTable,
                                                [MarshalAs(UnmanagedType.U4)] ref int pdwSize,
                                                bool bOrder);
        [DllImport("IpHlpApi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int FreeMibTable(IntPtr plpNetTable);
        #region Structures
        /// <summary>
        /// Field order and sizes must match the native row exactly: 4+4+8+4+4 = 24 bytes per row.
        /// Only the first dwPhysAddrLen MAC bytes hold data.
        /// </summary>
        public struct MIB_IPNETROW
        {
            [MarshalAs(UnmanagedType.U4)]
            public int dwIndex;
            [MarshalAs(UnmanagedType.U4)]
            public int dwPhysAddrLen;
            [MarshalAs(UnmanagedType.U1)]
            public byte mac0;
            [MarshalAs(UnmanagedType.U1)]
            public byte mac1;
            [MarshalAs(UnmanagedType.U1)]
            public byte mac2;
            [MarshalAs(UnmanagedType.U1)]
            public byte mac3;
            [MarshalAs(UnmanagedType.U1)]
            public byte mac4;
            [MarshalAs(UnmanagedType.U1)]
            public byte mac5;
            [MarshalAs(UnmanagedType.U1)]
            public byte mac6;
            [MarshalAs(UnmanagedType.U1)]
            public byte mac7;
            [MarshalAs(UnmanagedType.U4)]
            public int dwAddr;
            [MarshalAs(UnmanagedType.U4)]
            public int dwType;
        }
        #endregion
        public static MIB_IPNETROW[] IpHlpApi()
        {

            //The number of bytes needed.
            int bytesNeeded = 0;

            //The unmanaged pointer.
            //ptrTable is a pointer to a buffer that, on return, receives the IP-to-physical address mapping table. The table is returned as an array of MIB_IPNETROW associated structures preceded by a DWORD specifying the number of structures in the array.
            IntPtr ptrTable = IntPtr.Zero;

            //Get the size of the returned data.
            //Determines the number of bytes needed to reverse the IP-to-physical address mapping table.
            int result = GetIpNetTable(IntPtr.Zero, ref bytesNeeded, false);

            // The first call passes no buffer and is expected to fail with
            // ERROR_INSUFFICIENT_BUFFER while reporting the size; any other result code throws.
            if (result != ERROR_INSUFFICIENT_BUFFER)
            {
                throw new Win32Exception(result);
            }

            try
            {
                //Allocate the memory, do it in a try/finally block, to ensure
                //that it is released.
                //It's a C-like function, so we are responsible for allocating our memory
                //and free it up too.
                ptrTable = Marshal.AllocCoTaskMem(bytesNeeded);

                //Make the call again. If it did not succeed, then
                //raise an error.
                result = GetIpNetTable(ptrTable, ref bytesNeeded, false);

                // The table can change between the two calls; any nonzero result here is thrown,
                // not retried.
                if (result != 0)
                {
                    //Get the error code.
                    throw new Win32Exception(result);
                }

                //Get the number of entries in the table (first 4 bytes).
                Int32 entries = Marshal.ReadInt32(ptrTable);

                //Move the pointer up by the size of an integer (4 bytes).
                IntPtr rowPtr = new IntPtr(ptrTable.ToInt64() +
                                           Marshal.SizeOf(typeof(Int32)));

                //We know that we got a MIB_IPNETROW structure.
                MIB_IPNETROW[] rows = new MIB_IPNETROW[entries];
                // Rows follow the 4-byte count back to back; e.g. with 3 entries they start at
                // offsets 4, 28 and 52.
                for (int i = 0; i < entries; i++)
                {
                    //Move the pointer along.
                    rows[i] = (MIB_IPNETROW) Marshal.PtrToStructure(new IntPtr(rowPtr.ToInt64() +
                                                            (i*Marshal.SizeOf(typeof (MIB_IPNETROW)))),
                                                           typeof (MIB_IPNETROW));
                }

                // PtrToStructure copied each row into managed memory, so the array stays valid
                // after the buffer is freed below.
                return rows;
            }
            finally
            {
                //Don't forget to clean up after ourselves.
                //Log any thrown exceptions
                try
                {
                    Marshal.FreeCoTaskMem(ptrTable);
                }
                catch (Exception ex)
                {
                    // Errors while freeing are logged and swallowed, so they never replace the
                    // returned rows or an earlier exception.
                    Log.Instance.WriteNew(ex);
                }
            }
        }
    }
}
