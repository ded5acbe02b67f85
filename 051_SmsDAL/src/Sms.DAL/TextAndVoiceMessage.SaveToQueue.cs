// What the send and receive loops of TextAndVoiceMessage put in the queue besides the user's messages: the accounting
// program's operation messages, the answers of a match or poll, and the replies to order / balance / last-cycles requests.
// 051's own copies (Sms.Common/DAL/TextAndVoiceMessage.cs, TextAndVoiceMessage_Opt.cs) are written against another model;
// this is 043's consistent copy (SmsTray/Calbevan.Tray.Sms.DAL/TextAndVoiceMessage.cs) over 051's DataAccess and settings,
// behind the lock features 051's copies check.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using Calbevan.Loger;
using Sms.Common;
using Sms.Common.Lock;

namespace Sms.DAL
{
    public partial class TextAndVoiceMessage
    {
        public bool CheckMatchAndLotteryAndSaveToQueue(string pReceiveDate, string pReceiveMessage, string pMobile, int pPersonId, enumSendMessageDeviceType SendDevice)
        {
            bool result = false;
            int ID = 0;
            // Returns at once unless at least one of the lottery and competition features is
            // granted by the lock.
            if (!Features.CheckAccess(enumFeatures.SmsLottery) && !Features.CheckAccess(enumFeatures.SmsCompetition))
                return result;
            try
            {
                // ExistTrueMatch looks for a match or poll that fits this text from this mobile;
                // when it gives null, nothing is recorded or sent.
                CompareSMSTextWithMatch_Result ematch = DataAccess.ExistTrueMatch(pReceiveMessage, pMobile);
                if (ematch != null)
                {
                    // The participant row's ID is kept so that UpdateWinnerOfMatch can later mark
                    // this entry, and not the match, as the winner.
                    ID = DataAccess.InsertSMSMatchParticipant(ematch.ID, pMobile, pReceiveDate, pReceiveMessage);

                    // The match's answer text is queued only when it is neither null nor empty, in
                    // Matching mode with the match ID as the reference.
                    if (ematch.AnswerSMSText != null && ematch.AnswerSMSText != "") SaveMessageInQueue(new SmsNumber { Number = pMobile, PersonId = pPersonId }, ematch.AnswerSMSText, SendDevice, enumSendMessageMode.Matching, ematch.ID);
                    // A draw happens on receipt only when LotteryTime is 0 and fewer winners are
                    // recorded than NumberOfWinner. For example, with NumberOfWinner 3 and 2
                    // winners so far there is a draw; once 3 are recorded there are no more draws.
                    if (ematch.LotteryTime == 0 && DataAccess.GetCountOfMatchWinner(ematch.ID) < ematch.NumberOfWinner)
                    {
                        bool ww = false;
                        // LotteryMode decides who may take part in the draw: 0 means everyone, 1
                        // means those who sent the correct answer, 2 means those who sent the
                        // "above" answer. Any other value leaves ww false, so there is no draw.
                        switch (ematch.LotteryMode)
                        {
                            case 0: // all who answered
                                ww = true;
                                break;
                            case 1: // who answered right
                                // This is an exact, case-sensitive comparison of the whole
                                // received text with the stored answer.
                                if (pReceiveMessage == DataAccess.GetCorrectAnswerOfMatch(ematch.ID)) ww = true;
                                break;
                            case 2: // who gave the answer above
                                if (pReceiveMessage == DataAccess.GetAboveAnswerOfMatch(ematch.ID)) ww = true;
                                break;
                            default:
                                break;
                        }
                        if (ww)
                        {
                            // Precent is the winning chance in percent. Parsing its text means a
                            // non-integral value throws, and the catch below logs it.
                            int IsPresent = int.Parse(ematch.Precent.ToString());
                            int RandomNumber;
                            using (RandomNumberGenerator r = RandomNumberGenerator.Create())
                            {
                                byte[] randomBytes = new byte[4];
                                r.GetBytes(randomBytes);
                                // Four random bytes are read as an unsigned int and reduced modulo
                                // 100, then 1 is added, giving a number from 1 to 100. For
                                // example, 4294967295 % 100 = 95, which becomes 96. With Precent
                                // 30, only the draws 1 to 30 win.
                                RandomNumber = (int)(BitConverter.ToUInt32(randomBytes, 0) % 100) + 1;//a number between 1 and 100
                            }
                            if (RandomNumber <= IsPresent)
                            {
                                DataAccess.UpdateWinnerOfMatch(ID);
                                // The winner text is compared with "" only, so an empty text sends
                                // nothing to the winner while the win is still recorded.
                                if (ematch.SMSTextForWinner != "") SaveMessageInQueue(new SmsNumber { Number = pMobile, PersonId = pPersonId }, ematch.SMSTextForWinner, SendDevice, enumSendMessageMode.Matching, ematch.ID);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged. The participant row and any answer queued before the
                // failure remain in place.
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }

            return result;
        }

        /// <summary>
        /// Splits the message on DelimiterOrderSms. FormatOrderSms is read as a string of field
        /// digits: the position of a field's digit in it is the index of that field's part in the
        /// split message. The method has three outcomes: null with Response "" means the message is
        /// not a request; null with a Response text means the request is rejected with that reply;
        /// otherwise it returns an array indexed by each EnumFormatSmsOrder value.
        /// </summary>
        public string[] CheckFormatSmsOrder(string pReceiveMessage, string pMobile, out string Response, out PerInf Person)
        {
            // The array has one slot per EnumFormatSmsOrder name and is filled by each field's
            // enum value as an index. Slots for fields that are not read stay null.
            string[] retValue = new string[Enum.GetNames(typeof(EnumFormatSmsOrder)).Length];
            string[] Values = pReceiveMessage.Split(new char[] { Settings.Default.DelimiterOrderSms });
            Response = "";
            Person = null;
            int Index = -1;
            try
            {
                // An empty message gives null with an empty Response, so the caller drops it
                // without a reply.
                if (pReceiveMessage == "")
                {
                    //پیام خالی
                    return null;
                }
                bool result = false;
                // A keyword counts if it occurs anywhere in the text, ignoring case. Empty keys
                // are skipped, so with all three keys empty no message is ever a request.
                if (Settings.Default.OrderKey.ToUpper() != "" && pReceiveMessage.ToUpper().Contains(Settings.Default.OrderKey.ToUpper())) result = true;
                if (Settings.Default.RemainKey.ToUpper() != "" && pReceiveMessage.ToUpper().Contains(Settings.Default.RemainKey.ToUpper())) result = true;
                if (Settings.Default.PeriodKey.ToUpper() != "" && pReceiveMessage.ToUpper().Contains(Settings.Default.PeriodKey.ToUpper())) result = true;

                if (!result)
                {
                    //هیچ کلمه کلیدی در بین متن وجود ندارد
                    return null;
                }

                Index = Settings.Default.FormatOrderSms.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Orderkey).ToString());
                // The part at the order-key position must equal one of the three keys exactly,
                // ignoring case. If it doesn't, or if that position is missing, the reply is the
                // format hint.
                if (!(Index >= 0 && Index < Values.Length) || (Values[Index].ToUpper() != Settings.Default.RemainKey.ToUpper() && Values[Index].ToUpper() != Settings.Default.OrderKey.ToUpper() && Values[Index].ToUpper() != Settings.Default.PeriodKey.ToUpper()))
                {
                    Response = GetFormatStringOrderSms();
                    return null;
                }
                // The key is stored upper-cased, because CheckOrderSmsAndSaveToQueue compares it
                // with the upper-cased keys.
                retValue[(int)EnumFormatSmsOrder.Orderkey] = Values[Index].ToUpper();

                Person = DataAccess.ExistPersonWithMobile(pMobile);
                // ValidationOrderSms 1 or 2 requires the sender's mobile to belong to a known
                // person; 0 or 2 requires a valid username and password (below). So 2 requires
                // both checks.
                if (Settings.Default.ValidationOrderSms == 1 || Settings.Default.ValidationOrderSms == 2)
                {
                    if (Person == null)
                    {
                        Response = "شماره تلفن معتبر نیست";
                        return null;
                    }
                }

                retValue[(int)EnumFormatSmsOrder.MobileNo] = pMobile;

                Index = Settings.Default.FormatOrderSms.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Username).ToString());
                if (Index >= 0 && Index < Values.Length)
                {
                    retValue[(int)EnumFormatSmsOrder.Username] = Values[Index];
                }
                Index = Settings.Default.FormatOrderSms.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Password).ToString());
                if (Index >= 0 && Index < Values.Length)
                {
                    retValue[(int)EnumFormatSmsOrder.Password] = Values[Index];
                }
                if (Settings.Default.ValidationOrderSms == 0 || Settings.Default.ValidationOrderSms == 2)
                {
                    // For modes 0 and 2 the person found by username replaces the one found by
                    // mobile, and this person is the one the order and balance use.
                    Person = DataAccess.ExistPersonWithUserName(retValue[(int)EnumFormatSmsOrder.Username]);
                    if (Person == null)
                    {
                        Response = "نام کاربری یا رمزعبور معتبر نیست";
                        return null;
                    }

                    // The password is compared ignoring case.
                    if (!DataAccess.GetPassword(Person.code).Equals(retValue[(int)EnumFormatSmsOrder.Password], StringComparison.OrdinalIgnoreCase))
                    {
                        Response = "نام کاربری یا رمزعبور معتبر نیست";
                        return null;
                    }
                }

