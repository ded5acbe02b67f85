/*
 * Each test calls one static method of the SMS worker with an empty connection string, so a rule
 * that needs the database fails and the test sees only the answer the rule gives before that.
 * AutoAnswers builds the secretary and its phone list for the auto-answer tests. The order-SMS
 * test first resets the shared Settings.Default and then writes the keys, format and delimiter
 * that the parse reads.
 */
using System;
using Calbevan.Tray.Sms.Common;
using Calbevan.Tray.Sms.DAL;
using Xunit;
using Settings = Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings;

namespace Calbevan.Tray.Sms.Tests
{
    /// <summary> The rules of the SMS worker that decide before, or without, the accounting database (there is none here:
    /// where a rule goes on to it, the data layer fails and the rule's own answer is what comes back) </summary>
    public class TextAndVoiceMessageTests
    {
        /// <summary>
        /// Passed to every call below where a connection string is expected.
        /// </summary>
        private const string NoDatabase = "";

        /// <summary>
        /// Builds one secretary with ID 1 and returns the bool that CheckAutoAnswerAndSaveToQueue
        /// gives. The listType value is cast to byte because PhoneListType is stored as a byte.
        /// </summary>
        private static bool AutoAnswers(byte contain, EnumPhoneListType listType, string message, string from, string persianKey, string englishKey,
            params string[] list)
        {
            var secretary = new SMSSecretary { ID = 1, Contain = contain, PhoneListType = (byte)listType, Text = "answer", TextForPerson = "answer" };
            // Each listed number becomes one phone-list row, and its SecretaryID of 1 ties it to
            // the secretary above.
            var mobiles = Array.ConvertAll(list, mobile => new SmsSecretaryMobileList { SecretaryID = 1, MobileNumber = mobile });
            return TextAndVoiceMessage.CheckAutoAnswerAndSaveToQueue(NoDatabase, secretary, mobiles, message, from, -1, persianKey, englishKey,
                enumSendMessageDeviceType.GsmModem);
        }

        [Fact]
        public void AutoAnswer_MatchesTheKeyAsTheSecretarySays()
        {
            var any = EnumPhoneListType.DontCare;
            // 0 contains the key, 1 starts with it, 2 ends with it, 3 is it (any case); else any message, when there is no key
            Assert.True(AutoAnswers(0, any, "please send PRICE list", "09121234567", "", "PRICE"));
            // In mode 1 the key must start the message, and here "please" comes before it.
            Assert.False(AutoAnswers(1, any, "please send PRICE list", "09121234567", "", "PRICE"));
            Assert.True(AutoAnswers(1, any, "PRICE list", "09121234567", "", "PRICE"));
            // A Persian key goes in through persianKey while englishKey stays empty; in mode 2 it
            // must end the message.
            Assert.True(AutoAnswers(2, any, "لطفا قیمت", "09121234567", "قیمت", ""));
            Assert.False(AutoAnswers(2, any, "قیمت لطفا", "09121234567", "قیمت", ""));
            Assert.True(AutoAnswers(3, any, "price", "09121234567", "", "PRICE"));
            Assert.False(AutoAnswers(3, any, "price list", "09121234567", "", "PRICE"));
            // A mode outside 0 to 3 with both keys null answers any message.
            Assert.True(AutoAnswers(9, any, "anything", "09121234567", null, null));
            // The same mode refuses once a key is set.
            Assert.False(AutoAnswers(9, any, "anything", "09121234567", "", "PRICE"));
            // An empty message is not answered even in mode 0.
            Assert.False(AutoAnswers(0, any, "", "09121234567", "", "PRICE"));
        }

