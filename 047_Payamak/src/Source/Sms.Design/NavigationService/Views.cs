/*
 * Page keys passed to INavigationService.NavigateTo; explicit values run consecutively from 0 to
 * 29.
 */
namespace Sms.Design.NavigationService
{
    public enum Views
    {
        Main = 0,
        SendMessage = 1,
        Setting = 2,
        Template = 3,
        InputMessages = 4,
        HeaderBar = 5,
        NumberCreator = 6,
        PersonList=7,
        PhoneBook=8,
        ShowNumber=9,
        SmsCreator=10,
        TemplateGroup=11,
        OutputMessages=12,
        SendMessageScheduling=13,
        MatchAndPoll=14,
        MatchWizard=15,
        AutoAnswer=16,
        AutoAnswerWizard=17,
        Reminder=18,
        OperationMessage=19,
        RequestMessage=20,
        MoveMessage=21,
        BuyCharge=22,
        SendVoiceMessage=23,
        VoiceSmsCreator=24,
        FromTextFile=25,
        FromExcelFile=26,
        FromAccessFile = 27,
        FromSqlFile=28,
        ShowNumberWithType=29,

        /// <summary>
        /// With no explicit value, Test takes 30, one past ShowNumberWithType, so adding a member
        /// above it shifts that number.
        /// </summary>
        Test
    }
}
