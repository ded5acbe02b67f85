/*
 * Handles incoming SMS text for two flows: lottery or competition replies, and parsing of SMS
 * orders. CheckCompareAndSend matches a message against templates, registers the sender as a
 * participant, queues the template reply and may draw the sender as a winner. CheckFormatSmsOrder
 * splits an order message by a configured delimiter and finds each field through the
 * FormatSmsOrder parameter-order string. It checks the sender by mobile and/or username and
 * password, then returns the fields in a fixed-slot array. Vlide_MobileNumber checks each entry of
 * a comma-separated mobile list.
 */
using Calbevan.Loger;
using Sms.Common;
using Sms.Common.Lock;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace Sms.DAL
{
    public partial class TextAndVoiceMessage
    {

        #region Private Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckCompareAndSend(string pSmsNumberInq, string pCompareMessage, string pToMobile, int pStudentId, enumSendMessageDeviceType queueType)
        {
            // tResult is never reassigned, so every path of this method returns false.
            bool tResult = false;
            int tParticipantId = 0;

            // Nothing is matched or queued unless at least one of the lottery or competition
            // features is enabled.
            if (!PublicModule.HasFeature(enumFeatures.SmsLottery) && !PublicModule.HasFeature(enumFeatures.SmsCompetition))
            {
                return tResult;
            }

            try
            {
                // A null result means no template matched the message, and the method ends without
                // side effects.
                CompareSMSTextWithMatch_Result data = CompareSMSTextWithMatch(pCompareMessage, pToMobile);

                if (data != null)
                {
                    // The participant is registered before any reply is queued, so its id is ready
                    // for SetLotteryWinner below.
                    tParticipantId = RegisterLotteryParticipant(data.SmsTemplate, pToMobile, pSmsNumberInq, pCompareMessage);

                    if (!string.IsNullOrEmpty(data.FinalMessage))
                    {
                        SmsNumber mSmsNumber = new SmsNumber();
                        mSmsNumber.SetSmsNumber(pToMobile);
                        mSmsNumber.SetStudentId(pStudentId);

                        SaveMessageInQueue(mSmsNumber, data.FinalMessage, queueType, enumSendMessageMode.Simple, data.SmsTemplate);
                    }

                    // A draw happens only while LotteryStatus is 0 and the template's WinnerCount
                    // is still below MaxWinners.
                    if (data.LotteryStatus == 0 && data.SmsTemplate.WinnerCount < data.MaxWinners)
                    {
                        bool jobDone = false;
                        byte? tempSendMode = data.LotteryMode;

                        // Mode 0 lets any matching message enter the draw, mode 1 only an exact
                        // FirstCode and mode 2 only an exact SecondCode. A null mode or any other
                        // value skips the draw.
                        if (tempSendMode.HasValue)
                        {
                            switch (tempSendMode.Value)
                            {
                                case 0:
                                    jobDone = true;
                                    break;
                                case 1:
                                    if (pCompareMessage == data.SmsTemplate.FirstCode)
                                        jobDone = true;
                                    break;
                                case 2:
                                    if (pCompareMessage == data.SmsTemplate.SecondCode)
                                        jobDone = true;
                                    break;
                            }
                        }

                        if (jobDone)
                        {
                            bool jobExecuted = false;
                            // Precent is read as a whole percentage via its string form, e.g. "25"
                            // gives 25. Text that is not an integer throws and ends in the catch
                            // below.
                            int tChance = Convert.ToInt32(data.Precent.ToString());

                            byte[] tRandomBytes = new byte[4];
                            using (RNGCryptoServiceProvider tRandom = new RNGCryptoServiceProvider())
                            {
                                tRandom.GetBytes(tRandomBytes);
                            }
                            // Reduces a random uint to 1..100. For example 1234567 % 100 is 67,
                            // giving a draw of 68, which wins only when tChance is at least 68. A
                            // chance of 0 never wins and a chance of 100 always wins.
                            int tDraw = (int)(BitConverter.ToUInt32(tRandomBytes, 0) % 100) + 1;

                            if (tDraw <= tChance)
                            {
                                jobExecuted = true;
                            }

                            if (jobExecuted)
                            {
                                SetLotteryWinner(tParticipantId);

                                // An empty WinnerMessage records the winner without queuing a
                                // winner SMS.
                                if (data.WinnerMessage != "")
                                {
                                    SmsNumber mWinnerNumber = new SmsNumber();
                                    mWinnerNumber.SetSmsNumber(pToMobile);
                                    mWinnerNumber.SetStudentId(pStudentId);

                                    SaveMessageInQueue(mWinnerNumber, data.WinnerMessage, queueType, enumSendMessageMode.Simple, data.SmsTemplate);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // Errors are logged and swallowed, so a participant registered or a reply queued
                // before the failure stays in place.
                FileManagerUtil.Current.Logger.Write(LogMesssageType.Error, ex);
            }
            return tResult;
        }


        /// <summary>
        /// Checks the message and replace parameter
        /// </summary>
        /// <param name="pReceiveMessage"></param>
        /// <param name="Response"></param>
        /// <returns></returns> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] CheckFormatSmsOrder(string pReceiveMessage, string pMobile, out string Response, out PerInf Person)
        {
            // One slot per enum value, used by fixed index: 0 mobile, 1 username, 2 password, 3
            // order key, 4 good codes, 5 quantities, 6 comment.
            string[] result = new string[Enum.GetValues(typeof(EnumFormatSmsOrder)).Length];
            int iStart = -1;
            Response = "";
            Person = null;
            // The split runs before the try, so a null message throws to the caller instead of
            // being logged.
            string[] values = pReceiveMessage.Split(FormatSmsOrder.DescriptionDelimiter);

            try
            {

                // An empty message returns null with an empty Response, so no reply text is
                // produced.
                if (pReceiveMessage == "")
                {
                    return null;
                }

                // If no configured non-blank key appears anywhere in the message, it is not
                // treated as an order and null is returned with an empty Response.
                bool hasOrderKey = false;
                if (FormatSmsOrder.SecondOrderKey.Trim() != "" && pReceiveMessage.Trim().Contains(FormatSmsOrder.SecondOrderKey.Trim()))
                {
                    hasOrderKey = true;
                }
                if (FormatSmsOrder.ThirdOrderKey.Trim() != "" && pReceiveMessage.Trim().Contains(FormatSmsOrder.ThirdOrderKey.Trim()))
                {
                    hasOrderKey = true;
                }
                if (FormatSmsOrder.FirstOrderKey.Trim() != "" && pReceiveMessage.Trim().Contains(FormatSmsOrder.FirstOrderKey.Trim()))
                {
                    hasOrderKey = true;
                }

                if (!hasOrderKey)
                {
                    return null;
                }

                // ParameterOrders is searched as text, so the character position of the enum
                // number becomes the field index. For example, with "0123" and a value of 3 the
                // fourth field is read. This only works while each number is one character.
                iStart = FormatSmsOrder.ParameterOrders.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Orderkey).ToString());
                // The key field must exactly match one of the three keys after trimming, otherwise
                // the message counts as incomplete.
                if (iStart < 0 || iStart >= values.Length ||
                    (values[iStart].Trim() != FormatSmsOrder.ThirdOrderKey.Trim() &&
                     values[iStart].Trim() != FormatSmsOrder.SecondOrderKey.Trim() &&
                     values[iStart].Trim() != FormatSmsOrder.FirstOrderKey.Trim()))
                {
                    Response = GetMessageIncomplete();
                    return null;
                }
                result[3] = values[iStart].Trim();

                // Login modes 1 and 2 require the sending mobile to belong to a known person.
                Person = PublicModule.GetPersonByMobile(pMobile);

                if ((FormatSmsOrder.LoginMode == 1 || FormatSmsOrder.LoginMode == 2) && Person == null)
                {
                    Response = FormatSmsOrder.AccessDenied;
                    return null;
                }

                result[0] = pMobile;

                iStart = FormatSmsOrder.ParameterOrders.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Username).ToString());
                if (iStart >= 0 && iStart < values.Length)
                {
                    result[1] = values[iStart];
                }

                iStart = FormatSmsOrder.ParameterOrders.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Password).ToString());
                if (iStart >= 0 && iStart < values.Length)
                {
                    result[2] = values[iStart];
                }

                // Modes 0 and 2 replace Person with the username match and compare passwords
                // case-insensitively. Mode 2 therefore applies both the mobile and the credential
                // checks, while mode 1 skips credentials.
                if (FormatSmsOrder.LoginMode == 0 || FormatSmsOrder.LoginMode == 2)
                {
                    Person = PublicModule.GetPersonByUsername(result[1]);

                    if (Person == null)
                    {
                        Response = FormatSmsOrder.LoginPasswordIncorrect;
                        return null;
                    }

                    if (!string.Equals(Person.UserAccess.Password, result[2], StringComparison.OrdinalIgnoreCase))
                    {
                        Response = FormatSmsOrder.LoginPasswordIncorrect;
                        return null;
                    }
                }

                // Only the second order key carries goods and quantities, so other keys skip slots
                // 4 and 5.
                if (result[3] == FormatSmsOrder.SecondOrderKey.Trim())
                {
                    iStart = FormatSmsOrder.ParameterOrders.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Goodcode).ToString());
                    if (iStart < 0 || iStart >= values.Length)
                    {
                        Response = GetMessageIncomplete();
                        return null;
                    }
                    result[4] = values[iStart];

                    iStart = FormatSmsOrder.ParameterOrders.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Quantity).ToString());
                    // Quantities must be comma-separated digit-only entries, one for each good
                    // code. "A1,B2" with "3,10" passes, while "3,,10" or a lone "3" fails.
                    if (iStart < 0 || iStart >= values.Length ||
                        !values[iStart].Split(',').All(q => q.Trim().Length > 0 && q.Trim().All(char.IsDigit)) ||
                        result[4].Split(',').Length != values[iStart].Split(',').Length)
                    {
                        Response = GetMessageIncomplete();
                        return null;
                    }
                    result[5] = values[iStart];
                }

                iStart = FormatSmsOrder.ParameterOrders.IndexOf(Convert.ToInt32(EnumFormatSmsOrder.Comment).ToString());
                // The check is iStart > 0, so a comment mapped to position 0 is not read.
                if (iStart > 0 && iStart < values.Length)
                {
                    result[6] = values[iStart];
                }
            }
            catch (Exception Ex)
            {
                FileManagerUtil.Current.Logger.Write(LogMesssageType.Error, Ex);
                // Any failure during parsing or lookup gives the caller a system-error reply with
                // a null result.
                Response = SmsTemplates.SendCommentNoSavedBySystemError;
                return null;
            }

            return result;
        }

        /// <summary>
        /// Checks the given string is valid mobile number
        /// </summary>
        /// <param name="pMobile"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Vlide_MobileNumber(string pMobile)
        {
            // Parts are not trimmed, so each comma-separated piece, spaces included, goes to
            // IsCompleteMobile as is. An empty input yields one empty part.
            string[] SinleMobile = pMobile.Split(',');

            for (int i = 0; i < SinleMobile.Length; i++)
            {
                if (!PublicModule.IsCompleteMobile(SinleMobile[i]))
                    return false;
            }
            return true;

        }
        #endregion
    }
}
