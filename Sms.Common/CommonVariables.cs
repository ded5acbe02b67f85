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
        public const string ReloadSettingTransmitterServices = IpcCommandAction.Reconnect;
    }

    /// <summary>The commands the SMS tray (053) answers on its pipe (names recovered from the lengths in its string table).</summary>
    public static class IpcCommandAction
    {
        /// <summary>Load the SMS settings again and configure the modem again.</summary>
        public const string Reconnect = "ReloadSetting";
        /// <summary>[phone number, is the current phone number]: Telegram sends the login code.</summary>
        public const string SignInSignupSendSMS = "TelegramSetPhone";
        /// <summary>[code]</summary>
        public const string SignInSendCode = "TelegramSetCode";
        /// <summary>[password]</summary>
        public const string SignInSendPassword = "TelegramSetPass";
        public const string TelegramLogOut = "TelegramLogOut";
        /// <summary>[(byte) theme]: 0 and 1 dark, else light.</summary>
        public const string ThemeMode = "ThemeMode";
        public const string Shutdown = "Shutdown";
    }
}
