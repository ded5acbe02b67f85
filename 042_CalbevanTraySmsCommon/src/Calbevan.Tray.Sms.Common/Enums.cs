/*
 * Enumerations shared by the SMS tray code: message and pattern modes, send devices, scheduling
 * types, person and phone lists, and setting keys. Most members have explicit numbers, and several
 * enums add alias names that reuse an existing member's value, so one number can carry several
 * names. Code that casts between these enums or to integers depends on the numbers, not the names.
 */
namespace Calbevan.Tray.Sms.Common
{
    /// <summary>
    /// Values are not in declaration order and leave gaps. ChequeReminder and ManagementMessage are
    /// both 11, as are the alias pairs below. A switch therefore cannot list both names as case
    /// labels, and ToString on such a value gives only one of the names, with no guarantee which
    /// one.
    /// </summary>
    public enum enumSendMessageMode
    {
        SendAll = 0,
        BirthDayReminder = 1,
        LoanReminder = 2,
        FactorReminder = 3,
        ChequeReminder =11,
        AutoAnswer = 5,
        Divert = 8,
        Schedule = 4,
        Match = 7,
        Operation = 10,
        OpSaleFactor = 201,
        OpRecive = 206,
        OpPay = 207,
        OpBuy = 204,
        OpOrder = 208,
        OrderSms=240,
        VoiceMessage=241,
        ManagementMessage=11,
        // the names 043 gives the same rows (RemType): the operation messages keep their operation type id
        AutoSecretary = AutoAnswer,
        Matching = Match,
        RequestMessage = OrderSms,
        FactorSale = OpSaleFactor,
        FactorBuy = OpBuy,
        FactorReturnBuy = OpBuy, // no operation type of its own here
        FactorReceipt = OpRecive,
        FactorExpence = OpPay,
    }
    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no named member; enumMessageType works
    /// the same way.
    /// </summary>
    public enum enumDelimiter
    {
        CSVDelimiter=1,
        TabDelimiter=2,
        CustomDelimitir=3
    }
    public enum enumMessageType
    {
        Public=1,
        FromList=2,
        Management=3
    }
    /// <summary>
    /// This enum shares some names with enumSendMessageMode but not all of their numbers:
    /// ChequeReminder is 4 here and 11 there. Casting by number therefore does not keep the name;
    /// for example, enumSendMessageMode.Schedule (4) becomes ChequeReminder.
    /// </summary>
    public enum enumPatternMode
    {
        Public=0,
        BirthDayReminder=1,
        LoanReminder=2,
        FactorReminder=3,
        ChequeReminder=4,
        OpSaleFactor = 201,
        OpRecive = 206,
        OpPay = 207,
        OpBuy = 204,
        OpOrder = 208,
        ManagementMessage = 11,

    }

    /// <summary>
    /// Consecutive from 0, so NoRefresh is also the value of an unset field of this type.
    /// </summary>
    public enum enumRefreshMainPageType
    {
        NoRefresh=0,
        ConnectToWeb=1,
        ConnectToGsm=2,
        SendAll=3,
        SendMessageWithWeb=4,
        SendMessageWithGsm=5,
        SendMessageWithTelegram=6,
        GSMChangeCharge=7
    }

    public enum enumSendMessageDeviceType
    {
        Web=1,
        GsmModem=2,
        Telegram=3,
        // the names 043 gives them: a message sent from the PC goes through the web service ("W"), else the modem ("M")
        ApplicationPC = Web,
        LocalDevice = Web,
        Mobile = GsmModem,
    }

    public enum enMessageCode { DEFAULT = 0, GSM = 1, HEX = 2, UCS2 = 3, IRA = 4, PCCP437 = 5, CUSTOM = 6 }

    /// <summary>
    /// SchedulingTypeConverter turns 0 to 3 into display text. Once is OnlyThis under another name,
    /// so both give the same text.
    /// </summary>
    public enum enumSchedulingType
    {
        OnlyThis=0,
        Daily=1,
        Weekly=2,
        Monthly=3,
        Once = OnlyThis,
    }

    /// <summary>
    /// Vendor and Customer reuse the numbers of Persons and Members, so a mode of 1 reads as
    /// Persons, PersonInfo and Vendor alike.
    /// </summary>
    public enum enumPersonListMode
    {
        Persons = 1,
        Members = 2,
        Staff=3,
        PhoneBook=4,
        PersonInfo = Persons,
        Staffs = Staff,
        Phonebook = PhoneBook,
        // the groups: of persons (PerGrp) and of members (MemberGroup)
        Vendor = Persons,
        Customer = Members,
        All = 5,
    }

