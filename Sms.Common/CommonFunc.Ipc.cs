// The pipe between Sms.Design (047) and the SMS tray Sms.Tray (053), over the 011 V1 pipe classes: the tray serves the
// pipe "SmsTrayPipe" (CommonVariables.IpcSysTray); Sms.Design is its client.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using Calbevan.Communication.IPC;
using Calbevan.Loger;
using Calbevan.Telegram.Core;

namespace Sms.Common
{
    public static partial class CommonFunc
    {
        /// <summary>
        /// The name under which the tray serves its pipe; the client below connects to it.
        /// </summary>
        public const string SmsTrayPipeName = "SmsTrayPipe";
        private const string SmsTrayProcessName = "Sms.Tray";

        /// <summary>
        /// The single client; StartIpcClient replaces it and WriteToSystemTray writes through it.
        /// </summary>
        private static IPCPipeLineClient ipcClient;

        public static void StartIpcClient()
        {
            try
            {
                // The previous client is closed before the field gets a new one.
                if (ipcClient != null)
                    ipcClient.Close();
                ipcClient = new IPCPipeLineClient(SmsTrayPipeName, PipeDirection.InOut);
                ipcClient.OnMessageResive += OnTrayMessage;
                ipcClient.Connect();
            }
            catch (Exception ex)
            {
                // A failure is only logged; the next WriteToSystemTray sees the client missing or
                // not connected and tries again.
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        /// <summary>The tray's state (053 SmsSystemTray sends it after each check) into the settings the status bar and the
        /// main page of Sms.Design read, as Shell.HookProc takes the same values from window messages.</summary>
        private static void OnTrayMessage(object sender, EventArgIPCMessage e)
        {
            try
            {
                // Only the first argument is read, and none gives null: Convert then yields false,
                // 0 or an empty string.
                object value = e.Message.Arguments != null && e.Message.Arguments.Count > 0 ? e.Message.Arguments[0] : null;
                // Message names not listed here are ignored.
                switch (e.Message.Message)
                {
                    case "SetSimStatus": Settings.Default.CurrentConnectionModem = Convert.ToBoolean(value); break;
                    case "SetWebServiceState": Settings.Default.CurrentConnectionWeb = Convert.ToBoolean(value); break;
                    case "simCharje": Settings.Default.ChargeOfSimcard = Convert.ToString(value); break;
                    case "TelegramState": Settings.Default.CurrentConnectionTelegram = (enTelegramStatus)Convert.ToInt32(value); break;
                    case "AOPAccountSattus": Settings.Default.CurrentAuthTelegram = (enTelegramAuthStatus)Convert.ToInt32(value); break;
                    case "recivedMessageCount":
                        // Zero is ignored and leaves RefreshMainPage as it was; a value above 255
                        // throws an OverflowException, which the catch logs.
                        byte refresh = Convert.ToByte(value);
                        if (refresh > 0)
                            Settings.Default.RefreshMainPage = refresh;
                        break;
                }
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
                // Connects lazily. If the connect fails and the field is still null, WriteMessage
                // throws, the message is lost and the error is logged.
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
                // Starts the tray only when no process by that name is running, passing the stored
                // program arguments.
                if (Process.GetProcessesByName(SmsTrayProcessName).Length == 0)
                {
                    string tray = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SmsTrayProcessName + ".exe");
                    // With no executable beside this program nothing is started, but the wait and
                    // the reconnect still happen.
                    if (File.Exists(tray))
                        Process.Start(tray, Settings.Default.ProgramArgs);
                }
                // Blocks the calling thread for waitSeconds; 0 does not wait.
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
            // Kills every process with the tray's name; a failure is logged and the rest are still
            // killed.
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
