// Missing from the first commit: the start of the SrvIdCaller program ("Calbevan CallerID Service") and its log.
// Main starts ClsSrvIdCaller under the tray icon of the hidden log window FrmServiceLog; addLog writes to the event log
// "SrvIdCaller", whose new entries the log window lists. Mono keeps event logs in files: in the folder that
// MONO_EVENTLOG_TYPE names (local:<folder>), else in EventLog/ beside the program.
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using SrvIdCaller.Forms;

namespace SrvIdCaller
{
    static class Program
    {
        const string LogName = "SrvIdCaller";
        public static EventLog myLog;
        public static FrmServiceLog frmServiceLog;

        /// <summary> SrvIdCaller.exe [TCP port of the event clients] </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE") == null)
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EventLog"));
            if (!EventLog.SourceExists(LogName))
                EventLog.CreateEventSource(LogName, LogName);
            myLog = new EventLog(LogName, ".", LogName) { EnableRaisingEvents = true };
            if (args.Length > 0)
                ClsSrvIdCaller.Port = int.Parse(args[0]);

            frmServiceLog = new FrmServiceLog();
            frmServiceLog.Start();
            // the log window stays hidden until its tray icon is double-clicked; Mono's Application.Exit ends the loop
            // through the main form's window, so it gets one now
            IntPtr window = frmServiceLog.Handle;
            Application.Run(frmServiceLog);
            myLog.Dispose();
        }

        public static void addLog(string message, EventLogEntryType type, enLogEventID eventID, enCategory category, object data = null)
        {
            myLog.WriteEntry(data == null ? message : message + " " + data, type, (int)eventID, (short)category);
        }
    }
}