                // Only an order needs good codes and quantities; balance and cycle requests skip
                // this block.
                if (retValue[(int)EnumFormatSmsOrder.Orderkey] == Settings.Default.OrderKey.ToUpper())
                {
                    Index = Settings.Default.FormatOrderSms.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Goodcode).ToString());
                    if (Index >= 0 && Index < Values.Length && CheckGoodCodeOrQuantityOrderSms(Values[Index]))
                    {
                        retValue[(int)EnumFormatSmsOrder.Goodcode] = Values[Index];
                    }
                    else
                    {
                        Response = GetFormatStringOrderSms();
                        return null;
                    }
                    Index = Settings.Default.FormatOrderSms.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Quantity).ToString());
                    // The quantities must be comma-separated numbers, as many as the good codes.
                    // For example, codes "12,7" with quantities "3,1" pass, but quantities "3"
                    // give the format hint.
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

                Index = Settings.Default.FormatOrderSms.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Comment).ToString());
                // The comment is optional; when its part is absent the slot stays null and is
                // passed on as null.
                if (Index > 0 && Index < Values.Length)
                {
                    retValue[(int)EnumFormatSmsOrder.Comment] = Values[Index];
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                // Any exception is logged and turned into a short error reply with a null result.
                Response = "خطا";
                return null;
            }

            return retValue;
        }

        /// <summary>
        /// True only when every comma-separated part passes CommonFunc.IsNumber; a single failing
        /// part fails the whole value.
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
        /// Builds the format hint by walking FormatOrderSms in order and writing each field's
        /// Persian name followed by the delimiter, so the hint ends with a delimiter. Characters
        /// that match no field are skipped.
        /// </summary>
        private static string GetFormatStringOrderSms()
        {
            string myOut = "";
            char[] chars = Settings.Default.FormatOrderSms.ToCharArray();

            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i].ToString() == Convert.ToInt32(EnumFormatSmsOrder.Username).ToString())
                    myOut = myOut + "نام کاربری" + Settings.Default.DelimiterOrderSms.ToString();
                else if (chars[i].ToString() == Convert.ToInt32(EnumFormatSmsOrder.Password).ToString())
                    myOut = myOut + "رمزعبور" + Settings.Default.DelimiterOrderSms.ToString();
                else if (chars[i].ToString() == Convert.ToInt32(EnumFormatSmsOrder.Orderkey).ToString())
                    myOut = myOut + "کلیددرخواست" + Settings.Default.DelimiterOrderSms.ToString();
                else if (chars[i].ToString() == Convert.ToInt32(EnumFormatSmsOrder.Goodcode).ToString())
                    myOut = myOut + "کدکالا" + Settings.Default.DelimiterOrderSms.ToString();
                else if (chars[i].ToString() == Convert.ToInt32(EnumFormatSmsOrder.Quantity).ToString())
                    myOut = myOut + "تعدادکالا" + Settings.Default.DelimiterOrderSms.ToString();
                else if (chars[i].ToString() == Convert.ToInt32(EnumFormatSmsOrder.Comment).ToString())
                    myOut = myOut + "توضیحات" + Settings.Default.DelimiterOrderSms.ToString();
            }
            return myOut;
        }

        /// <summary>
        /// Answers an order, balance or last-cycles request from pMobile. The answer goes into the
        /// request table and the send queue, with the received message's ID as the reference.
        /// </summary>
        public void CheckOrderSmsAndSaveToQueue(string pReceiveDate, string pReceiveMessage, string pMobile, int pRecivedId, enumSendMessageDeviceType SendDevice)
        {
            string[] Values = new string[Enum.GetNames(typeof(EnumFormatSmsOrder)).Length];
            string SendMessageText = null;
            PerInf Person = null;
            string Title = "";
            // Returns at once unless at least one of the multi-trader, profile and main-reseller
            // features is granted.
            if (!Features.CheckAccess(enumFeatures.MultiTrader) && !Features.CheckAccess(enumFeatures.Profile) && !Features.CheckAccess(enumFeatures.MainReseller))
                return;
            try
            {
                Values = CheckFormatSmsOrder(pReceiveMessage, pMobile, out SendMessageText, out Person);
                // The message is not a request, so nothing is recorded or sent.
                if (Values == null && SendMessageText == "")
                {
                    return;
                }

                if (Values == null && SendMessageText != "")
                {
                    // A rejected request has its reply recorded against the received message but
                    // not queued, so the sender is not messaged.
                    DataAccess.InsertRequestMessage(pRecivedId, DateTime.Now.ToString("HH:mm:ss"), SendMessageText, Title);
                    return;
                }

                if (Values[(int)EnumFormatSmsOrder.Orderkey] == Settings.Default.OrderKey.ToUpper())
                {
                    // When SaveFactor gives non-empty entries 0 and 1, the reply is entry 3 plus
                    // the invoice number (entry 1) and the amount (entry 2). The amount is parsed
                    // with the invariant culture and formatted as fa-IR currency with no decimals.
                    // Otherwise entry 3 alone is sent.
                    string[] resultSaveFactor = DataAccess.SaveFactor(Person, Values[(int)EnumFormatSmsOrder.Goodcode], Values[(int)EnumFormatSmsOrder.Quantity], Values[(int)EnumFormatSmsOrder.Comment]);
                    if (!string.IsNullOrEmpty(resultSaveFactor[0]) && !string.IsNullOrEmpty(resultSaveFactor[1]))
                    {
                        SendMessageText = resultSaveFactor[3] + "\nشماره فاکتور:" + resultSaveFactor[1] + "\nمبلغ :" + Convert.ToDecimal(resultSaveFactor[2], CultureInfo.InvariantCulture).ToString("C0", CultureInfo.CreateSpecificCulture("fa-IR"));
                    }
                    else
                    {
                        SendMessageText = resultSaveFactor[3];
                    }
                    Title = "سفارش کالا";
                }

                if (Values[(int)EnumFormatSmsOrder.Orderkey] == Settings.Default.RemainKey.ToUpper())
                {
                    string qremain = "مانده حساب شما :";
                    // RemainPrd is formatted as fa-IR currency like the invoice amount. SitPrd 0
                    // and 1 give their own status words, and any other value gives the third one.
                    string qremain1 = Convert.ToDecimal(Person.RemainPrd, CultureInfo.InvariantCulture).ToString("C0", CultureInfo.CreateSpecificCulture("fa-IR"));
                    string qremain2 = "\nوضعيت:";
                    string qremain3 = Person.SitPrd == 0 ? "بی حساب"
                        : Person.SitPrd == 1 ? "بدهکار"
                        : "بستانکار";
                    SendMessageText = qremain + qremain1 + qremain2 + qremain3;
                    Title = "مانده حساب";
                }

                if (Values[(int)EnumFormatSmsOrder.Orderkey] == Settings.Default.PeriodKey.ToUpper())
                {
                    // Each cycle line is appended followed by "-\n". The text starts from the
                    // empty Response of a successful check, so the first line is not preceded by
                    // anything.
                    IEnumerable<string> ListOfCycle = DataAccess.GetLastAccountCycle(Person.code);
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
                // The reply is recorded with the current time of day and then queued under the
                // person's code in RequestMessage mode.
                DataAccess.InsertRequestMessage(pRecivedId, DateTime.Now.ToString("HH:mm:ss"), SendMessageText, Title);
                SaveMessageInQueue(new SmsNumber { Number = pMobile, PersonId = Person.code }, SendMessageText,
                                    SendDevice, enumSendMessageMode.RequestMessage, pRecivedId);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        /// <summary>
        /// Queues the pending operation messages from the accounting program, marking each one
        /// right after it is queued. The method returns at once unless at least one of the four
        /// scheduled-message features or the operation-message feature is granted.
        /// </summary>
        public void OperationSaveToQueue()
        {
            if (!Features.CheckAccess(enumFeatures.ScheduleEachDayMessageForAll) && !Features.CheckAccess(enumFeatures.ScheduleWeeklyMessageForAll) &&
                !Features.CheckAccess(enumFeatures.ScheduleMonthlyMessageForAll) && !Features.CheckAccess(enumFeatures.ScheduleYearlyMessageForAll) &&
                !Features.CheckAccess(enumFeatures.OperationMessage))
                return;
            try
            {
                IEnumerable<Message> list = DataAccess.GetCorrectOperationMessage();
                enumSendMessageMode mode = enumSendMessageMode.Operation;
                PerInf p = null;
                int personid = -1;
                foreach (Message eOperation in list)
                {
                    mode = enumSendMessageMode.Operation;
                    personid = -1;
                    // OperationTypeID is compared with the numeric values of the five invoice
                    // modes. Any other type keeps the Operation mode, which is reset for each
                    // message.
                    if (eOperation.OperationTypeID == Convert.ToInt32(enumSendMessageMode.FactorBuy)) mode = enumSendMessageMode.FactorBuy;
                    else if (eOperation.OperationTypeID == Convert.ToInt32(enumSendMessageMode.FactorSale)) mode = enumSendMessageMode.FactorSale;
                    else if (eOperation.OperationTypeID == Convert.ToInt32(enumSendMessageMode.FactorReturnBuy)) mode = enumSendMessageMode.FactorReturnBuy;
                    else if (eOperation.OperationTypeID == Convert.ToInt32(enumSendMessageMode.FactorReceipt)) mode = enumSendMessageMode.FactorReceipt;
                    else if (eOperation.OperationTypeID == Convert.ToInt32(enumSendMessageMode.FactorExpence)) mode = enumSendMessageMode.FactorExpence;
                    // A missing or negative PersonID is resolved by phone number; an unknown
                    // number leaves the person as -1, which is also reset for each message.
                    if (eOperation.PersonID == null || eOperation.PersonID < 0)
                    {
                        p = DataAccess.ExistPersonWithMobile(eOperation.PhoneNumber);
                        if (p != null)
                            personid = p.code;
                    }
                    else
                        personid = Convert.ToInt32(eOperation.PersonID);
                    // A DeviceType of null or "W" in any case sends through the web service; any
                    // other value sends through the modem. The MessageID is the reference.
                    SaveMessageInQueue(new SmsNumber { Number = eOperation.PhoneNumber, PersonId = personid }, eOperation.Text, (eOperation.DeviceType == null || eOperation.DeviceType.ToUpper() == "W") ? enumSendMessageDeviceType.Web : enumSendMessageDeviceType.Modem, mode, (int)eOperation.MessageID);
                    // The status is updated after each queued message. If a later message fails,
                    // the loop stops and the messages after it keep their status.
                    DataAccess.UpdateStatusOfOperationMessage((int)eOperation.MessageID);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }
    }
}
