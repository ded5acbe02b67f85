/*
 * Declares the native exports for registering a line-event callback, saving and playing a line,
 * and reading a device info block. CIDR_InfoStr turns the returned wide-character pointer into a
 * string, and CIDR_GetInfo splits it on CRLF to pull out the device name and the line count.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using SrvIdCaller;
public static class CIDR
{

    [DllImport("POS_CIDR.dll", CharSet = CharSet.Unicode)]
    [STAThread]
    public static extern int CIDR_RegisterEvent(MulticastDelegate funcPtr, int mask);
    /// <summary>
    /// A delegate handed to CIDR_RegisterEvent has to stay referenced from managed code for as long
    /// as the native side may call it, or the garbage collector can reclaim it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate void Callback(int line, [MarshalAs(UnmanagedType.LPWStr)] string msg);

    [DllImport("POS_CIDR.dll", CharSet = CharSet.Unicode)]
    [STAThread]
    public static extern int CIDR_SaveLine(int line, [MarshalAs(UnmanagedType.LPWStr)] string fileName, [MarshalAs(UnmanagedType.LPWStr)] string param);

    [DllImport("POS_CIDR.dll", CharSet = CharSet.Unicode)]
    [STAThread]
    public static extern int CIDR_PlayLine(int line);

    [DllImport("POS_CIDR.dll", CharSet = CharSet.Unicode)]
    [STAThread]
    private static extern IntPtr CIDR_Info();
    [STAThread]
    public static string CIDR_InfoStr()
    {
        // Stays empty when the native call throws; split, that gives one empty line, which then
        // fails the length check in CIDR_GetInfo.
        string info = "";
        try
        {
            IntPtr ssPtr = CIDR_Info();
            info = Marshal.PtrToStringUni(ssPtr);
        }
        catch (Exception ss)
        {
            Program.addLog("39" + ss.Message, EventLogEntryType.Error, enLogEventID.LogCustom, enCategory.PosDll);
        }
        return info;
    }
    [STAThread]
    public static string[] CID_GetInfos()
    {
        string infos = CIDR_InfoStr();
        return infos.Split(new string[] { "\r\n" }, StringSplitOptions.None);
    }

    [STAThread]
    public static bool CIDR_GetInfo(out string dll_info, out int lines)
    {
        dll_info = "";
        lines = 0;
        try
        {
            Program.addLog("Request POS device informations", EventLogEntryType.Information, enLogEventID.LogInformationCustom, enCategory.PosDll);
            string infos = CIDR_InfoStr();
            string[] arrLine = infos.Split(new string[] { "\r\n" }, StringSplitOptions.None);

            // Needs at least four lines, though only the first and third are read. A third line of
            // "Lines: 4" gives sep 5 and a trimmed tail "4", so lines is 4; a non-numeric tail
            // throws, is logged and returns false with dll_info already set.
            if (arrLine.Length > 3 && arrLine[0].Contains("POS") && arrLine[2].Contains(":"))
            {
                dll_info = arrLine[0];
                int sep = arrLine[2].IndexOf(":");
                lines = Convert.ToInt16(arrLine[2].Substring(sep + 1).Trim());
                return true;
            }
        }
        catch (Exception sk)
        {
            Program.addLog("73" + sk.Message, EventLogEntryType.Error, enLogEventID.LogInformationCustom, enCategory.PosDll);
        }

        return false;

    }

}
