/*
 * Appends one timestamped line per call to a log file for each program and day, in a Log folder
 * beside the program. Every public write method gathers its arguments into a sequence and passes
 * it to WriteLine, which formats "time [type] a | b | c" and appends it under a lock. The file
 * name is worked out again on each call, so lines written after midnight go into the next day's
 * file. Write failures are swallowed.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Calbevan.Loger
{
    /// <summary>
    /// The log every Calbevan program writes through: one line a call, appended to Log\&lt;program&gt;_&lt;date&gt;.log beside the program.
    /// </summary>
    public class Log
    {
        private static readonly Log instance = new Log();
        /// <summary>
        /// Serialises appends from threads of this process that share the single instance.
        /// </summary>
        private readonly object fileLock = new object();

        public static Log Instance => instance;

        private static readonly string LogFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");

        /// <summary> The file today's lines of this program go into </summary>
        public string LogFile => Path.Combine(LogFolder, Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName) + "_" + DateTime.Now.ToString("yyyy-MM-dd") + ".log");

        public void WriteNew(Exception ex, params object[] args)
        {
            // The exception comes first, then the extra values; a null params array counts as
            // empty.
            WriteLine(LogMesssageType.Exception, new object[] { ex }.Concat(args ?? new object[0]));
        }

        public void WriteNew(LogMesssageType type, params object[] args)
        {
            WriteLine(type, args ?? new object[0]);
        }

        public void Write(LogBaseProject project, string section, LogMesssageType type, params object[] args)
        {
            // The project and section are written before the other values.
            WriteLine(type, new object[] { project, section }.Concat(args ?? new object[0]));
        }

        public static void SaveDetailedLog(Exception where, LogMesssageType type, object detail)
        {
            // The exception and detail are logged under the given type, not under Exception.
            Instance.WriteNew(type, where, detail);
        }

        private void WriteLine(LogMesssageType type, System.Collections.Generic.IEnumerable<object> args)
        {
            // Yields e.g. "yyyy-MM-dd HH:mm:ss.fff [Warning] a | null | b": the enum name is the
            // label, and null values print as "null".
            var line = new StringBuilder(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"))
                .Append(" [").Append(type).Append("] ")
                .Append(string.Join(" | ", args.Select(a => a == null ? "null" : a.ToString())))
                .AppendLine();
            try
            {
                lock (fileLock)
                {
                    // The folder is created on every write, so logging continues if the folder is
                    // removed while the program runs.
                    Directory.CreateDirectory(LogFolder);
                    File.AppendAllText(LogFile, line.ToString());
                }
            }
            catch (Exception)
            {
                // a log that can't be written must not stop the program
            }
        }
    }

    public enum LogBaseProject
    {
        General,
        CallerID
    }

    /// <summary>
    /// Only the label text of a line depends on this value; each spelling prints as its own name.
    /// </summary>
    public enum LogMesssageType
    {
        Error,
        ERROR,
        error,
        ErrorShowAlways,
        Exception,
        Warning,
        Information,
        INFORMATION,
        Informational,
        Info,
        INFORM,
        Debug,
        Debuging,
        DeBugLogFile,
        DeepInfo,
        Details,
        Verbose,
        VERBOSE,
        Verbos,
        VERBOS,
        VerbosLevel8,
        Trace,
        Enter,
        CheckPoint,
        KernelProcess,
        CallerID1,
        Outgoing,
        Incoming,
        Response,
        Success,
        Normal,
        Network,
        Label,
        Joint
    }
}

namespace Calbevan.Loger.LogFile { }
namespace Calbevan.Loger.LogerService { }
namespace Calbevan.Loger.LogerCommonClass { }
