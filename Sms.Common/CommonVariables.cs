// Sms.Common.CommonVariables: what the programs of Payamak share in one process (no first-commit file holds it).
using System.Windows.Threading;
using Calbevan.Communication.IPC;

namespace Sms.Common
{
    public static class CommonVariables
    {
        /// <summary>The pipe server of the SMS tray (053), which 047 writes to through CommonFunc.WriteToSystemTray.</summary>
        public static IPCPipeLineServer IpcSysTray;

        /// <summary>The dispatcher of the tray's UI thread.</summary>
        public static Dispatcher Dispatcher;
    }

    /// <summary>Commands the programs send the SMS tray over its pipe.</summary>
    public static class IPCMessageCodes
    {
        public const string ReloadSettingTransmitterServices = "ReloadSettingTransmitterServices";
    }
}
