using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime;

using Calbevan.Loger;

public static class CIDR
{
	/// <summary>
	/// Native code calls back through this with a line number and a message string. The delegate
	/// passed to CIDR_RegisterEvent must stay referenced for as long as the native side may call
	/// it.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
	public delegate void Callback(int line, [MarshalAs(UnmanagedType.LPWStr)] string msg);

	[STAThread]
	[DllImport("POS_CIDR.dll", CharSet = CharSet.Unicode)]
	public static extern int CIDR_RegisterEvent(MulticastDelegate funcPtr, int mask);
	[STAThread]
	[DllImport("POS_CIDR.dll", CharSet = CharSet.Unicode)]
	public static extern int CIDR_SaveLine(int line, [MarshalAs(UnmanagedType.LPWStr)] String fileName, [MarshalAs(UnmanagedType.LPWStr)] String param);
	[STAThread]
	[DllImport("POS_CIDR.dll", CharSet = CharSet.Unicode)]
	public static extern int CIDR_PlayLine(int line);
	[STAThread]
	[DllImport("POS_CIDR.dll", CharSet = CharSet.Unicode)]
	private static extern IntPtr CIDR_Info();

	private static readonly string section = "CIDR";


	// GetInfo returns array with 
	//[0]=> BITRONICS_CID_POS version
	//[1]=> <POS Setting in Control Panel>
	//[2]=> POS Devices: ... 
	//[3]=> <Device(s) Detail> POS Device Detail
	//[4]-[n-1] Device line 
	//Device line format => Type ExSerialNumber(Lines) Mode Status
	//Description
	//Type => ZX,Pos,KA
	//ExSerialNumber => ZX+Pos=18chars,Pos=12chars,KA=6chars
	//Lines => Ln(From~To)
	//Mode => CID,CIDR,CID-R 
	//Status => Connected,Disconnected
	//[n] => empty line end
	[STAThread]
	public static String CIDR_InfoStr()
	{
		// Stays empty when the native call fails. Callers that split it then get one empty
		// element, and their length checks reject it.
		String info = "";
		try
		{
			IntPtr Intptr = CIDR_Info();
			info = Marshal.PtrToStringUni(Intptr);
		}
		catch (Exception err)
		{
			Log.Instance.WriteNew(err);
		}
		return info;
	}

	[STAThread]
	public static String[] CID_GetInfos()
	{
		// Splits only on CRLF and keeps empty entries, so the trailing empty line becomes the last
		// array element.
		return CIDR_InfoStr().Split(new String[] { "\r\n" }, StringSplitOptions.None);
	}

	// GetInfo returns false if error occuring getting Driver Info
	// ByRef Allocated Lines number
	[STAThread]
	public static Boolean CIDR_GetInfo(out String dll_info, out Int32 lines)
	{
		dll_info = "";
		lines = 0;
		try
		{
			Log.Instance.WriteNew(LogMesssageType.Information,"CIDR_GetInfo", "Request POS device informations");
			String[] infos = CIDR_InfoStr().Split(new String[] { "\r\n" }, StringSplitOptions.None);
			// Needs at least four lines. Line [2] must hold the allocated line count after a
			// colon.
			if (infos.Length>3 && infos[0].Contains("POS") && infos[2].Contains(":"))
			{
				dll_info = infos[0];
				int a = infos[2].IndexOf(":");
				// Throws on non-numeric text or on values outside the Int16 range. The method then
				// returns false, but dll_info has already been set to the first line.
				lines = Convert.ToInt16(infos[2].Substring(a + 1).Trim());
				return true;
			}
		}
		catch (Exception err)
		{
			Log.Instance.WriteNew(err);
		}
		return false;
	}
}
