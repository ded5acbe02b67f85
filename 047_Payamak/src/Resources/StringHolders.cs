// Missing from the first commit: the string holders the files of Sms.Design read, each used in one file (their resx
// files are not in the source). A member whose caller looks it up with FindResource holds the resource key (its text is
// in Resources/Strings.xaml); the others hold the text.
using System;

namespace Sms.Design
{
    /// <summary>Shell: the exit question; Setting: the states of Telegram's sign-in.</summary>
    public static class Language
    {
        public const string Error = "خطا";
        public const string AreYouWantToExit = "آیا می خواهید از برنامه خارج شوید؟";
        public const string Exit = "خروج";

        public static class Strings
        {
            public const string StrTgStatusTextDisconnect = "ارتباط با تلگرام برقرار نیست";
            public const string StrTgStatusTextSentPhonenumber = "وارد تلگرام شدید";
            public const string StrTgStatusTextLogoutProgress = "شماره تلفن را وارد کنید";
            public const string StrTgStatusTextSentCode = "کد ارسال شده از تلگرام را وارد کنید";
            public const string StrTelegramAuthWaitOtherDeviceConfirm = "ورود را در دستگاه دیگر خود تایید کنید";
            public const string StrLoginTextStep3 = "رمز دوم حساب تلگرام را وارد کنید";
            public const string StrTelegramAuthWaitRegistration = "این شماره در تلگرام ثبت نام نشده است";
            public const string StrTelegramChatStatusDesc = "مخاطبین: {0}  گفتگوها: {1}";
        }
    }
}

namespace Sms.Design.Resources
{
    /// <summary>Reminder: resource keys of the reminder types, send devices and units.</summary>
    public static class ResourceString
    {
        public const string BirthDayReminderString = "BirthDayReminderString";
        public const string LoanReminderString = "LoanReminderString";
        public const string FactorReminderString = "FactorReminderString";
        public const string ChequeReminderString = "ChequeReminderString";
        public const string SMSLocalString = "SMSLocalString";
        public const string SMSLocalAndOperatorString = "SMSLocalAndOperatorString";
        public const string Day = "Day";
        public const string Minute = "Minute";
    }
}

namespace Sms.Common.Definitions
{
    /// <summary>AutoAnswerWizard: resource keys of its buttons and message.</summary>
    public static class PrtlRsId
    {
        public const string PRTHOMES_Application_Next = "PRTHOMES_Application_Next";
        public const string PRTHOMES_Application_Finish = "PRTHOMES_Application_Finish";
        public const string PrtSms_CommonMessage_AddedSuccessfully = "PrtSms_CommonMessage_AddedSuccessfully";
    }
}

namespace Sms.Design.Properties
{
    /// <summary>AutoAnswerWizard: the caption of its error message (Resources.Designer.cs lacks it; its .resx is not in the source).</summary>
    internal partial class Resources
    {
        internal static string Form_Forms_Error => "خطا";
    }

    /// <summary>AutoAnswerWizard: the caption of its messages.</summary>
    internal static class Messages
    {
        internal const string Information = "اطلاعات";
    }

    /// <summary>Setting: the first item of the port list.</summary>
    internal static class Language
    {
        internal const string PortArgumentNullException = "انتخاب پورت";
    }
}

namespace Sms.Design.Helper.Language
{
    /// <summary>MainView: units and messages of the dashboard.</summary>
    public static class TextDictionary
    {
        public const string RealToman = "ریال";
        public const string Day = "روز";
        public const string ShutDown = "آیا می خواهید از برنامه خارج شوید؟";
        public const string SendAllReminders = "همه یادآوری ها ارسال شوند؟";
        public const string NoBirthdayPatternFound = "متن پیام تبریک تولد تعریف نشده است";
        public const string NoLoanPatternFound = "متن پیام یادآوری اقساط تعریف نشده است";
        public const string NoFactorPatternFound = "متن پیام یادآوری فاکتور تعریف نشده است";
        public const string NoChequePatternFound = "متن پیام یادآوری چک تعریف نشده است";
    }
}

