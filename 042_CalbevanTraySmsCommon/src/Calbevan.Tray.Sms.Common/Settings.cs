// Settings: the SMS settings of one accounting database, as 043's DataAccess.LoadSmsSetting reads them from its SMSSetting
// rows (Reset first, then each row found), and as the SMS worker (041) and TextAndVoiceMessage (043) use them: accounts,
// reminders, e-mail forwarding, the keys and format of order SMS. No first-commit file holds it: written from its callers.
namespace Calbevan.Tray.Calbevan.Tray.Sms.Common
{
    /// <summary>
    /// Sealed, with one shared instance that callers fill and read in place, not a copy per use.
    /// </summary>
    public sealed class Settings
    {
        /// <summary>
        /// Created once when the type is initialised; because it is static, Reset below does not
        /// touch it.
        /// </summary>
        public static Settings Default { get; } = new Settings();

        /// <summary>Every setting back to its default</summary>
        public void Reset()
        {
            // Reset copies each public instance property from a fresh Settings, built once per
            // property, onto this one. For example, BirthDayDays returns to 0, every string to "",
            // and DelimiterOrderSms to a space. It relies on every such property having a public
            // setter; a get-only property would make SetValue throw.
            foreach (var property in typeof(Settings).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
                property.SetValue(this, property.GetValue(new Settings()));
        }

        /// <summary>
        /// Strings start as "" rather than null, so a setting with no row still reads as empty text
        /// and string methods on it do not throw.
        /// </summary>
        public string FASMSCost { get; set; } = "";
        public string ENSMSCost { get; set; } = "";
        /// <summary>
        /// Bool settings default to false and int settings to 0 until a row sets them.
        /// </summary>
        public bool BirthDayBit { get; set; }
        public string BirthDayText { get; set; } = "";
        public int BirthDayDays { get; set; }
        public string BirthDaySendDevice { get; set; } = "";
        public bool FactorReciveBit { get; set; }
        public string FactorReciveText { get; set; } = "";
        public int FactorReciveDays { get; set; }
        public string FactorSendDevice { get; set; } = "";
        public bool LoanBit { get; set; }
        public string LoanText { get; set; } = "";
        public int LoanDays { get; set; }
        public string LoanSendDevice { get; set; } = "";
        public bool ChequeBit { get; set; }
        public string ChequeText { get; set; } = "";
        public int ChequeDays { get; set; }
        public string ChequeSendDevice { get; set; } = "";
        public string User { get; set; } = "";
        public string Pass { get; set; } = "";
        public bool RememberMe { get; set; }
        public bool https { get; set; }
        public string ServiceProviderName { get; set; } = "";
        public bool IsActiveWebServiceSms { get; set; }
        public string ComPort { get; set; } = "";
        /// <summary>
        /// The default of 0 holds until a row provides a baud rate.
        /// </summary>
        public int BaudRate { get; set; }
        public bool ModemDevice { get; set; }
        public string DefaultSendDevice { get; set; } = "";
        public string EmailAddress { get; set; } = "";
        public string OutGoingServer { get; set; } = "";
        public string EmailPass { get; set; } = "";
        public string EmailSubject { get; set; } = "";
        public string EmailDisplayName { get; set; } = "";
        /// <summary>
        /// The default of 0 holds until a row provides a port.
        /// </summary>
        public int EmailPort { get; set; }
        public bool EmailSSL { get; set; }
        public string UserVoice { get; set; } = "";
        public string PassVoice { get; set; } = "";
        public bool RememberMeVoice { get; set; }
        public bool httpsVoice { get; set; }
        public string VoiceServiceProviderName { get; set; } = "";
        public string DivToEmail { get; set; } = "";
        public string DivToMobile { get; set; } = "";
        public string OrderKey { get; set; } = "";
        public string RemainKey { get; set; } = "";
        public string PeriodKey { get; set; } = "";
        public string LastFactKey { get; set; } = "";
        public string PassKey { get; set; } = "";
        public string PriceKey { get; set; } = "";
        public string FormatOrderSms { get; set; } = "";
        public int ValidationOrderSms { get; set; }
        /// <summary>
        /// This is a single char, so a delimiter can only be one character.
        /// </summary>
        public char DelimiterOrderSms { get; set; } = ' '; // until a Delimiter row says otherwise
        public bool FactorPrint { get; set; }
        public string CurrentTelegramSession { get; set; } = "";
    }
}
