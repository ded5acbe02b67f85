/*
 * Turns SMS traffic into rows of a database send queue, working through DataAccess. The public
 * SaveMessageInQueue overloads all funnel into one core overload. It resolves or creates a stored
 * text and inserts one queue row per number. The other static methods decide what to queue:
 * auto-answer replies to received messages, match and lottery replies, order, balance and
 * account-cycle requests parsed from a delimited SMS, and pending scheduled and operation
 * messages. These handlers wrap their work in try blocks that log exceptions through Log.Instance
 * instead of rethrowing. SendEmail is a separate SMTP helper driven by application settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Mail;
using Calbevan.Tray.Sms.Common;
using Calbevan.Tray.Calbevan.Tray.Sms.Common;
using System.Globalization;
using Calbevan.Loger;
using System.Net;
using System.Security.Cryptography;

namespace Calbevan.Tray.Sms.DAL
{
    /// <summary>
    /// Implements ITextAndVoiceMessage as a plain data holder, while all behaviour lives in static
    /// methods that take a connection string on every call.
    /// </summary>
    public class TextAndVoiceMessage : ITextAndVoiceMessage
    {
        #region interface

        /// <summary>
        /// The instance properties below only carry per-message data; none of the static methods in
        /// this class read or write them.
        /// </summary>
        public bool Checked { get; set; }

        public int ID { get; set; }

        public int? SMSServiceID { get; set; }

        public int? SMSTextID { get; set; }

        public string MessageText { get; set; }

        public int? PersonID { get; set; }

        public string MobileNum { get; set; }

        public string SendOrRecieveTime { get; set; }

        public string SendOrRecieveDate { get; set; }

        public string Name { get; set; }

        public string LName { get; set; }

        public string SendDeviceType { get; set; }

        public bool? Status { get; set; }

        public int? Type { get; set; }

        public long? RefrenceID { get; set; }

        public long? ScheduleID { get; set; }

        public long? VoiceID { get; set; }

        public string ServiceResultID { get; set; }

        public bool DeliveryStatus { get; set; }

        public string DeliveryTime { get; set; }

        public string SendDeviceTypeDesc { get; set; }

        public string StatusDesc { get; set; }

        public string TypeDesc { get; set; }

        #endregion
        #region method

        #region SaveMessageInQueue

        /// <summary>
        /// Inserts a single queue row for an already stored text id and returns what
        /// DataAccess.InsertSmsQueue returns. Web maps to device code "W" and every other device
        /// value maps to "M". The mode enum is narrowed to a byte for storage.
        /// </summary>
        private static int SaveMessageInQueue(string CurrentConnectionString, SmsNumber Number, int MessageTextId, enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode, int ScheduleId = 0, bool ErrorBit = false, Int64 VoiceFile = 0, string SendTime = "")
        {
            int myOut = -1;
            string mDeviceType = "";
            mDeviceType = SendDevice == enumSendMessageDeviceType.Web ? "W" : "M";
            byte mMode = (byte)Mode;
            myOut = DataAccess.InsertSmsQueue(CurrentConnectionString, MessageTextId, Number.Number, Number.PersonId, mDeviceType, ScheduleId, mMode, ErrorBit, VoiceFile, SendTime);
            return myOut;
        }

        /// <summary>
        /// Core overload that every public overload below calls. A single-element MessageText sends
        /// that one text to every number. A longer array pairs texts with numbers by position, so
        /// numbers [A, B] with texts ["x", "y"] queue x for A and y for B. In that case MessageText
        /// needs at least as many entries as NumberList.
        /// </summary>
        public static bool SaveMessageInQueue(string CurrentConnectionString, IEnumerable<SmsNumber> NumberList, string[] MessageText,
                                                enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode, int ScheduleId = 0)
        {
            bool myOut = false;
            // The device code comes from CommonFunc here, unlike the private overload, which maps
            // it inline.
            string mDeviceType = CommonFunc.ConvertEnumDeviceTypeToDbDeviceType(SendDevice);
            byte mMode = (byte)Mode;
            // Texts are stored once and reused: a positive id from GetSmsTextId means the text
            // already exists; otherwise InsertSmsText creates it and its id is used.
            int messageTextId = DataAccess.GetSmsTextId(CurrentConnectionString, MessageText[0]);
            if (!(messageTextId > 0))
            {
                messageTextId = DataAccess.InsertSmsText(CurrentConnectionString, MessageText[0]);
            }
            // Count() and ElementAt(i) are evaluated on each pass. The wrapper overloads pass
            // materialised lists, so indexing does not re-run a query.
            for (int i = 0; i < NumberList.Count(); i++)
            {
                // The per-number text lookup only happens when several texts were given; otherwise
                // the id resolved above is kept for every row.
                if (MessageText.Length > 1)
                {
                    messageTextId = DataAccess.GetSmsTextId(CurrentConnectionString, MessageText[i]);
                    if (!(messageTextId > 0))
                    {
                        messageTextId = DataAccess.InsertSmsText(CurrentConnectionString, MessageText[i]);
                    }
                }
                // PersonId travels with each number; wrappers that start from a bare string use -1
                // for a number with no linked person.
                DataAccess.InsertSmsQueue(CurrentConnectionString, messageTextId, NumberList.ElementAt(i).Number, NumberList.ElementAt(i).PersonId, mDeviceType, ScheduleId, mMode);
            }
            return myOut;
        }

        /// <summary>
        /// Wraps each raw number as an SmsNumber with PersonId -1, then delegates to the core
        /// overload with the same texts.
        /// </summary>
        public static bool SaveMessageInQueue(string currentConnectionString, string[] NumberList, string[] MessageText,
                                              enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode, int ScheduleId = 0)
        {
            bool myOut = false;

            // ToList materialises the projection once, so the core loop's ElementAt calls do not
            // rebuild SmsNumber objects on every access.
            IEnumerable<SmsNumber> Numbers = NumberList.Select(s => new SmsNumber { Number = s, PersonId = -1 }).ToList();
            
            myOut = SaveMessageInQueue(currentConnectionString, Numbers, MessageText, SendDevice, Mode, ScheduleId);

            return myOut;
        }
        /// <summary>
        /// Single-recipient form: the number becomes a one-element list, so only MessageText[0] is
        /// ever paired with it.
        /// </summary>
        public static bool SaveMessageInQueue(string currentConnectionString, SmsNumber Number, string[] MessageText,
                                              enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode, int ScheduleId = 0)
        {
            bool myOut = false;            
            IEnumerable<SmsNumber> NumberList = new List<SmsNumber>() { Number };            
            myOut = SaveMessageInQueue(currentConnectionString, NumberList, MessageText, SendDevice, Mode, ScheduleId);
            return myOut;
        }
        /// <summary>
        /// Single raw number with no known person (PersonId -1), sent through the core overload.
        /// </summary>
        public static bool SaveMessageInQueue(string currentConnectionString, string Number, string[] MessageText,
                                              enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode, int ScheduleId = 0)
        {
            bool myOut = false;
            IEnumerable<SmsNumber> NumberList = new List<SmsNumber>() { new SmsNumber() { Number = Number, PersonId = -1 } };
            myOut = SaveMessageInQueue(currentConnectionString, NumberList, MessageText, SendDevice, Mode, ScheduleId);
            return myOut;
        }

        /// <summary>
        /// Single text for many recipients; it is wrapped in a one-element array so the core
        /// overload shares one text id across all rows.
        /// </summary>
        public static bool SaveMessageInQueue(string currentConnectionString, IEnumerable<SmsNumber> NumberList, string MessageText,
                                              enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode, int ScheduleId = 0)
        {
            bool myOut = false;

            myOut = SaveMessageInQueue(currentConnectionString, NumberList, new string[] { MessageText }, SendDevice, Mode, ScheduleId);

            return myOut;
        }

        /// <summary>
        /// Raw numbers with one shared text; each number gets PersonId -1.
        /// </summary>
        public static bool SaveMessageInQueue(string currentConnectionString, string[] NumberList, string MessageText,
                                              enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode, int ScheduleId = 0)
        {
            bool myOut = false;

            IEnumerable<SmsNumber> Numbers = NumberList.Select(s => new SmsNumber { Number = s, PersonId = -1 }).ToList();
            
            myOut = SaveMessageInQueue(currentConnectionString, Numbers, new string[] { MessageText }, SendDevice, Mode, ScheduleId);

            return myOut;
        }

        /// <summary>
        /// One known recipient and one text; the form used by the auto-answer, match, order,
        /// scheduling and operation handlers.
        /// </summary>
        public static bool SaveMessageInQueue(string currentConnectionString, SmsNumber Number, string MessageText,
                                             enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode, int ScheduleId = 0)
        {
            bool myOut = false;            
            IEnumerable<SmsNumber> Numbers = new List<SmsNumber>() { Number };          
            myOut = SaveMessageInQueue(currentConnectionString, Numbers, new string[] { MessageText }, SendDevice, Mode, ScheduleId);
            return myOut;
        }

        /// <summary>
        /// One raw number and one text, with PersonId -1.
        /// </summary>
        public static bool SaveMessageInQueue(string currentConnectionString, string Number, string MessageText,
                                             enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode, int ScheduleId = 0)
        {
            bool myOut = false;
            IEnumerable<SmsNumber> Numbers = new List<SmsNumber>() { new SmsNumber() { Number = Number, PersonId = -1 } };
            myOut = SaveMessageInQueue(currentConnectionString, Numbers, new string[] { MessageText }, SendDevice, Mode, ScheduleId);
            return myOut;
        }

        #endregion

        /// <summary>
        /// Keeps only the last ten characters so numbers written with and without a country or
        /// trunk prefix compare equal. For example, "+981234567890" (13 characters) becomes
        /// "1234567890". Strings of ten characters or fewer are returned unchanged.
        /// </summary>
        private static string LastTenDigits(string number)
        {
            return number.Length > 10 ? number.Substring(number.Length - 10, 10) : number;
        }

        /// <summary>
        /// Joins the message of an exception and each nested inner exception with " -&gt; ",
        /// recursing until InnerException is null. An exception A wrapping B wrapping C yields "A
        /// -&gt; B -&gt; C".
        /// </summary>
        private string get_inner_Error_messages(Exception ex)
        {
            if (ex.InnerException != null)
                return ex.Message + " -> " + get_inner_Error_messages(ex.InnerException);
            else
                return ex.Message;
        }

        /// <summary>
        /// Decides whether a received message earns an auto-reply and queues it. The first gate is
        /// a keyword test chosen by AutoAnswerSetting.Contain. The second gate is the phone-list
        /// rule in PhoneListType. It returns true only when both gates pass; a false return means
        /// nothing was queued.
        /// </summary>
        public static bool CheckAutoAnswerAndSaveToQueue(string currentConnectionString, SMSSecretary AutoAnswerSetting, IEnumerable<SmsSecretaryMobileList> pMobilelist, string pRecieveMessage, string pNumber, int pPersonId, string pPersianKey, string pEnglishKey, enumSendMessageDeviceType SendDevice)
        {
            bool myOut = false;
            // Null keys become empty strings so the ToUpper calls below cannot throw; an empty key
            // then counts as "not configured".
            if (pPersianKey == null) pPersianKey = "";
            if (pEnglishKey == null) pEnglishKey = "";
            IEnumerable<SmsSecretaryMobileList> list;
            string MessageSenttext;
            try
            {

                // Contain selects the match: 0 is "contains", 1 is "starts with", 2 is "ends
                // with", 3 is "equals". Either key may match, and the comparison is
                // case-insensitive through ToUpper. An empty message never matches.
                switch (AutoAnswerSetting.Contain)
                {
                    case 0:
                        // The non-empty checks on each key stop an empty key from matching
                        // everything, since every string contains and starts with "".
                        if (pRecieveMessage != ""
                            && (
                            (pPersianKey.ToUpper() != "" && pRecieveMessage.ToUpper().Contains(pPersianKey.ToUpper()))
                            || (pEnglishKey.ToUpper() != "" && pRecieveMessage.ToUpper().Contains(pEnglishKey.ToUpper()))))
                            myOut = true;

                        break;
                    case 1:
                        if (pRecieveMessage != ""
                            && ((pPersianKey.ToUpper() != "" && pRecieveMessage.ToUpper().StartsWith(pPersianKey.ToUpper()))
                            || (pEnglishKey.ToUpper() != "" && pRecieveMessage.ToUpper().StartsWith(pEnglishKey.ToUpper()))))
                            myOut = true;
                        break;
                    case 2:
                        if (pRecieveMessage != ""
                            && ((pPersianKey.ToUpper() != "" && pRecieveMessage.ToUpper().EndsWith(pPersianKey.ToUpper()))
                            || (pEnglishKey.ToUpper() != "" && pRecieveMessage.ToUpper().EndsWith(pEnglishKey.ToUpper()))))
                            myOut = true;
                        break;
                    // With exact matching an empty key can only equal an empty message, which the
                    // first condition already rules out.
                    case 3:
                        if (pRecieveMessage != ""
                            && (pPersianKey.ToUpper() == pRecieveMessage.ToUpper()
                            || pEnglishKey.ToUpper() == pRecieveMessage.ToUpper()))
                            myOut = true;
                        break;
                    // For any other Contain value a reply is sent only when neither key is
                    // configured, so every non-empty message qualifies.
                    default:
                        if (pRecieveMessage != "" && pPersianKey == "" && pEnglishKey == "")
                            myOut = true;
                        break;
                }

                if (!myOut) return myOut;
                // The flag is reset so the phone-list rule decides on its own and is not carried
                // over from the keyword result.
                myOut = false;
                // Sender and list entries are compared on their last ten digits, so prefix
                // differences do not break list membership.
                list = pMobilelist.Where(w => LastTenDigits(w.MobileNumber) == LastTenDigits(pNumber));
                switch (AutoAnswerSetting.PhoneListType)
                {
                    // Ignore means reply only to numbers found in the list, CantIgnore means reply
                    // only to numbers absent from it, and DontCare replies to everyone. Any other
                    // PhoneListType value blocks the reply.
                    case (byte)EnumPhoneListType.Ignore:
                        if (list != null && list.Count() > 0) myOut = true;
                        break;
                    case (byte)EnumPhoneListType.CantIgnore:
                        if (list == null || list.Count() == 0) myOut = true;
                        break;
                    case (byte)EnumPhoneListType.DontCare:
                        myOut = true;
                        break;
                    default:
                        break;
                }

                if (!myOut) return myOut;
                MessageSenttext = "";
                // List-based rules send TextForPerson, while DontCare sends the general Text.
                if (AutoAnswerSetting.PhoneListType != (byte)EnumPhoneListType.DontCare) MessageSenttext = AutoAnswerSetting.TextForPerson;
                else
                    MessageSenttext = AutoAnswerSetting.Text;
                // When Parameter is set, a random answer picked from it by CommonFunc is appended
                // after a space.
                if (AutoAnswerSetting.Parameter != null && AutoAnswerSetting.Parameter != "") MessageSenttext = MessageSenttext + " " + CommonFunc.RandomAnswer(AutoAnswerSetting.Parameter);
                // The reply is queued to the sender under the AutoSecretary mode with no schedule
                // id.
                SaveMessageInQueue(currentConnectionString, new SmsNumber { Number = pNumber, PersonId = pPersonId }, MessageSenttext, SendDevice, enumSendMessageMode.AutoSecretary);
                // A copy of the same reply also goes to DivToMob when it is a valid mobile. It is
                // linked to the person owning that number, or to -1 when no person is found.
                if (CommonFunc.ValidMobileNumber(AutoAnswerSetting.DivToMob))
                {
                    PerInf Pii = DataAccess.ExistPersonWithMobile(currentConnectionString, AutoAnswerSetting.DivToMob);
                    int P_id = -1;
                    if (Pii != null) P_id = Pii.code;
                    SaveMessageInQueue(currentConnectionString, new SmsNumber { Number = AutoAnswerSetting.DivToMob, PersonId = P_id }, MessageSenttext, SendDevice, enumSendMessageMode.AutoSecretary);
                }

            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }


            return myOut;

        }


        /// <summary>
        /// Sends MailText as a plain UTF-8 message to one address, using sender, subject, server,
        /// port, SSL flag and stored password from Settings.Default. An empty or null text, or an
        /// address failing CommonFunc.ValidEmail, returns without sending. Failures are logged, not
        /// thrown.
        /// </summary>
        public static void SendEmail(string ToMailAddress, string MailText)
        {

            try
            {

                if (MailText == null || MailText == "") return;


                if (!CommonFunc.ValidEmail(ToMailAddress)) return;

                MailMessage mailmsg = new MailMessage();
                mailmsg.From = new MailAddress(global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.EmailAddress, global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.EmailDisplayName, Encoding.UTF8);

                mailmsg.Subject = global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.EmailSubject;
                mailmsg.BodyEncoding = System.Text.Encoding.UTF8;
                mailmsg.IsBodyHtml = false;



                SmtpClient smtp = new SmtpClient(global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.OutGoingServer, global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.EmailPort);
                smtp.EnableSsl = global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.EmailSSL;
                // The stored password is passed through CommonFunc.Decrypt before being used as
                // the SMTP credential; the login name is the sender address itself.
                string Pass = CommonFunc.Decrypt(global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.EmailPass, true);
                smtp.Credentials = new NetworkCredential(global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.EmailAddress, Pass);
                mailmsg.To.Add(ToMailAddress);
                mailmsg.Body = MailText;
                smtp.Send(mailmsg);

            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }

        }




        /// <summary>
        /// Handles a message that answers a match: records the participant, queues the match's
        /// answer text, and may run an immediate draw.
        /// </summary>
        public static bool CheckMatchAndLotteryAndSaveToQueue(string currentConnectionString, string pReceiveDate, string pReceiveMessage, string pMobile, int pPersonId, enumSendMessageDeviceType SendDevice)
        {
            bool result = false;
            int ID = 0;
            try
            {
                // ExistTrueMatch returns null when the message and mobile correspond to no open
                // match, in which case nothing is recorded or sent.
                CompareSMSTextWithMatch_Result ematch = DataAccess.ExistTrueMatch(currentConnectionString, pReceiveMessage, pMobile);
                if (ematch != null)
                {
                    // The returned participant id is kept so a later win can be written against
                    // this exact entry.
                    ID = DataAccess.InsertSMSMatchParticipant(currentConnectionString, ematch.ID, pMobile, pReceiveDate, pReceiveMessage);

                    // Match replies use the Matching mode and carry the match ID in the schedule
                    // slot of the queue row.
                    if (ematch.AnswerSMSText != null && ematch.AnswerSMSText != "") SaveMessageInQueue(currentConnectionString, new SmsNumber { Number = pMobile, PersonId = pPersonId }, ematch.AnswerSMSText, SendDevice, enumSendMessageMode.Matching, ematch.ID);
                    // An instant draw only runs when LotteryTime is 0 and the match still has
                    // fewer recorded winners than NumberOfWinner. Once the quota is reached, later
                    // participants are not drawn.
                    if (ematch.LotteryTime == 0 && DataAccess.GetCountOfMatchWinner(currentConnectionString, ematch.ID) < ematch.NumberOfWinner)
                    {
                        bool ww = false;
                        // LotteryMode decides who may enter the draw: All admits every
                        // participant, Correct requires the message to equal the stored correct
                        // answer, and jump requires it to equal the answer from
                        // GetAboveAnswerOfMatch. Both comparisons are exact and case-sensitive.
                        // Other modes admit nobody.
                        switch (ematch.LotteryMode)
                        {
                            case (byte)EnumLotteryMode.All:
                                ww = true;
                                break;
                            case (byte)EnumLotteryMode.Correct:
                                if (pReceiveMessage == DataAccess.GetCorrectAnswerOfMatch(currentConnectionString, ematch.ID)) ww = true;
                                break;
                            case (byte)EnumLotteryMode.jump:
                                if (pReceiveMessage == DataAccess.GetAboveAnswerOfMatch(currentConnectionString, ematch.ID)) ww = true;
                                break;
                            default:
                                break;
                        }
                        if (ww)
                        {
                            bool IsWinner = false;
                            // Precent is read as a whole-number percentage chance of winning.
                            int IsPresent = int.Parse(ematch.Precent.ToString());
                            int RandomNumber;
                            using (RandomNumberGenerator r = RandomNumberGenerator.Create())
                            {
                                byte[] randomBytes = new byte[4];
                                r.GetBytes(randomBytes);
                                // Four random bytes give an unsigned value. Taking it modulo 100
                                // and adding 1 yields 1 to 100, so with Precent 30 the draws 1
                                // through 30 win, 30 of the 100 possible outcomes.
                                RandomNumber = (int)(BitConverter.ToUInt32(randomBytes, 0) % 100) + 1;//a number between 1 and 100
                            }
                            if (RandomNumber <= IsPresent)
                                IsWinner = true;

                            if (IsWinner)
                            {
                                // The win is stored on the participant row created above, and it
                                // counts toward GetCountOfMatchWinner for the next participants.
                                DataAccess.UpdateWinnerOfMatch(currentConnectionString, ID);
                                if (ematch.SMSTextForWinner != "") SaveMessageInQueue(currentConnectionString, new SmsNumber { Number = pMobile, PersonId = pPersonId }, ematch.SMSTextForWinner, SendDevice, enumSendMessageMode.Matching, ematch.ID);

                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }

            return result;
        }

        /// <summary>
        /// Parses an order-style SMS into an array indexed by EnumFormatSmsOrder. The message is
        /// split on DelimiterOrderSms. Settings.Default.FormatOrderSms is a string of enum digits
        /// whose character positions give each field's position in the split message. Returns null
        /// with an empty Response when the message should be ignored, and null with a non-empty
        /// Response when a reply explaining the problem should be sent. Person receives the
        /// validated person.
        /// </summary>
        public static string[] CheckFormatSmsOrder(string currentConnectionString, string pReceiveMessage, string pMobile, out string Response, out PerInf Person)
        {
            // The result array has one slot per enum member, so fields not present in the format
            // stay null.
            string[] retValue = new string[Enum.GetNames(typeof(EnumFormatSmsOrder)).Length];
            string[] Values = pReceiveMessage.Split(new char[] { global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.DelimiterOrderSms });
            Response = "";
            Person = null;
            int Index = -1;
            try
            {


                if (pReceiveMessage == "")
                {
                    //پیام خالی
                    return null;
                }
                // The message must contain at least one configured key (order, remain or period)
                // anywhere, ignoring case; otherwise it is not treated as a request at all.
                bool result = false;
                if (global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.OrderKey.ToUpper() != "" && pReceiveMessage.ToUpper().Contains(global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.OrderKey.ToUpper())) result = true;
                if (global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.RemainKey.ToUpper() != "" && pReceiveMessage.ToUpper().Contains(global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.RemainKey.ToUpper())) result = true;
                if (global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.PeriodKey.ToUpper() != "" && pReceiveMessage.ToUpper().Contains(global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.PeriodKey.ToUpper())) result = true;

                if (!result)
                {
                    //هیچ کلمه کلیدی در بین متن وجود ندارد
                    return null;
                }

                // IndexOf finds the order key's digit in the format string, and that position
                // selects the message part. With format "312456" and delimiter '#', the message
                // "B#u1#p1#10,12#2,1#hi" puts the key "B" at part 0.
                Index = global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.FormatOrderSms.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Orderkey).ToString());
                // A missing key position, or a key part that is not exactly one of the three keys,
                // produces the format-help reply from GetFormatStringOrderSms.
                if (!(Index >= 0 && Index < Values.Length) || (Values[Index].ToUpper() != global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.RemainKey.ToUpper() && Values[Index].ToUpper() != global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.OrderKey.ToUpper() && Values[Index].ToUpper() != global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.PeriodKey.ToUpper()))
                {
                    Response = GetFormatStringOrderSms();
                    return null;
                }
                retValue[(int)EnumFormatSmsOrder.Orderkey] = Values[Index].ToUpper();

                // The sender is looked up by mobile here. ValidationOrderSms 1 or 2 rejects
                // unknown numbers, while 0 replaces this person with the username lookup below.
                Person = DataAccess.ExistPersonWithMobile(currentConnectionString, pMobile);
                if (global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.ValidationOrderSms == 1 || global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.ValidationOrderSms == 2)
                {
                    if (Person == null)
                    {
                        Response = "شماره تلفن معتبر نیست";
                        return null;
                    }
                }

                retValue[(int)EnumFormatSmsOrder.MobileNo] = pMobile;

                // Username and password are optional in the format; absent positions leave their
                // slots null.
                Index = global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.FormatOrderSms.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Username).ToString());
                if (Index >= 0 && Index < Values.Length)
                {
                    retValue[(int)EnumFormatSmsOrder.Username] = Values[Index];
                }
                Index = global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.FormatOrderSms.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Password).ToString());
                if (Index >= 0 && Index < Values.Length)
                {
                    retValue[(int)EnumFormatSmsOrder.Password] = Values[Index];
                }
                // ValidationOrderSms 0 or 2 requires the username to exist and the stored password
                // to match, ignoring case. Setting 2 therefore demands both a known mobile and
                // valid credentials.
                if (global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.ValidationOrderSms == 0 || global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.ValidationOrderSms == 2)
                {
                    Person = DataAccess.ExistPersonWithUserName(currentConnectionString, retValue[(int)EnumFormatSmsOrder.Username]);
                    if (Person == null)
                    {
                        Response = "نام کاربری یا رمزعبور معتبر نیست";
                        return null;
                    }

                    if (!DataAccess.GetPassword(currentConnectionString, Person.code).Equals(retValue[(int)EnumFormatSmsOrder.Password], StringComparison.OrdinalIgnoreCase))
                    {
                        Response = "نام کاربری یا رمزعبور معتبر نیست";
                        return null;
                    }
                }


                // Only order requests need goods. Each goods code and each quantity must be a
                // comma-separated list of numbers, and both lists must have the same length, so
                // "10,12" with "2,1" passes but "10,12" with "2" returns the help text.
                if (retValue[(int)EnumFormatSmsOrder.Orderkey] == global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.OrderKey.ToUpper())
                {
                    Index = global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.FormatOrderSms.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Goodcode).ToString());
                    if (Index >= 0 && Index < Values.Length && CheckGoodCodeOrQuantityOrderSms(Values[Index]))
                    {
                        retValue[(int)EnumFormatSmsOrder.Goodcode] = Values[Index];
                    }
                    else
                    {
                        Response = GetFormatStringOrderSms();
                        return null;
                    }
                    Index = global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.FormatOrderSms.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Quantity).ToString());
                    if (Index >= 0 && Index < Values.Length &&
                        CheckGoodCodeOrQuantityOrderSms(Values[Index]) &&
                        retValue[(int)EnumFormatSmsOrder.Goodcode].Split(new char[] { ',' }).Length == Values[Index].Split(new char[] { ',' }).Length)
                    {
                        retValue[(int)EnumFormatSmsOrder.Quantity] = Values[Index];
                    }
                    else
                    {
                        Response = GetFormatStringOrderSms();
                        return null;
                    }

                }

                // The comment field is optional and is only copied when its format position is
                // above zero and inside the message.
                Index = global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.FormatOrderSms.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Comment).ToString());
                if (Index > 0 && Index < Values.Length)
                {
                    retValue[(int)EnumFormatSmsOrder.Comment] = Values[Index];
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                Response = "خطا";
                return null;
            }

            return retValue;
        }

        /// <summary>
        /// Returns true only when every comma-separated part passes CommonFunc.IsNumber. For
        /// example, "10,12" is accepted and "10,a" is rejected.
        /// </summary>
        private static bool CheckGoodCodeOrQuantityOrderSms(string value)
        {
            bool result = true;
            string[] Values = value.Split(new char[] { ',' });
            for (int i = 0; i < Values.Length; i++)
            {
                if (!CommonFunc.IsNumber(Values[i])) result = false;
            }

            return result;

        }
        /// <summary>
        /// Builds the help text sent back for malformed orders by walking FormatOrderSms and
        /// emitting a Persian label plus the delimiter for each recognised digit. Format "3124"
        /// with '*' gives the key, username, password and goods labels joined by '*', with a
        /// trailing '*'. Digit 0 (MobileNo) and any other character produce no label.
        /// </summary>
        private static string GetFormatStringOrderSms()
        {
            string myOut = "";
            char[] chars = global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.FormatOrderSms.ToCharArray();

            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i].ToString() == Convert.ToInt32(EnumFormatSmsOrder.Username).ToString())
                    myOut = myOut + "نام کاربری" + global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.DelimiterOrderSms.ToString();
                else
                    if (chars[i].ToString() == Convert.ToInt32(EnumFormatSmsOrder.Password).ToString())
                        myOut = myOut + "رمزعبور" + global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.DelimiterOrderSms.ToString();
                    else
                        if (chars[i].ToString() == Convert.ToInt32(EnumFormatSmsOrder.Orderkey).ToString())
                            myOut = myOut + "کلیددرخواست" + global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.DelimiterOrderSms.ToString();
                        else
                            if (chars[i].ToString() == Convert.ToInt32(EnumFormatSmsOrder.Goodcode).ToString())
                                myOut = myOut + "کدکالا" + global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.DelimiterOrderSms.ToString();
                            else
                                if (chars[i].ToString() == Convert.ToInt32(EnumFormatSmsOrder.Quantity).ToString())
                                    myOut = myOut + "تعدادکالا" + global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.DelimiterOrderSms.ToString();
                                else
                                    if (chars[i].ToString() == Convert.ToInt32(EnumFormatSmsOrder.Comment).ToString())
                                        myOut = myOut + "توضیحات" + global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.DelimiterOrderSms.ToString();
            }


            return myOut;
        }


        /// <summary>
        /// Drives an order, balance or cycle request end to end. It parses the message, builds a
        /// reply, records it with InsertRequestMessage against the received message id, and queues
        /// it to the sender.
        /// </summary>
        public static void CheckOrderSmsAndSaveToQueue(string currentConnectionString, string pReceiveDate, string pReceiveMessage, string pMobile, int pRecivedId, enumSendMessageDeviceType SendDevice)
        {
            string[] Values = new string[Enum.GetNames(typeof(EnumFormatSmsOrder)).Length];
            string SendMessageText = null;
            PerInf Person = null;
            string Title = "";
            int FactorCode = 0;
            try
            {
                Values = CheckFormatSmsOrder(currentConnectionString, pReceiveMessage, pMobile, out SendMessageText, out Person);
                // An ignored message (null with no response text) stops here without any record.
                if (Values == null && SendMessageText == "")
                {
                    return;
                }

                // A rejected request still gets its explanation recorded, but it is not queued for
                // sending.
                if (Values == null && SendMessageText != "")
                {
                    DataAccess.InsertRequestMessage(currentConnectionString, pRecivedId, DateTime.Now.ToString("HH:mm:ss"), SendMessageText, Title);
                    return;
                }

                if (Values[(int)EnumFormatSmsOrder.Orderkey] == global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.OrderKey.ToUpper())
                {
                    // SaveFactor returns at least four strings. When entries 0 and 1 are both
                    // filled, the order succeeded: entry 1 is the invoice number and entry 2 the
                    // amount. Entry 3 is the text used in both the success and failure replies.
                    string[] resultSaveFactor = DataAccess.SaveFactor(currentConnectionString, Person, Values[(int)EnumFormatSmsOrder.Goodcode], Values[(int)EnumFormatSmsOrder.Quantity], Values[(int)EnumFormatSmsOrder.Comment]);
                    if (!string.IsNullOrEmpty(resultSaveFactor[0]) && !string.IsNullOrEmpty(resultSaveFactor[1]))
                    {
                        // The amount is parsed with the invariant culture and shown as fa-IR
                        // currency with no decimals; the invoice number also becomes FactorCode.
                        SendMessageText = resultSaveFactor[3] + "\nشماره فاکتور:" + resultSaveFactor[1] + "\nمبلغ :" + Convert.ToDecimal(resultSaveFactor[2], CultureInfo.InvariantCulture).ToString("C0", CultureInfo.CreateSpecificCulture("fa-IR"));
                        FactorCode = Convert.ToInt32(resultSaveFactor[1]);
                    }
                    else
                    {
                        SendMessageText = resultSaveFactor[3];
                    }
                    Title = "سفارش کالا";
                }

                if (Values[(int)EnumFormatSmsOrder.Orderkey] == global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.RemainKey.ToUpper())
                {
                    string qremain = "مانده حساب شما :";
                    // The balance is formatted as fa-IR currency. SitPrd 0 and 1 select two fixed
                    // status words, and any other value selects a third.
                    string qremain1 = Convert.ToDecimal(Person.RemainPrd, CultureInfo.InvariantCulture).ToString("C0", CultureInfo.CreateSpecificCulture("fa-IR"));
                    string qremain2 = "\nوضعيت:";
                    string qremain3 = Person.SitPrd == 0 ? "بی حساب"
                        : Person.SitPrd == 1 ? "بدهکار"
                        : "بستانکار";
                    SendMessageText = qremain + qremain1 + qremain2 + qremain3;
                    Title = "مانده حساب";
                }

                if (Values[(int)EnumFormatSmsOrder.Orderkey] == global::Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings.Default.PeriodKey.ToUpper())
                {
                    // Each cycle line from GetLastAccountCycle is appended followed by "-" and a
                    // newline. An empty result gives a fixed "no activity" text instead.
                    IEnumerable<string> ListOfCycle = DataAccess.GetLastAccountCycle(currentConnectionString, Person.code);
                    if (!ListOfCycle.Any())
                        SendMessageText = "هيچ گردشي در حساب شما،ثبت نشده است";
                    else
                    {
                        foreach (string eCycle in ListOfCycle)
                        {
                            SendMessageText = SendMessageText + eCycle + "-\n";
                        }
                    }
                    Title = "سه گردش آخر";
                }
                // The reply is recorded before queuing. It goes out in RequestMessage mode with
                // the received message id in the schedule slot, linked to Person.code.
                DataAccess.InsertRequestMessage(currentConnectionString, pRecivedId, DateTime.Now.ToString("HH:mm:ss"), SendMessageText, Title);
                SaveMessageInQueue(currentConnectionString, new SmsNumber { Number = pMobile, PersonId = Person.code }, SendMessageText,
                                    SendDevice, enumSendMessageMode.RequestMessage, pRecivedId);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        #region scheduling

        /// <summary>
        /// Queues every scheduled message that GetCorrectScheduling returns and marks each one
        /// handled right after it is queued. An exception ends the loop, leaving later rows
        /// unmarked so they are returned on a later call.
        /// </summary>
        public static void SchedulingSaveToQueue(string currentConnectionString)
        {
            try
            {
                IEnumerable<SchedulingMessage> list = DataAccess.GetCorrectScheduling(currentConnectionString);
                foreach (SchedulingMessage escheduling in list)
                {
                    // A null device type or "W" (any case) means Web and anything else Mobile. The
                    // schedule id travels with the queue row.
                    SaveMessageInQueue(currentConnectionString, new SmsNumber { Number = escheduling.MobileNum, PersonId = Convert.ToInt32(escheduling.PersonID) }, escheduling.TextID,
                                            escheduling.DeviceType == null || escheduling.DeviceType.ToUpper() == "W" ? enumSendMessageDeviceType.Web : enumSendMessageDeviceType.Mobile,
                                            enumSendMessageMode.Schedule, escheduling.Schedule_ID);
                    DataAccess.UpdateStatusOfScheduling(currentConnectionString, escheduling.Schedule_ID);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }


        #endregion
        #region OperationMessage

        /// <summary>
        /// Queues each pending operation message and marks it handled right after it is queued, in
        /// the same queue-then-mark order as scheduling.
        /// </summary>
        public static void OperationSaveToQueue(string currentConnectionString)
        {
            try
            {
                IEnumerable<Message> list = DataAccess.GetCorrectOperationMessage(currentConnectionString);
                enumSendMessageMode mode = enumSendMessageMode.Operation;
                PerInf p = null;
                int personid = -1;
                foreach (Message eOperation in list)
                {
                    // The mode is reset per message. OperationTypeID is compared with the numeric
                    // values of the factor modes, and any other id falls back to the generic
                    // Operation mode.
                    mode = enumSendMessageMode.Operation;
                    if (eOperation.OperationTypeID == Convert.ToInt32(enumSendMessageMode.FactorBuy)) mode = enumSendMessageMode.FactorBuy;
                    else if (eOperation.OperationTypeID == Convert.ToInt32(enumSendMessageMode.FactorSale)) mode = enumSendMessageMode.FactorSale;
                    else if (eOperation.OperationTypeID == Convert.ToInt32(enumSendMessageMode.FactorReturnBuy)) mode = enumSendMessageMode.FactorReturnBuy;
                    else if (eOperation.OperationTypeID == Convert.ToInt32(enumSendMessageMode.FactorReceipt)) mode = enumSendMessageMode.FactorReceipt;
                    else if (eOperation.OperationTypeID == Convert.ToInt32(enumSendMessageMode.FactorExpence)) mode = enumSendMessageMode.FactorExpence;
                    // A null or negative PersonID means the person is unknown, so one is looked up
                    // by phone number, with -1 when none is found.
                    if (eOperation.PersonID == null || eOperation.PersonID < 0)
                    {
                        p = DataAccess.ExistPersonWithMobile(currentConnectionString, eOperation.PhoneNumber);
                        personid = p != null ? p.code : -1;
                    }
                    else
                        personid = Convert.ToInt32(eOperation.PersonID);
                    // MessageID is cast to int and stored in the schedule slot, and the same id is
                    // then used to update the operation's status.
                    SaveMessageInQueue(currentConnectionString, new SmsNumber { Number = eOperation.PhoneNumber, PersonId = personid }, eOperation.Text, (eOperation.DeviceType == null || eOperation.DeviceType.ToUpper() == "W") ? enumSendMessageDeviceType.Web : enumSendMessageDeviceType.Mobile, mode, (int)eOperation.MessageID);
                    DataAccess.UpdateStatusOfOperationMessage(currentConnectionString, (int)eOperation.MessageID);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        #endregion

        #endregion
        private static string section = @"OtherEntity\TextAndVoiceMessage";

        /// <summary>
        /// Each member's value is both its slot index in the parsed order array and the single
        /// digit that marks its position in FormatOrderSms, so values must stay single digits and
        /// unique.
        /// </summary>
        public enum EnumFormatSmsOrder
        {
            MobileNo = 0,
            Username = 1,
            Password = 2,
            Orderkey = 3,
            Goodcode = 4,
            Quantity = 5,
            Comment = 6,
        }
    }
}
