// The features of the hardware lock: the value is the feature's index in the lock's LockFeatures list.
namespace Sms.Common.Lock
{
    public enum enumFeatures
    {
        /// <summary>
        /// Features.CheckAccess compares each value with Feature.Code, so renumbering a member
        /// makes it check a different lock entry. The members run from 1 to 56 with no gaps, and 0
        /// is not used. Any code the lock did not return counts as refused.
        /// </summary>
        BirthDay = 1, CanUse_BirthDayReminder = 2, CanUse_ChequeReminder = 3, CanUse_FactorReminder = 4,
        CanUse_LoanReminder = 5, Checkey = 6, Demander = 7, FreeDeviceType = 8, LastFactor = 9, MainReseller = 10,
        MessageQueue = 11, ModemChargeInquiry = 12, MultiTrader = 13, OperationMessage = 14, Profile = 15,
        PublicDeviceType = 16, ReminderBirthday = 17, ReminderCheque = 18, ReminderFactor = 19, ReminderLoan = 20,
        RequestAccountBalance = 21, RequestChequeStatus = 22, RequestProductInventory = 23,
        ScheduleEachDayMessageForAll = 24, ScheduleMessageForAll = 25, ScheduleMessageForBoss = 26,
        ScheduleMonthlyMessageForAll = 27, ScheduleWeeklyMessageForAll = 28, ScheduleYearlyMessageForAll = 29,
        Scheduled_Menu_Can_Send_All = 30, SendByModem = 31, SendByTelegram = 32, SendByWeb = 33, SendEmail = 34,
        SendFromAccessFile = 35, SendFromExcelFile = 36, SendFromSqlDatabase = 37, SendFromTextFile = 38,
        SendMessage = 39, SendTelegram = 40, SentMessages = 41, ShowAccountInfo = 42, SmsCompetition = 43,
        SmsLottery = 44, SmsOnBuyFactor = 45, SmsOnCheque = 46, SmsOnPayment = 47, SmsOnReceipt = 48,
        SmsOnSaleFactor = 49, Uses_Autoreply_SMS = 50, Voice_Queue_Menu_Can_Send_All = 51, eAffairs = 52,
        eAppointment = 53, eBirthday = 54, eLendMoney = 55, eOffice = 56,
    }
}
