// The enums of the Payamak programs (no first-commit file holds them): members as their callers in 047, 050, 051 and
// 053 name them. Byte values are the ones stored in the database: SMSQueue/FreeSMS.RemType (the FreeSMS counters of
// 043 DataAccess read 0-3,6,8 as normal, 4 scheduled, 5 and 10 auto-answer and operation, 7 match; the operation, order
// and voice numbers are those of 042's enumSendMessageMode, which the service writes to the same tables), SMSSetting.id.
namespace Sms.Common
{
    public enum enumSendMessageDeviceType
    {
        None = 0,
        Web = 1,
        Modem = 2,
        Telegram = 3,
        Voice = 4,
        // other names of the same devices in the callers
        WebService = Web, LineP = Web, KhSend = Web,
        GSM_Modem = Modem, Hardware = Modem, Owner = Modem, PerDevice = Modem,
        AppVoiceSender = Voice,
    }

    public enum enumSendMessageMode : byte
    {
        Text = 0,
        Normal = 0,
        SendBirtDayMessages = 1,
        GetEndMonthForLoan = 2,
        GetEndMonthForChargeMessage = 3,
        Scheduling = 4,
        Secretary = 5,
        Matching = 7,
        checkinbox = 8,
        Operation = 10,
        GetEndMonthForcheck = 11,
        FactorSale = 201,
        FactorBuy = 204,
        FactorReturnBuy = 205,
        FactorReceipt = 206,
        FactorExpence = 207,
        RequestMessage = 240,
        Voice = 241,
    }

    /// <summary>SMSSetting.id of each setting, as 042's enumSmsSettings numbers the rows of the table the service shares
    /// (its names: user, RemmemberMe, DivToMob, DivToMail, Pass2, Subject, DisplayName, Port, SSL, NamsAcc, OrdderKey,
    /// Format, Validation, Delimiter, FactorRecievBit/Text/Days/SendDevice, DefaultDevice, HttpsVoice).</summary>
    public enum enumSmsSettings
    {
        ComPort = 1, BaudRate = 2, FormatOrderSms = 5, DelimiterOrderSms = 6, OrderKey = 7, ValidationOrderSms = 8,
        RemainKey = 9, LastFactKey = 10, PriceKey = 13, PassKey = 14, PeriodKey = 15, FactorPrint = 18,
        BirthDayBit = 25, BirthDayText = 26, BirthDayDays = 27, FactorReciveBit = 28, FactorReciveText = 29,
        FactorReciveDays = 30, LoanBit = 31, LoanText = 32, LoanDays = 33, User = 34, Pass = 35, RememberMe = 37,
        DivToMobile = 38, DivToEmail = 39, EmailAddress = 40, EmailPass = 41, OutGoingServer = 42, EmailSubject = 43,
        EmailDisplayName = 44, EmailPort = 45, EmailSSL = 46, FASMSCost = 47, ENSMSCost = 48, https = 59,
        ServiceProviderName = 69, UserVoice = 71, PassVoice = 72, VoiceServiceProviderName = 73, httpsVoice = 74,
        ChequeBit = 79, ChequeText = 80, ChequeDays = 81, ModemDevice = 96, IsActiveWebServiceSms = 97,
        DefaultSendDevice = 98, BirthDaySendDevice = 99, ChequeSendDevice = 100, FactorSendDevice = 101,
        LoanSendDevice = 102, CurrentTelegramSession = 103,
    }

    public enum enumPersonListMode
    {
        None = 0,
        PerInf = 1,
        Member = 2,
        Staff = 3,
        Phonebook = 4,
        All = 5,
        Loan = 6,
        Cheque = 7,
        SelectPerson = 8,
        // the names the lists of Sms.Design open them with
        PersonList = PerInf, SmsSend = PerInf,
        MemberList = Member, MemberSend = Member,
        StaffList = Staff, StaffSend = Staff,
        PhoneBook = Phonebook,
    }

    /// <summary>The OperationTypeId of the template parameters (Parameter rows) offered for a message; 0 = all messages.</summary>
    public enum enumPatternMode
    {
        Manual = 0,
        TemplatePattern = 1,
        Email = 2,
        Telegram = 3,
        AutoAnswerIrancell = 4,
        AutoAnswerTelephone = 5,
    }

    /// <summary>Where the numbers of a list came from (Sms.Design's number lists).</summary>
    public enum enumPhoneListType { Normal, Manual, Person, Addressbook, Creator, File, CustomList, IsMatch }

    /// <summary>What changed, for the main page to show again (Settings.Default.RefreshMainPage; 0 is nothing).</summary>
    public enum enumRefreshMainPageType : byte { All = 1, SimcardCharge, SimcardChanged, SettingsChanged, GetServiceText, SendMessage }

    /// <summary>The kinds of message of an auto-answer (public or per person) and of a number list (SMS, direct, voice).</summary>
    public enum enumMessageType { PublicMessage = 1, NotPublicMessage = 2, Sms = 3, DirectSms = 4, VoiceMessage = 5 }

    public enum enumMessagePatternsType { SMS, Email, Telegram }

    /// <summary>SMSScheduling.Type, numbered as 042's enumSchedulingType (OnlyThis, Daily, Weekly, Monthly).</summary>
    public enum enumSchedulingType : byte { Onetime = 0, Daily = 1, Weekly = 2, Monthly = 3 }

    /// <summary>SMSScheduling.SendStatus.</summary>
    public enum enumSendStatus : byte { NotSend = 0 }

    /// <summary>The kind of an operation message's variable (Parameter): text or an amount.</summary>
    public enum enumVarType { eVariable, eVariableDouble }
}
