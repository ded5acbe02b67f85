// Missing from the first commit: the obfuscator's encrypted string table App reads its strings from (by byte offset:
// a 4-byte length, then UTF-16). The table was lost; each string is recovered from its use and its length (the offsets
// give the lengths). The pipe and command names are the ones the Payamak UI (047) uses through Sms.Common.
using System.Runtime.CompilerServices;
using Sms.Common;

[assembly: InternalsVisibleTo("Sms.Tray.Tests")]

namespace Sms.Tray
{
    internal static class ResourceLookup
    {
        internal static class StringTable
        {
            internal static string aUO1ZkuFNR(int offset)
            {
                switch (offset)
                {
                    case 0: return CommonFunc.SmsTrayPipeName;
                    // The two launch keys the first argument must be (9 and 8 characters): a licence check. They are not
                    // in the source (047's are blanked too) and none is made: a start with arguments stops there; the tray
                    // starts without arguments (its Run key) on the saved settings.
                    case 26: return null;
                    case 48: return null;
                    case 68: return "true";                                                   // Windows login, as 047 reads the same argument
                    case 86: return " ";                                                      // between the saved arguments
                    case 92: return @"Software\Microsoft\Windows\CurrentVersion\Run";
                    case 186: return "SmsSystemTray";                                          // the Run value
                    case 216: return IpcCommandAction.SignInSignupSendSMS;
                    case 252: return IpcCommandAction.SignInSendCode;
                    case 286: return IpcCommandAction.SignInSendPassword;
                    case 320: return IpcCommandAction.TelegramLogOut;
                    case 352: return IpcCommandAction.ThemeMode;
                    case 374: return IpcCommandAction.Shutdown;
                    case 394: return IPCMessageCodes.ReloadSettingTransmitterServices;
                    case 424: return "Resources/Themes/DarkColorTheme.xaml";
                    case 500: return "Resources/Themes/LightTheme.xaml";
                    case 568: return @"~\Mahak\Backup";                                       // ErrorMessageBox's default backup path
                    case 600: return "Sms Center Unhandled Error";
                    case 656: return "\r\n---\r\n";
                    case 674: return "/Sms.Tray;component/app.xaml";
                    default: return null;
                }
            }
        }
    }
}
