// Part of the caller-ID device stand-ins (DIS_CallerID_DLL, CallerIDMonitor1, TildaCIDHID): a simulated box is a text
// file in the device folder, the environment variable CALBEVAN_CALLERID_DEVICES, else <temp>/CalbevanCallerID.
// Whoever drives the box (a test, a run) appends one line per message; the stand-in reads each complete line once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal static class DeviceFile
{
    public static string Folder
    {
        get { return Environment.GetEnvironmentVariable("CALBEVAN_CALLERID_DEVICES") ?? Path.Combine(Path.GetTempPath(), "CalbevanCallerID"); }
    }

    public static string PathOf(string name)
    {
        return Path.Combine(Folder, name);
    }

    /// <summary> The next complete line after position (position moves past it), or null </summary>
    public static string ReadLine(string path, ref long position)
    {
        if (!File.Exists(path))
            return null;
        using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
        {
            stream.Position = position;
            var bytes = new List<byte>();
            int b;
            while ((b = stream.ReadByte()) != -1)
            {
                if (b == '\n')
                {
                    position = stream.Position;
                    return Encoding.UTF8.GetString(bytes.ToArray()).TrimEnd('\r');
                }
                bytes.Add((byte)b);
            }
            return null;
        }
    }
}