    /// <summary>
    /// Members after ConnType = 36 count up by one: RemmemberMe is 37 and HttpsVoice is 74, which
    /// leaves 75 to 78 unused before ChequeBit = 79. Adding or removing a member inside an implicit
    /// run shifts every later member of that run.
    /// </summary>
    public enum enumSmsSettings
    {
        ComPort = 1,
        BaudRate = 2,
        DataBit = 3,
        Parity = 4,
        Format = 5,
        Delimiter = 6,
        OrdderKey = 7,
        Validation = 8,
        RemainKey = 9,
        LastFactKey = 10,
        PriceListKey = 11,
        StopBit = 12,
        PriceKey = 13,
        PassKey = 14,
        PeriodKey = 15,
        SimCard = 16,
        PersonCode = 17,
        FactorPrint = 18,
        FactPrintArgumanm = 19,
        smsText = 20,
        Device = 21,
        Delivery = 22,
        ModemConnection = 23,
        SMSCounter = 24,
        BirthDayBit = 25,
        BirthDayText = 26,
        BirthDayDays = 27,
        FactorRecievBit = 28,
        FactorRecievText = 29,
        FactorRecievDays = 30,
        LoanBit = 31,
        LoanText = 32,
        LoanDays = 33,
        user = 34,
        Pass = 35,
        ConnType = 36,
        RemmemberMe,
        DivToMob,
        DivToMail,
        EmailAddress,
        Pass2,
        OutGoingServer,
        Subject,
        DisplayName,
        Port,
        SSL,
        FASMSCost,
        ENSMSCost,
        validMobile1,
        validMobile2,
        GetChargeFormat,
        SetChargeFormat,
        ChargeSimCard,
        HSDPAmodem,
        SMSOp_FactFo,
        SMSOp_FactKh,
        SMSOp_Daryaft,
        SMSOp_Pardakht,
        https,
        SMSOp_FactFoText,
        SMSOp_FactKhText,
        SMSOp_DaryaftText,
        SMSOp_PardakhtText,
        SMSOp_FactFoType,
        SMSOp_FactKhType,
        SMSOp_DaryaftType,
        SMSOp_PardakhtType,
        Order_IsActive,
        ServiceProviderName,
        DataTableServiceProvider,
        UserVoice,
        PassVoice,
        NamsAcc,
        HttpsVoice,
        ChequeBit=79,
        /// <summary>
        /// ChequeText is 80 implicitly. A member inserted before it would push it to 81, the value
        /// ChequeDays already holds.
        /// </summary>
        ChequeText,
        ChequeDays=81,
        SMSOp_ServicesText = 92,
        SMSOp_Services = 93,
        CountDaySmsOp_Services = 94,
        SMSOp_ServicesType = 95,
        ModemDevice = 96,
        /// <summary>
        /// IsActiveWebServiceSms through IsActiveTelegram count up from ModemDevice = 96 and end at
        /// 105, below the explicit 201 that follows.
        /// </summary>
        IsActiveWebServiceSms,
        DefaultDevice
        ,BirthDaySendDevice
        ,ChequeSendDevice
        ,FactorRecievSendDevice
        ,LoanSendDevice,
        CurrentTelegramSession,
        IsActiveWebServiceVoice,
        IsActiveTelegram,
        /// <summary>
        /// Starts a new run, so the four service-location keys are 201 to 204.
        /// </summary>
        ServiceLocationGsmModem=201,
        ServiceLocationWebSms,
        ServiceLocationWebVoice,
        ServiceLocationTelegram,
        // the names 043's LoadSmsSetting reads the same rows under
        User = user,
        RememberMe = RemmemberMe,
        FactorReciveBit = FactorRecievBit,
        FactorReciveText = FactorRecievText,
        FactorReciveDays = FactorRecievDays,
        FactorSendDevice = FactorRecievSendDevice,
        DefaultSendDevice = DefaultDevice,
        EmailPass = Pass2,
        EmailSubject = Subject,
        EmailDisplayName = DisplayName,
        EmailPort = Port,
        EmailSSL = SSL,
        httpsVoice = HttpsVoice,
        VoiceServiceProviderName = NamsAcc, // the provider name of the voice account (UserVoice, PassVoice, NamsAcc, HttpsVoice)
        DivToEmail = DivToMail,
        DivToMobile = DivToMob,
        OrderKey = OrdderKey,
        FormatOrderSms = Format,
        ValidationOrderSms = Validation,
        DelimiterOrderSms = Delimiter,
    }

    public enum enSystemTryCommands
    {
        TelegramPhoneSend = 40001,
        TelegramCodeSend = 40002,
        TelegramPassSend = 40003,
    }

    public enum enumPhoneListType
    {
        White=0,
        Black=1,
        All=2
    }

    // 043's names of the auto-answer's phone list types (SMSSecretary.PhoneListType) and of the lottery modes (SMSMatch.LotteryMode)
    public enum EnumPhoneListType
    {
        /// <summary>
        /// Each member is cast from enumPhoneListType, so renumbering that enum renumbers these too
        /// and keeps the two equal by value.
        /// </summary>
        Ignore = (int)enumPhoneListType.White, // answer only the numbers of the list
        CantIgnore = (int)enumPhoneListType.Black, // answer all but the numbers of the list
        DontCare = (int)enumPhoneListType.All,
    }

    public enum EnumLotteryMode
    {
        /// <summary>
        /// Consecutive from 0, so All is the value of an unset field.
        /// </summary>
        All = 0,
        Correct = 1,
        jump = 2,
    }
}
