/*
 * Registers a fixed list of COM-visible assemblies by running the .NET 4 regasm tool once per
 * assembly. Run first checks that regasm exists and stops early if it does not. It then calls
 * RegisterCommand for each name, reads the tool's output and error text, prints a short status
 * line and logs the result. Run stores the tool path and the program folder in static fields that
 * RegisterCommand reads, so Run must set them before any call to RegisterCommand.
 */
using Calbevan.Loger;
using Calbevan.Tray.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Calbevan.Tray.Check.Register
{
    static class ActiveXs
    {
        /// <summary>
        /// Assembly names are given without an extension; RegisterCommand adds ".dll" and looks for
        /// the file in this program's folder.
        /// </summary>
        private static readonly string[] Items = new string[]{
            "Calbevan.Tray.Interop.Base",
            "Calbevan.Tray.Interop.Scale",
            "Calbevan.Tray.Interop.CallerID",
            "Calbevan.Tray.Interop.All"
        };

        private static readonly string section = "ActiveXs";
        /// <summary>
        /// These fields are shared with RegisterCommand and stay null until Run assigns them.
        /// </summary>
        private static string regasmfile;
        private static string path;

        public static void Run()
        {
            Console.WriteLine("[Registing Dll ActiveXs]======================================================");
            path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Points at regasm in the 32-bit .NET 4 folder under the Windows directory. The file's
            // existence is the only requirement that is checked.
            regasmfile = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\Microsoft.NET\\Framework\\v4.0.30319\\regasm.exe";
            string status = "Done";
            bool ok = true;
            Console.WriteLine("Check Requirement :");
            if (File.Exists(regasmfile))
                status = "Done";
            else
            {
                status = "Failed";
                ok = false;
            }
            Console.WriteLine("\tDotNet Framework 4\t\t" + status);
            Console.WriteLine("--------------------------------------------------------");
            // When regasm is missing, none of the items are tried.
            if (!ok) return;
            Console.WriteLine("Register ActiveXs :");
            if (!ok) return;

            {
                foreach (string item in Items)
                {
                    {
                        try
                        {
                            Console.Write("\tRegister ActiveX " + item + "\t\t");
                            string output;
                            string error;
                            RegisterCommand(item, out output, out error);
                            // Splitting on both CR and LF with empty entries removed turns
                            // "a\r\nb\r\n" into ["a","b"], with no blank lines in between.
                            List<string> outputList = output.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).ToList<string>();
                            List<string> errorList = error.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).ToList<string>();
                            // Success is judged only by the error stream being empty; the exit
                            // code is never read.
                            if (errorList.Count > 0)
                            {
                                Log.Instance.WriteNew(LogMesssageType.Exception, "Register activeX", item, "Error", error);
                                // Only the first error line is checked. A whole-line match on
                                // regasm's registry-permission error is replaced by a short
                                // message.
                                if (errorList[0].Contains("RegAsm : error RA0000 : An error occurred while writing the registration information to the registry. Administrator permissions are needed to use the selected options. Use an administrator command prompt to complete these tasks."))
                                    Console.WriteLine("Error:Administrator permissions are needed");
                                else
                                    Console.WriteLine("Error\r\n" + errorList[0]);
                            }
                            else
                            {
                                Log.Instance.WriteNew(LogMesssageType.Exception, "Register activeX", item, "Done", output);
                                Console.WriteLine("Done");
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure to start regasm or to read its streams is wrapped and
                            // logged, and the loop goes on to the next item.
                            Console.WriteLine("ERROR:" + ex.Message);
                            ExceptionCantCreateObject e = new ExceptionCantCreateObject("Can't Register Dll " + item + "!", ex);
                            Log.Instance.WriteNew(e);
                        }
                    }
                }
            }
            Console.WriteLine("");
        }

        /// <summary>
        /// Runs regasm on one assembly and waits for both redirected streams to reach their end,
        /// which happens when the process closes them.
        /// </summary>
        private static void RegisterCommand(string item, out string output, out string error)
        {
            Process proc = new Process();
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.FileName = regasmfile;
            // For item "Calbevan.Tray.Interop.Base" this gives
            // "<dir>\Calbevan.Tray.Interop.Base.dll" /codebase /tlb. /codebase records the file
            // location, and /tlb exports and registers a type library.
            proc.StartInfo.Arguments = "\"" + path + "\\" + item + ".dll\" /codebase /tlb";
            proc.Start();
            output = proc.StandardOutput.ReadToEnd();
            error = proc.StandardError.ReadToEnd();
        }
    }
}
