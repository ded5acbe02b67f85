/*
 * Declares stdcall, ANSI-marshalled entry points into a native library; HardwareAdapter polls
 * GetNewAnswer for device text, and the other functions take a device index.
 */
using System.Runtime.InteropServices;

public static class DllImports
{
    public const string path = @"DllTechnoCaller x86.dll";

    /// <summary>
    /// The caller supplies the buffer (300 bytes in HardwareAdapter) for the native side to fill;
    /// HardwareAdapter treats a nonzero result as new data.
    /// </summary>
    [DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "GetNewAnswer")]
    public static extern short GetNewAnswer(byte[] data);

    [DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "GetOfflineWithoutDeleteData")]
    public static extern void GetOfflineWithoutDeleteData(int DeviceIndex);

    [DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "GetOfflineWithDeleteData")]
    public static extern void GetOfflineWithDeleteData(int DeviceIndex);
    [DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "GetLastStatus")]
    public static extern void GetLastStatus(int DeviceIndex);

    private static readonly string section = "DllImports";
}
