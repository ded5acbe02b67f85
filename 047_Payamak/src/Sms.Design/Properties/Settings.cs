// Missing from the first commit: the settings of Sms.Design the settings screen reads and writes (Settings.Designer.cs
// holds only Default; its .settings file is not in the source). Per user.
using System.Configuration;

namespace Sms.Design.Properties
{
    internal sealed partial class Settings
    {
        [UserScopedSetting, DefaultSettingValue("0")] public int TelegramApiID { get { return (int)this["TelegramApiID"]; } set { this["TelegramApiID"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string TelegramApiHash { get { return (string)this["TelegramApiHash"]; } set { this["TelegramApiHash"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string TelegramPhoneNumber { get { return (string)this["TelegramPhoneNumber"]; } set { this["TelegramPhoneNumber"] = value; } }
    }
}