namespace Sms.Design.ViewModels
{
    /// <summary>Setting: the baud rates of the modem (item and value) and the first e-mail server.</summary>
    public static class Res
    {
        public const string StrB1200 = "1200";
        public const string StrB2400 = "2400";
        public const string StrB4800 = "4800";
        public const string StrB9600 = "9600";
        public const string StrB14400 = "14400";
        public const string StrB19200 = "19200";
        public const string StrB38400 = "38400";
        public const string StrB43000 = "43000";
        public const string StrB56000 = "56000";
        public const string StrB57600 = "57600";
        public const string StrB115200 = "115200";
        public const string StrB128000 = "128000";
        public const string StrB256000 = "256000";
        public const string StrB921600 = "921600";
        public const string StrPort_587 = "پورت 587";
    }

    /// <summary>Setting: its messages.</summary>
    public static class Resource1
    {
        public const string Alert = "پیام";
        public const string Error = "خطا";
        public const string Set_Set_Seccessfully = "تنظیمات با موفقیت ذخیره شد";
        public const string Not_Detect_FindSomePort = "مودمی روی پورت ها پیدا نشد";
        public const string ListPort_Not_Refresh = "مودم فعال است: فهرست پورت ها به روز نمی شود";
        public const string Err_Set_SMS_prop = "ذخیره تنظیمات انجام نشد";
        public const string Err_Inc_UserName_Pass = "نام کاربری یا کلمه عبور نادرست است";
    }

    /// <summary>Setting: the text of Telegram's sign-in button.</summary>
    public static class UnitySettings
    {
        public const string TitleBtnUserName = "ورود";
    }

    /// <summary>SendMessage: its warnings; DontReceiveParametr is the mark of a parameter the message still holds.</summary>
    public static class Resources_farsi
    {
        public const string warning = "هشدار";
        public const string numberLessThanMessageText = "تعداد شماره ها کمتر از متن پیام ها است";
        public const string noMessageTextToSend = "متنی برای ارسال وجود ندارد";
        public const string DontReceiveParametr = "@";
    }

    /// <summary>SchedulingMessageList: a resource key and the names of its properties.</summary>
    public static class Ln
    {
        public const string TelegramChannel = "TelegramChannel";
        public const string Active = "Active";
        public const string SelSearchTypeList = "SelSearchTypeList";
        public const string SearchText = "SearchText";
        public const string SelSchedulingList = "SelSchedulingList";
    }

    /// <summary>TemplateViewModel: the message and caption of a deletion.</summary>
    public static class language
    {
        public static string picture(string key)
        {
            return key == "delete" ? "آیا از حذف الگوی انتخاب شده اطمینان دارید؟" : key;
        }

        public static string caption(string key)
        {
            return key == "pay" ? "پیام" : key;
        }
    }

    /// <summary>OutputMessages: its questions and messages.</summary>
    public static class GeneralLangResource
    {
        public const string DeletePopupHeader = "صف ارسال";
        public const string SelectYourMsgsMsg = "لطفا پیام های مورد نظر را انتخاب کنید";
        public const string DeleteConfirmCheckMsg = "پیام های انتخاب شده حذف شوند؟";
        public const string ConfirmDeletion = "آیا از حذف اطمینان دارید؟";
        public const string SendAgainConfirmCheckMsg = "پیام های انتخاب شده دوباره ارسال شوند؟";
        public const string DeleteMsg = "همه پیام ها حذف شوند؟";
    }

    /// <summary>InputMessages: resource keys of its search types (Name … AllSearch) and its messages.</summary>
    public static class CaptionResources
    {
        public const string Name = "strName";
        public const string MobileNumber = "MobileNumber";
        public const string MessageText = "Text";
        public const string AllSearch = "strAll";
        public const string ConfirmationNotification = "تایید";
        public const string Error = "خطا";
        public const string DeleteSelectedRecords = "پیام های انتخاب شده حذف شوند؟";
        public const string Delete = "پیام حذف شود؟";
        public const string AtLeast1Record = "حداقل یک پیام را انتخاب کنید";
    }