        [Fact]
        public void AutoAnswer_TakesTheSendersByItsPhoneList_ComparingTheLastTenDigits()
        {
            // With Ignore, the sender is answered only when it is on the list. Here 09121234567
            // and +989121234567 share their last ten digits, 9121234567, so they match.
            Assert.True(AutoAnswers(0, EnumPhoneListType.Ignore, "PRICE", "09121234567", "", "PRICE", "+989121234567"));
            Assert.False(AutoAnswers(0, EnumPhoneListType.Ignore, "PRICE", "09351234567", "", "PRICE", "+989121234567"));
            // With CantIgnore, a listed sender is refused: 989121234567 and 09121234567 both end
            // in 9121234567. An unlisted sender is answered, and DontCare disregards the list
            // entirely.
            Assert.False(AutoAnswers(0, EnumPhoneListType.CantIgnore, "PRICE", "989121234567", "", "PRICE", "09121234567"));
            Assert.True(AutoAnswers(0, EnumPhoneListType.CantIgnore, "PRICE", "09351234567", "", "PRICE", "09121234567"));
            Assert.True(AutoAnswers(0, EnumPhoneListType.DontCare, "PRICE", "09351234567", "", "PRICE", "09121234567"));
        }

        [Fact]
        public void AutoAnswer_MatchesAnEnglishKeyWrittenInSmallLetters()
        {
            var any = EnumPhoneListType.DontCare;
            // A lower-case English key still matches the same word in upper or mixed case, in
            // modes 0, 1 and 2.
            Assert.True(AutoAnswers(0, any, "please send price list", "09121234567", "", "price"));
            Assert.True(AutoAnswers(1, any, "Price list", "09121234567", "", "price"));
            Assert.True(AutoAnswers(2, any, "send the Price", "09121234567", "", "price"));
        }

        [Fact]
        public void AutoAnswer_TakesAShortNumberByItsPhoneList()
        {
            // A short number such as 1000 matches its own list entry as written. An entry of 1000
            // does not block a full mobile sender under CantIgnore.
            Assert.True(AutoAnswers(0, EnumPhoneListType.Ignore, "PRICE", "1000", "", "PRICE", "1000"));
            Assert.True(AutoAnswers(0, EnumPhoneListType.CantIgnore, "PRICE", "09121234567", "", "PRICE", "1000"));
        }

        [Fact]
        public void OrderSms_IsReadByTheFormatOfTheSettings_AndAWrongOneIsAnsweredWithTheFormat()
        {
            var settings = Settings.Default;
            // Reset clears values that other tests may have left in the shared settings before the
            // keys are set.
            settings.Reset();
            settings.OrderKey = "Order";
            settings.RemainKey = "MANDE";
            settings.PeriodKey = "GARDESH";
            settings.FormatOrderSms = "31245"; // key, user name, password, goods codes, quantities
            settings.DelimiterOrderSms = '*';

            // Every case here expects no parsed values, so only the reply text is compared.
            string Check(string message)
            {
                var values = TextAndVoiceMessage.CheckFormatSmsOrder(NoDatabase, message, "09121234567", out var response, out var person);
                Assert.Null(values);
                return response;
            }

            Assert.Equal("", Check(""));
            Assert.Equal("", Check("hello")); // no key: not an order SMS
            // The message holds the key, matched regardless of case, but in the second field
            // instead of the first. The reply therefore lists the five format fields in order,
            // each followed by the delimiter.
            Assert.Equal("کلیددرخواست*نام کاربری*رمزعبور*کدکالا*تعدادکالا*", Check("ali*ORDER*123*7*2"));
            Assert.Equal("خطا", Check("order*ali*123*7*2")); // the format holds: the person's check needs the database
        }

        [Fact]
        public void DataLayer_GoesThroughItsModelToTheDatabase()
        {
            using (var database = new DatabaseAddress())
            {
                // The data layer is expected to reach SQL Server at this address and fail there
                // with a SqlException.
                Assert.Throws<System.Data.SqlClient.SqlException>(() => DataAccess.LoadSmsSetting(database.ConnectionString));
                // Wait(0) returns at once without blocking, so this asserts that the address was
                // already signalled by the attempt above.
                Assert.True(database.Sessions.Wait(0));
            }
        }

        [Fact]
        public void Licence_TheLockRefuses_BeforeTheDatabaseIsAsked()
        {
            // Assert.Throws matches the exact type, so the lock check must throw a plain Exception
            // and not a subclass.
            var refused = Assert.Throws<Exception>(() => LockOperation.ReadAndCheckLock(NoDatabase));
            Assert.Equal("اطلاعات قفل شما صحیح نمی باشد", refused.Message);
        }
    }
}
