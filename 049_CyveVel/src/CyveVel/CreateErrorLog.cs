/*
 * Appends one timestamped line per error to LogErrors.txt in the executing assembly's folder,
 * naming the function, the device and the error text.
 */
using System;
using System.IO;
using System.Reflection;

namespace CyveVel
{
    static class CreateErrorLog
    {
        public static void InsertErrorLog(string function, string ip, string error)
        {
            // Any exception from locating the folder or writing the file is caught and dropped, so
            // logging never interrupts the caller.
            try
            {
                string s = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                File.AppendAllText(s + "\\LogErrors.txt", DateTime.Now.ToString("f") + ": Error Happend in " + function + " , With Device : " + ip + " : " + error + "\t\r\n");
            }
            catch
            {
            }
        }
    }
}