    /// <summary>TemplateGroup: its messages.</summary>
    public static class Translate
    {
        public const string ErrorTitle = "خطا";
        public const string DelTitle = "حذف";
        public const string DelMess = "گروه انتخاب شده حذف شود؟";
    }

    /// <summary>MatchAndPoll: the resource key of "all" and the place of the count in a message.</summary>
    public static class LanguageKeyword
    {
        public const string AllKey = "strAll";
        public const string Count = "{Count}";
    }

    /// <summary>MatchAndPoll: the messages of the program's language.</summary>
    public class GlobalViewModel
    {
        public static GlobalViewModel Instance { get; } = new GlobalViewModel();
        public LanguageCollection GlobalLanguageCollection { get; } = new LanguageCollection();

        public class LanguageCollection
        {
            public string SendConfirmMessageWithCount => "پیام به " + LanguageKeyword.Count + " شماره ارسال شود؟";
            public string Language_Msg_EmptySendList => "شماره ای برای ارسال وجود ندارد";
            public string Language_Meesage_Caption_Question => "سوال";
        }
    }
}

namespace Sms.Design.ViewModels.MatchWizard.DesignLanguage
{
    /// <summary>AnswerMatchWizard: its deletion question.</summary>
    public static class StringResources
    {
        public const string Mes_DeleteItems = "گزینه های انتخاب شده حذف شوند؟";
        public const string Cap_Delete = "حذف";
    }
}

namespace Sms.Design.ViewModels.RequestMessageWizard
{
    /// <summary>RequestWizard: resource keys of its steps and messages.</summary>
    public static class ResourceKeyName
    {
        public const string Error = "Error";
        public const string ThereIsAnError = "ThereIsAnError";
        public const string Order = "ORDER";
        public const string PreviousPage = "PreviousPage";
        public const string KeySms = "KeySms";
        public const string Information1 = "Information1";
    }
}

namespace Payamak.Resources
{
    /// <summary>OrderRequestWizard: the texts of the order format.</summary>
    public static class RequestMessage
    {
        public const string RequestMessageUserValidator = "کد کاربر";
        public const string RequestMessageDescription = "توضیحات";
        public const string RequestMessageStockQuantity = "تعداد";
        public const string RequestMessageHelpMessageFormat = "قالب پیام";
        public const string OrderProduct = "کد کالا";
        public const string OrderPerson = "کد شخص";
    }

    /// <summary>OrderRequestWizard: the mark of a space in a format.</summary>
    public static class definition
    {
        public const string PercentSpaceSimple = "%s";
    }
}

namespace CS
{
    /// <summary>MatchParticipantList: the name of its Title property.</summary>
    public static class General
    {
        public const string TitleName = "Title";
    }
}

namespace Sms.Resources.Language
{
    /// <summary>MatchAndPoll: its messages.</summary>
    public static class Resource_en
    {
        public const string Language_Meesage_Caption_Information = "اطلاعات";
        public const string Language_Meesage_Caption_Question = "سوال";
        public const string Language_Meesage_Caption_Warning = "هشدار";
        public const string Language_Msg_SaveInQueue = "پیام ها در صف ارسال قرار گرفتند";
        public const string MessageMatchUpdate_msg_SelectNumberOfWinner = "تعداد برندگان را تعیین کنید";
        public const string MessageMatch_msg_LotteryCompleted = "قرعه کشی این مسابقه انجام شده است";
        public const string MessageMatch_msg_MatchNoParticipant = "این مسابقه شرکت کننده ای ندارد";
        public const string MessageMatch_msg_MatchNotFinish = "مسابقه هنوز به پایان نرسیده است";
        public const string MessageMatch_msg_NoWinner = "برنده ای وجود ندارد";
        public const string MessageMatch_msg_Over = "تعداد برندگان از شرکت کنندگان بیشتر است";
        public const string SMSSendAndSearch_msg_DeleteMatch = "مسابقه انتخاب شده حذف شود؟";
    }

