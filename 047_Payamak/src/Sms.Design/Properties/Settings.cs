// Missing from the first commit: the settings of Sms.Design the settings screen reads and writes (Settings.Designer.cs
// holds only Default; its .settings file is not in the source). Per user; TelegramApiId is written where TelegramApiID
// is read: one setting.
using System.Configuration;

namespace Sms.Design.Properties
{
    internal sealed partial class Settings
    {
        [UserScopedSetting, DefaultSettingValue("0")] public int TelegramApiID { get { return (int)this["TelegramApiID"]; } set { this["TelegramApiID"] = value; } }
        public int TelegramApiId { get { return TelegramApiID; } set { TelegramApiID = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string TelegramApiHash { get { return (string)this["TelegramApiHash"]; } set { this["TelegramApiHash"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string TelegramPhoneNumber { get { return (string)this["TelegramPhoneNumber"]; } set { this["TelegramPhoneNumber"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string TelegramServiceDirectory { get { return (string)this["TelegramServiceDirectory"]; } set { this["TelegramServiceDirectory"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string TelegramServiceUrl { get { return (string)this["TelegramServiceUrl"]; } set { this["TelegramServiceUrl"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string TelegramUser { get { return (string)this["TelegramUser"]; } set { this["TelegramUser"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string TelegramUserId { get { return (string)this["TelegramUserId"]; } set { this["TelegramUserId"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string TelegramUserLastName { get { return (string)this["TelegramUserLastName"]; } set { this["TelegramUserLastName"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string TelegramUserName { get { return (string)this["TelegramUserName"]; } set { this["TelegramUserName"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool TelegramUserAuthorized { get { return (bool)this["TelegramUserAuthorized"]; } set { this["TelegramUserAuthorized"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string ServerUserName { get { return (string)this["ServerUserName"]; } set { this["ServerUserName"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string ServerPassword { get { return (string)this["ServerPassword"]; } set { this["ServerPassword"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string ServerIP { get { return (string)this["ServerIP"]; } set { this["ServerIP"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool WindowsAuthentication { get { return (bool)this["WindowsAuthentication"]; } set { this["WindowsAuthentication"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool InCodeAuthentication { get { return (bool)this["InCodeAuthentication"]; } set { this["InCodeAuthentication"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool UseMyKey { get { return (bool)this["UseMyKey"]; } set { this["UseMyKey"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool SendSlowly { get { return (bool)this["SendSlowly"]; } set { this["SendSlowly"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public string SendSlowlyDelay { get { return (string)this["SendSlowlyDelay"]; } set { this["SendSlowlyDelay"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int SendSlowlyCount { get { return (int)this["SendSlowlyCount"]; } set { this["SendSlowlyCount"] = value; } }
    }
}
