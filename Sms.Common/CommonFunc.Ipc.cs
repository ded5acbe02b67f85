// The pipe between Sms.Design (047) and the SMS tray Sms.Tray (053), over the 011 V1 pipe classes: the tray serves the
// pipe "SmsTrayPipe" (CommonVariables.IpcSysTray); Sms.Design is its client.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using Calbevan.Communication.IPC;
using Calbevan.Loger;

namespace Sms.Common
{
    public static partial class CommonFunc
    {
        public const string SmsTrayPipeName = "SmsTrayPipe";
        private const string SmsTrayProcessName = "Sms.Tray";

        private static IPCPipeLineClient ipcClient;

        public static void StartIpcClient()
        {
            try
            {
                if (ipcClient != null)
                    ipcClient.Close();
                ipcClient = new IPCPipeLineClient(SmsTrayPipeName, PipeDirection.InOut);
                ipcClient.Connect();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        public static void WriteToSystemTray(IPCMessage message)
        {
            try
            {
                if (ipcClient == null || !ipcClient.isConnected)
                    StartIpcClient();
                ipcClient.WriteMessage(message);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        /// <summary>Starts the SMS tray (beside this program, with this program's arguments) unless it runs, waits
        /// waitSeconds for it, then connects to its pipe again.</summary>
        public static void ExecuteAgainSmsTrayAndRunIPCPipeLine(int waitSeconds)
        {
            try
            {
                if (Process.GetProcessesByName(SmsTrayProcessName).Length == 0)
                {
                    string tray = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SmsTrayProcessName + ".exe");
                    if (File.Exists(tray))
                        Process.Start(tray, Settings.Default.ProgramArgs);
                }
                Thread.Sleep(waitSeconds * 1000);
                StartIpcClient();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        public static void KillSmsTray()
        {
            foreach (Process process in Process.GetProcessesByName(SmsTrayProcessName))
            {
                try
                {
                    process.Kill();
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                }
            }
        }
    }
}