    /// <summary>SchedulingMessageList: its questions.</summary>
    public static class Strings
    {
        public const string Are_you_sure_for = "آیا اطمینان دارید";
        public const string Are_you_sure_to_delete = "آیا از حذف اطمینان دارید؟";
        public const string Are_you_sure_to_disable = "غیرفعال شود؟";
        public const string Are_you_sure_to_enable = "فعال شود؟";
        public const string Confirm = "تایید";
        public const string Information = "اطلاعات";
        public const string The_scheduling_message_you_chose_to_delete_will_not_be_sent = "پیام زمان بندی شده ای که حذف کردید ارسال نخواهد شد";
    }
}

namespace Calbevan.Sms.Language
{
    /// <summary>ViewModelLocator: the page of each navigation key (the XAML paths of this project).</summary>
    public static class SplashChar
    {
        public const string Router_Main = "/src/Payamak/Design/MainView.xaml";
        public const string Router_DocumentFromTextFile = "/src/Sms.Design/Views/FromDatabaseFile/FromTextFile.xaml";
        public const string Router_DocumentFromExcelFile = "/src/Views/FromDatabaseFile/FromExcelFile.xaml";
        public const string Router_DocumentFromAccessFile = "/src/Views/FromDatabaseFile/FromAccessFile.xaml";
        public const string Router_DocumentFromSqlFile = "/src/Views/FromDatabaseFile/FromSqlFile.xaml";
        public const string Router_BuyCharge = "/src/____/_______________/BuyCharge.xaml";
        public const string Router_Test = "/src/Views/Messages/MyMessages/Test.xaml";
        public const string Router_MoveMessage = "/src/Privorio.DESIGN/Views/MoveMessage.xaml";
        public const string Router_SendVoiceMessage = "/src/SendVoiceMessage.xaml";
        public const string Router_SendMessage = "/src/Sms/Design/Views/SendMessage.xaml";
        public const string Router_RequestMessage = "/src/Sms.Design/Views/RequestMessage.xaml";
        public const string Router_Template = "/src/SmsCentral/Sms.Design/Views/Templates.xaml";
        public const string Router_Setting = "/src/PersonalTools/SMS/SmsPayamak/Sms.Design/Views/Setting.xaml";
        public const string Router_OutputMessages = "/src/DS/Design/Views/OutputMessages.xaml";
        public const string Router_InputMessages = "/src/Module/4-MessageSending/SMS/Design/Views/19-InputMessages.xaml";
        public const string Router_MatchAndPoll = "/src/Module/4-MessageSending/SMS/Design/Views/20-MatchAndPoll.xaml";
        public const string Router_OperationMessage = "/src/StimulsoftResources/Scripts/OperationMessage.xaml";
        public const string Router_Reminder = "/src/Sms.Design/Views/Reminder.xaml";
        public const string Router_SendMessageScheduling = "/src/Design/Design.Views.Messages/SendMessageScheduling.xaml";
        public const string Router_AutoAnswer = "/src/____/_______________/AutoAnswer.xaml";
    }
}

/// <summary>187 (CustomScheduling) and RequestWizard: the strings an obfuscator took out, recovered from their use.</summary>
public static class P8t309kfPED8Poi1qp
{
    public static class d8Jyh9eEO6ASfbkjp3
    {
        public static string WTSCnJg8xc(int id)
        {
            switch (id)
            {
                case 1412: return "Title";      // OnPropertyChanged in the Title setter
                case 1426: return "_";          // the prompt of the masked time text, taken out before its split at ':'
                default: throw new ArgumentOutOfRangeException(nameof(id));
            }
        }
    }
}

/// <summary>MatchParticipantList: the strings an obfuscator took out, recovered from their use.</summary>
public static class StackingConstancts
{
    public static class StackingVariables
    {
        public static string WTSCnJg8xc(int id)
        {
            switch (id)
            {
                case 8580: return "MobileNumber";   // resource key of search type 1 (the participant's mobile number)
                case 8528: return "Text";           // resource key of search type 2 (the participant's answer text)
                case 7302: return "SearchTypeList"; // property names
                case 9472: return "CountOfList";
                default: throw new ArgumentOutOfRangeException(nameof(id));
            }
        }
    }
}
