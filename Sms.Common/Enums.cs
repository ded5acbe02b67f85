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
        WebService = Web,
        GSM_Modem = Modem,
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

    public enum enumSmsSettings
    {
        FASMSCost = 1, ENSMSCost, BirthDayBit, BirthDayText, BirthDayDays, BirthDaySendDevice,
        FactorReciveBit, FactorReciveText, FactorReciveDays, FactorSendDevice,
        LoanBit, LoanText, LoanDays, LoanSendDevice, ChequeBit, ChequeText, ChequeDays, ChequeSendDevice,
        User, Pass, RememberMe, https, ServiceProviderName, IsActiveWebServiceSms,
        ComPort, BaudRate, ModemDevice, DefaultSendDevice,
        EmailAddress, OutGoingServer, EmailPass, EmailSubject, EmailDisplayName, EmailPort, EmailSSL,
        UserVoice, PassVoice, RememberMeVoice, httpsVoice, VoiceServiceProviderName, DivToEmail, DivToMobile,
        OrderKey, RemainKey, PeriodKey, LastFactKey, PassKey, PriceKey, FormatOrderSms, ValidationOrderSms, DelimiterOrderSms,
        FactorPrint, CurrentTelegramSession,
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
}
