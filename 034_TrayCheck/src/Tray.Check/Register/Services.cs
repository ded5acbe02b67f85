/*
 * Installs a fixed list of Windows service executables with the .NET 4 InstallUtil tool. It
 * decides the outcome by matching InstallUtil's standard output line by line against known
 * phrases. If a service already exists, Run uninstalls it once and then retries the install. Run
 * sets the static path and tool fields that InstallServiceCommand reads, so Run must run first.
 */
using Calbevan.Loger;
using Calbevan.Tray.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Calbevan.Tray.Check.Register
{
    static class Services
    {
        /// <summary>
        /// Names are given without an extension; InstallServiceCommand adds ".exe" and looks in
        /// this program's folder.
        /// </summary>
        private static readonly string[] Items = new string[]{
            "Calbevan.Tray.Service",
        };

        private static readonly string section = "ActiveXs";
        private static string path;
        /// <summary>
        /// Despite its name, this field holds the path to InstallUtil.exe.
        /// </summary>
        private static string regasmfile;

        public static void Run()
        {

            Console.WriteLine("[Registing Services]======================================================");
            // The finally block prints the closing blank line even when the requirement check
            // returns early.
            try
            {
                path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                regasmfile = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\Microsoft.NET\\Framework\\v4.0.30319\\InstallUtil.exe";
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
                if (!ok) return;
                Console.WriteLine("Install services :");
                foreach (string item in Items)
                {
                    // tryagain keeps the current item looping. uninstalled limits the
                    // uninstall-and-retry path to one pass per item.
                    bool tryagain = true;
                    bool uninstalled = false;
                    while (tryagain)
                    {
                        try
                        {
                            Console.Write("\tInstall service " + item + "\t\t");
                            string output;
                            string error;
                            InstallServiceCommand(item, out output, out error, false);
                            List<string> outputList = output.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).ToList<string>();
                            // IndexOf needs an exact whole-line match, so the phrase must appear
                            // on its own line in InstallUtil's output.
                            int ind = outputList.IndexOf("An exception occurred during the Install phase.");
                            if (ind > -1)
                            {
                                Console.Write("Error");
                                // The line right after the failure marker holds the exception
                                // text, and that text chooses the case.
                                switch (outputList[ind + 1])
                                {
                                    case "System.InvalidOperationException: Cannot open Service Control Manager on computer '.'. This operation might require other privileges.":
                                        Console.WriteLine("\n\t\tCannot open Service Control Manager on computer '.'. This operation might require other privileges");
                                        break;
                                    case "System.ComponentModel.Win32Exception: The specified service already exists":
                                        Console.WriteLine("Service exists,unistall processed.");
                                        // On a second "already exists" the uninstall is not
                                        // repeated. The break ends the switch, and tryagain then
                                        // becomes false.
                                        if (uninstalled) break;
                                        uninstalled = true;
                                        InstallServiceCommand(item, out output, out error, true);
                                        // This continue applies to the while loop, so the install
                                        // runs again right after the uninstall, without setting
                                        // tryagain to false.
                                        continue;
                                    default:
                                        Console.WriteLine("\n\t\t" + outputList[ind + 1]);
                                        break;
                                }
                            }
                            else
                                if (outputList.Contains("The Install phase completed successfully, and the Commit phase is beginning."))
                                {
                                    // Success needs all three phase messages to be present. The
                                    // first one missing chooses the error line that is printed.
                                    if (outputList.Contains("The Commit phase completed successfully."))
                                    {
                                        if (outputList.Contains("The transacted install has completed."))
                                        {
                                            Console.WriteLine("Done");
                                        }
                                        else
                                            Console.WriteLine("Error\n\t\tTransacted has error.");
                                    }
                                    else
                                        Console.WriteLine("Error\n\t\tCommit phase has error.");
                                }
                                else
                                    Console.WriteLine("Error\n\t\tInstall phase did not completed.");
                            // Every handled outcome, whether success or error, ends the retry loop
                            // for this item.
                            tryagain = false;
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("ERROR:" + ex.Message);
                            // A failure to start InstallUtil or to read its output is logged. The
                            // item is then abandoned without a retry.
                            ExceptionCantCreateObject e = new ExceptionCantCreateObject("Can't Register Dll " + item + "!", ex);
                            Log.Instance.WriteNew(e);
                            tryagain = false;
                        }
                    }
                }
            }
            finally
            {
                Console.WriteLine("");
            }
        }

        private static void InstallServiceCommand(string item, out string output, out string error, bool uninstall)
        {
            Process proc = new Process();
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.FileName = regasmfile;
            // For the install this gives "<dir>\Calbevan.Tray.Service.exe" followed by a space.
            // For the uninstall it adds "/u".
            proc.StartInfo.Arguments = "\"" + path + "\\" + item + ".exe\" " + (uninstall ? "/u" : "");
            proc.Start();
            // Standard error is drained on a separate task while standard output is read. A full
            // error pipe then cannot stall the tool while this thread waits on the output stream.
            Task<string> errorTask = Task.Factory.StartNew(() => proc.StandardError.ReadToEnd());
            output = proc.StandardOutput.ReadToEnd();
            // Result blocks until the error stream has been read to its end.
            error = errorTask.Result;
        }
    }
}
