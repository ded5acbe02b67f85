// Sms.Common.Settings: the settings of the Payamak programs (no first-commit file holds them). The SMS settings
// (accounts, reminders, e-mail, request keys) are loaded from and saved to the SMSSetting table by
// Sms.DAL.DataAccess.LoadSmsSetting/SaveSmsSetting; the session values (connection string, user, states) are per user.
using System.Configuration;
using Calbevan.Telegram.Core;

namespace Sms.Common
{
    /// <summary>
    /// Each property reads and writes its value through the ApplicationSettingsBase indexer by a
    /// string name, which must match the property name exactly; a mismatched name fails at run
    /// time, not at compile time. All values are user-scoped, so Save stores them for the current
    /// user only, and another user starts from the defaults.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single instance so that calls from several threads go through a
        /// lock. Code should reach it through Default, since a separate new Settings() would hold
        /// its own values without that wrapper.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default { get { return defaultInstance; } }

        /// <summary>
        /// A default is text that the settings system converts to the property type when nothing is
        /// stored yet. A fresh user therefore gets 0 for the int and byte settings, false for the
        /// bools and an empty string for the texts.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string CurrentConnectionString { get { return (string)this["CurrentConnectionString"]; } set { this["CurrentConnectionString"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int UserId { get { return (int)this["UserId"]; } set { this["UserId"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public byte ThemeColor { get { return (byte)this["ThemeColor"]; } set { this["ThemeColor"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string ProgramArgs { get { return (string)this["ProgramArgs"]; } set { this["ProgramArgs"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string UICultureInfo { get { return (string)this["UICultureInfo"]; } set { this["UICultureInfo"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool CurrentConnectionModem { get { return (bool)this["CurrentConnectionModem"]; } set { this["CurrentConnectionModem"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool CurrentConnectionWeb { get { return (bool)this["CurrentConnectionWeb"]; } set { this["CurrentConnectionWeb"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string ChargeOfSimcard { get { return (string)this["ChargeOfSimcard"]; } set { this["ChargeOfSimcard"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string LineOfSimcard { get { return (string)this["LineOfSimcard"]; } set { this["LineOfSimcard"] = value; } }
        /// <summary>
        /// The setter stores the value before it calls CommonEvents.MainPageRefreshNeed, so a
        /// handler that reads RefreshMainPage already sees the new value. Every assignment raises
        /// the call, even one that repeats the old value or sets 0. For example, setting
        /// (byte)enumRefreshMainPageType.SettingsChanged stores 4 and passes 4.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")] public byte RefreshMainPage { get { return (byte)this["RefreshMainPage"]; } set { this["RefreshMainPage"] = value; CommonEvents.MainPageRefreshNeed(value); } }
        /// <summary>
        /// The defaults "Disabled" and "None" are converted by member name into enTelegramStatus
        /// and enTelegramAuthStatus. Renaming those members would stop the defaults from loading.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Disabled")] public enTelegramStatus CurrentConnectionTelegram { get { return (enTelegramStatus)this["CurrentConnectionTelegram"]; } set { this["CurrentConnectionTelegram"] = value; } }
        [UserScopedSetting, DefaultSettingValue("None")] public enTelegramAuthStatus CurrentAuthTelegram { get { return (enTelegramAuthStatus)this["CurrentAuthTelegram"]; } set { this["CurrentAuthTelegram"] = value; } }
        /// <summary>
        /// The cost is kept as text. CommonFunc.GetCostOfUnitMessageOffline reads it with
        /// int.TryParse, so the empty default or any non-number gives a cost of 0, and "250" gives
        /// 250.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string FASMSCost { get { return (string)this["FASMSCost"]; } set { this["FASMSCost"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string ENSMSCost { get { return (string)this["ENSMSCost"]; } set { this["ENSMSCost"] = value; } }
        /// <summary>
        /// The birthday, factor, loan and cheque reminders each use the same four settings: an
        /// on/off bit, a text, a day count and a send device. They match SMSSetting rows through
        /// enumSmsSettings; for the birthday these are BirthDayBit 25, BirthDayText 26,
        /// BirthDayDays 27 and BirthDaySendDevice 99.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")] public bool BirthDayBit { get { return (bool)this["BirthDayBit"]; } set { this["BirthDayBit"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string BirthDayText { get { return (string)this["BirthDayText"]; } set { this["BirthDayText"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int BirthDayDays { get { return (int)this["BirthDayDays"]; } set { this["BirthDayDays"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string BirthDaySendDevice { get { return (string)this["BirthDaySendDevice"]; } set { this["BirthDaySendDevice"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool FactorReciveBit { get { return (bool)this["FactorReciveBit"]; } set { this["FactorReciveBit"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string FactorReciveText { get { return (string)this["FactorReciveText"]; } set { this["FactorReciveText"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int FactorReciveDays { get { return (int)this["FactorReciveDays"]; } set { this["FactorReciveDays"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string FactorSendDevice { get { return (string)this["FactorSendDevice"]; } set { this["FactorSendDevice"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool LoanBit { get { return (bool)this["LoanBit"]; } set { this["LoanBit"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string LoanText { get { return (string)this["LoanText"]; } set { this["LoanText"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int LoanDays { get { return (int)this["LoanDays"]; } set { this["LoanDays"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string LoanSendDevice { get { return (string)this["LoanSendDevice"]; } set { this["LoanSendDevice"] = value; } }
        /// <summary>
        /// The cheque group maps to ChequeBit 79, ChequeText 80, ChequeDays 81 and ChequeSendDevice
        /// 100. It was added after the loan group, which is why its numbers are higher.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")] public bool ChequeBit { get { return (bool)this["ChequeBit"]; } set { this["ChequeBit"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string ChequeText { get { return (string)this["ChequeText"]; } set { this["ChequeText"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int ChequeDays { get { return (int)this["ChequeDays"]; } set { this["ChequeDays"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string ChequeSendDevice { get { return (string)this["ChequeSendDevice"]; } set { this["ChequeSendDevice"] = value; } }
        /// <summary>
        /// The web-service account uses User 34, Pass 35 and RememberMe 37 in enumSmsSettings, with
        /// https as row 59 and ServiceProviderName as row 69. Pass holds the text that
        /// CommonFunc.Encrypt produces.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string User { get { return (string)this["User"]; } set { this["User"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string Pass { get { return (string)this["Pass"]; } set { this["Pass"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool RememberMe { get { return (bool)this["RememberMe"]; } set { this["RememberMe"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool https { get { return (bool)this["https"]; } set { this["https"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string ServiceProviderName { get { return (string)this["ServiceProviderName"]; } set { this["ServiceProviderName"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool IsActiveWebServiceSms { get { return (bool)this["IsActiveWebServiceSms"]; } set { this["IsActiveWebServiceSms"] = value; } }
        /// <summary>
        /// The modem port is kept as text and the baud rate as an int. Both default to empty and 0,
        /// so a modem has no usable port until the settings are loaded or entered.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string ComPort { get { return (string)this["ComPort"]; } set { this["ComPort"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int BaudRate { get { return (int)this["BaudRate"]; } set { this["BaudRate"] = value; } }
        /// <summary>
        /// ModemDevice maps to row 96 and DefaultSendDevice to row 98. TelegramDevice has no member
        /// in enumSmsSettings, so that enum numbers no SMSSetting row for it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")] public bool ModemDevice { get { return (bool)this["ModemDevice"]; } set { this["ModemDevice"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string DefaultSendDevice { get { return (string)this["DefaultSendDevice"]; } set { this["DefaultSendDevice"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool TelegramDevice { get { return (bool)this["TelegramDevice"]; } set { this["TelegramDevice"] = value; } }
        /// <summary>
        /// The e-mail account maps to EmailAddress 40, EmailPass 41, OutGoingServer 42,
        /// EmailSubject 43, EmailDisplayName 44, EmailPort 45 and EmailSSL 46. EmailPort defaults
        /// to 0, not to any standard SMTP port.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string EmailAddress { get { return (string)this["EmailAddress"]; } set { this["EmailAddress"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string OutGoingServer { get { return (string)this["OutGoingServer"]; } set { this["OutGoingServer"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string EmailPass { get { return (string)this["EmailPass"]; } set { this["EmailPass"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string EmailSubject { get { return (string)this["EmailSubject"]; } set { this["EmailSubject"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string EmailDisplayName { get { return (string)this["EmailDisplayName"]; } set { this["EmailDisplayName"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int EmailPort { get { return (int)this["EmailPort"]; } set { this["EmailPort"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool EmailSSL { get { return (bool)this["EmailSSL"]; } set { this["EmailSSL"] = value; } }
        /// <summary>
        /// The voice account mirrors the SMS account: UserVoice 71, PassVoice 72,
        /// VoiceServiceProviderName 73 and httpsVoice 74. RememberMeVoice has no enumSmsSettings
        /// member.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string UserVoice { get { return (string)this["UserVoice"]; } set { this["UserVoice"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string PassVoice { get { return (string)this["PassVoice"]; } set { this["PassVoice"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool RememberMeVoice { get { return (bool)this["RememberMeVoice"]; } set { this["RememberMeVoice"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")] public bool httpsVoice { get { return (bool)this["httpsVoice"]; } set { this["httpsVoice"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string VoiceServiceProviderName { get { return (string)this["VoiceServiceProviderName"]; } set { this["VoiceServiceProviderName"] = value; } }
        /// <summary>
        /// These hold the addresses where received messages are forwarded: DivToMobile is row 38
        /// and DivToEmail is row 39.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string DivToEmail { get { return (string)this["DivToEmail"]; } set { this["DivToEmail"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string DivToMobile { get { return (string)this["DivToMobile"]; } set { this["DivToMobile"] = value; } }
        /// <summary>
        /// These are the keywords that select the kind of an incoming request message, numbered
        /// OrderKey 7, RemainKey 9, LastFactKey 10, PriceKey 13, PassKey 14 and PeriodKey 15.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string OrderKey { get { return (string)this["OrderKey"]; } set { this["OrderKey"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string RemainKey { get { return (string)this["RemainKey"]; } set { this["RemainKey"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string PeriodKey { get { return (string)this["PeriodKey"]; } set { this["PeriodKey"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string LastFactKey { get { return (string)this["LastFactKey"]; } set { this["LastFactKey"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string PassKey { get { return (string)this["PassKey"]; } set { this["PassKey"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string PriceKey { get { return (string)this["PriceKey"]; } set { this["PriceKey"] = value; } }
        /// <summary>
        /// The order-message rules are FormatOrderSms 5, DelimiterOrderSms 6 and ValidationOrderSms
        /// 8. The delimiter is a single char whose default text "," becomes a comma.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")] public string FormatOrderSms { get { return (string)this["FormatOrderSms"]; } set { this["FormatOrderSms"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")] public int ValidationOrderSms { get { return (int)this["ValidationOrderSms"]; } set { this["ValidationOrderSms"] = value; } }
        [UserScopedSetting, DefaultSettingValue(",")] public char DelimiterOrderSms { get { return (char)this["DelimiterOrderSms"]; } set { this["DelimiterOrderSms"] = value; } }
        /// <summary>
        /// FactorPrint is row 18. FactPrintArguman has no enumSmsSettings member.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")] public bool FactorPrint { get { return (bool)this["FactorPrint"]; } set { this["FactorPrint"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string FactPrintArguman { get { return (string)this["FactPrintArguman"]; } set { this["FactPrintArguman"] = value; } }
        /// <summary>
        /// TelegramApiID and TelegramApiHash default to 0 and empty and have no enumSmsSettings
        /// member. CurrentTelegramSession is row 103, so the Telegram session is stored in the
        /// shared table like the other SMS settings.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")] public int TelegramApiID { get { return (int)this["TelegramApiID"]; } set { this["TelegramApiID"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string TelegramApiHash { get { return (string)this["TelegramApiHash"]; } set { this["TelegramApiHash"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")] public string CurrentTelegramSession { get { return (string)this["CurrentTelegramSession"]; } set { this["CurrentTelegramSession"] = value; } }
    }
}
