/*
 * Sends messages through a web service, a GSM modem or Telegram, and records each outcome in the
 * database through DataAccess. SendVoiceMessage sends one voice message straight to a list of
 * numbers. It writes a sent record for each accepted number, or puts every number into the queue
 * table when the service is expired or returns a non-positive result. SendMessageFromQueue runs
 * one pass over the queue: it saves pending items to the queue, reads the queue, checks a lock and
 * splits rows by device code "W", "M" or "T". Each channel runs in its own try block, so an
 * exception in one is logged while the others still send. GetErrorTest joins an exception's
 * messages with those of its inner exceptions.
 */
using Calbevan.Loger;
using Sms.Common;
using Sms.Common.Exceptions;
using Sms.DAL.FenvoBex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Telegram;

namespace Sms.DAL
{
    public partial class TextAndVoiceMessage
    {
        #region ارسال بصورت مستقیم 
        /// <summary>
        /// Returns how many numbers were recorded as sent. Numbers that could not be sent are
        /// queued, not counted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int SendVoiceMessage(List<SmsNumber> NumberList, string MessageTitle,enumSendMessageDeviceType SendDevice, DateTime SendDate, long VoiceId, ref string ErrorMessage)
        {
            // Reset so the caller starts from an empty error. The voice send call below overwrites
            // it through its out parameter.
            ErrorMessage = "";
            int CountOfSendingMessage = 0;
            WebServiceCalbevan oDordeLio = new WebServiceCalbevan();

            // These two arrays are parallel: index i in NumberArray and PersonIdArray comes from
            // the same SmsNumber. The loops below depend on that.
            string[] NumberArray = NumberList.Select(v => v.Number).ToArray();
            int[] PersonIdArray = NumberList.Select(v => v.PersonId).ToArray();
            MessageState[] oMessageState = null;

            //Add New Text
            int TextID = -1;
            // Reuses the stored text row for this title. A new row is inserted only when the
            // lookup gives zero or a negative id.
            TextID = DataAccess.GetSmsTextId(MessageTitle);
            if (TextID <= 0)
            {
                TextID = DataAccess.InsertSmsText(MessageTitle);
            }

            // The web service is used only while VoiceWebServiceExpiredDateCheck returns false.
            // Otherwise every number goes straight to the queue in the else branch.
            if (oDordeLio != null && !oDordeLio.VoiceWebServiceExpiredDateCheck())
            {
                // One call covers all numbers and gives a single ReturnValue. The send time is the
                // first eight characters of TimeOfDay, so 14:05:30.1234567 becomes "14:05:30".
                long ReturnValue = oDordeLio.VoiceWebServiceSendSms(out oMessageState, MessageTitle, NumberArray,
                    SendDate.TimeOfDay.ToString().Substring(0, 8), VoiceId, out ErrorMessage);
                {
                    // The loop bound depends on the result. With ReturnValue 0 and 3 numbers, all
                    // 3 are queued. With ReturnValue 57 it runs over the returned states, and each
                    // gets a sent record holding "57".
                    for (int i = 0; i < (ReturnValue > 0 ? oMessageState.Length : NumberArray.Length); i++)
                    {
                        if (ReturnValue <= 0)
                        {
                            // The failed-send path queues with the bool argument true. The
                            // expired-service path at the else branch passes false for the same
                            // argument.
                            SaveMessageInQueueUtil(new SmsNumber()
                            {
                                Number = NumberArray[i],
                                PersonId = PersonIdArray[i],
                            }, TextID, enumSendMessageDeviceType.Voice, enumSendMessageMode.Voice, 0, true, VoiceId,
                            SendDate.TimeOfDay.ToString().Substring(0, 8));
                        }
                        else
                        {
                            byte type = (byte)enumSendMessageMode.Voice;
                            // Every number in the batch stores the same ReturnValue string as its
                            // reference, with "W" as the device code.
                            DataAccess.InsertFreeSms(TextID, NumberArray[i], PersonIdArray[i], 0, type,
                                VoiceId, "1",
                                ReturnValue.ToString(), "W",
                                SendDate.TimeOfDay.ToString().Substring(0, 8));

                            CountOfSendingMessage++;
                        }
                    }

                }
            }
            else
            {
                for (int i = 0; i < NumberArray.Length; i++)
                {
                    SaveMessageInQueueUtil(new SmsNumber()
                    {
                        Number = NumberArray[i],
                        PersonId = PersonIdArray[i],
                    }, TextID, enumSendMessageDeviceType.Voice, enumSendMessageMode.Voice, 0, false, VoiceId,
                            SendDate.TimeOfDay.ToString().Substring(0, 8));
                }
            }
            // Counts only rows written by InsertFreeSms. It is 0 whenever the batch was queued
            // instead.
            return CountOfSendingMessage;
        }
        #endregion

        #region ارسال با استفاده از جدول صف


        /// <summary>
        /// Resets all ref outputs first, so the caller sees only this pass. It returns how many
        /// queue rows were recorded as sent across all channels.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SendMessageFromQueue(WebServiceCalbevan oDordeLio, ModemCalbevan oModemCalbevan, TelegramCalbevan oTelegramCalbevan,
            bool SendOldMessage, ref string ErrorMessage, ref string LastMessage, ref string LastMobile,
            ref bool SendWithWeb, ref bool SendWithGsm, ref bool SendWithTelegram, ref int CountOfSending)
        {
            int CountOfSendingMessage = 0;
            ErrorMessage = "";
            LastMessage = "";
            LastMobile = "";
            SendWithWeb = false;
            SendWithGsm = false;
            SendWithTelegram = false;
            CountOfSending = 0;
            try
            {
                // A failure while saving to the queue is only logged. Sending continues with
                // whatever the queue already holds.
                try
                {
                    //operation save to queue
                    OperationSaveToQueue();
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                }
                List<TextAndVoiceMessage> oListMessage = DataAccess.GetMessageQueue(SendOldMessage);
                // With an empty queue the method returns before the lock check. The finally block
                // still resets CountOfSending.
                if (oListMessage.Count == 0)
                {
                    return 0;
                }
                // Any non-empty text from the lock check becomes an exception. The outer catch
                // logs it, and the pass returns 0.
                ErrorMessage += LockOperation.ReadAndCheckLock(true);
                if (ErrorMessage != "")
                    throw new Exception(ErrorMessage);
                // CountOfSending shows the batch size only during the pass. The finally block sets
                // it back to 0, so it is 0 after any return.
                CountOfSending = oListMessage.Count;
                // The three web-text filters run over the same list in the same order, so index i
                // in IDArray, MessageArray and NumberArray refers to one queue row. Voice rows are
                // left out here and handled later by Type alone.
                int[] IDArray = oListMessage.Where(v => v.SendDeviceType == "W" && v.Type != (int)enumSendMessageMode.Voice).Select(v => v.ID).ToArray();
                string[] MessageArray = oListMessage.Where(v => v.SendDeviceType == "W" && v.Type != (int)enumSendMessageMode.Voice).Select(v => v.MessageText).ToArray();
                string[] NumberArray = oListMessage.Where(v => v.SendDeviceType == "W" && v.Type != (int)enumSendMessageMode.Voice).Select(v => v.MobileNum).ToArray();

                // GSM rows are selected by device code "M" only, with parallel ID, number and text
                // arrays.
                int[] IDGsmArray = oListMessage.Where(v => v.SendDeviceType == "M").Select(v => v.ID).ToArray();
                string[] NumberGsmArray = oListMessage.Where(v => v.SendDeviceType == "M").Select(v => v.MobileNum).ToArray();
                string[] MessageGsmArray = oListMessage.Where(v => v.SendDeviceType == "M").Select(v => v.MessageText).ToArray();

                int[] IDTelegramArray = oListMessage.Where(v => v.SendDeviceType == "T").Select(v => v.ID).ToArray();
                // Telegram targets are stored as objects and turned back into strings with
                // ToString when sent.
                object[] NumberTelegramArray = oListMessage.Where(v => v.SendDeviceType == "T").Select(v => (object)v.MobileNum).ToArray();
                string[] MessageTelegramArray = oListMessage.Where(v => v.SendDeviceType == "T").Select(v => v.MessageText).ToArray();

                string TelegramResult = "";

                //متنی

                try
                {
                    // Enters the web block when there are web text rows or any voice rows, as long
                    // as a service object was given.
                    if ((MessageArray.Length > 0 || oListMessage.Where(v => v.Type == (int)enumSendMessageMode.Voice).ToArray().Length > 0) && oDordeLio != null)
                    {
                        // If WebServiceSendSms throws before assigning its out array, this
                        // all-zero array remains. Each text row then takes the failure branch
                        // below.
                        long[] ResultTextMessage = new long[MessageArray.Length];
                        MessageState[] VoiceMessageState;
                        // A single-element array reused for each voice row, so every voice call
                        // sends to exactly one number.
                        string[] NumberArrays = new string[1];
                        try
                        {
                            oDordeLio.WebServiceSendSms(out ResultTextMessage, MessageArray, NumberArray);
                        }
                        catch (ExceptionWebServiceError ex)
                        {
                            // Every listed LastErrorID copies the exception message. An unlisted
                            // code such as 5 falls to default and leaves ErrorMessage empty.
                            ErrorMessage = "";
                            if (ex.Message != "")
                            {
                                switch (ex.LastErrorID)
                                {
                                    case -1:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 1:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 2:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 3:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 4:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 6:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 12:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 13:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 14:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 15:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 16:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 17:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 18:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 19:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 20:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 22:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 23:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 24:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 101:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 102:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 103:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 104:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 105:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 106:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 107:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 108:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 109:
                                        ErrorMessage = ex.Message;
                                        break;
                                    case 110:
                                        ErrorMessage = ex.Message;
                                        break;
                                    default:
                                        ErrorMessage = "";
                                        break;
                                }
                            }
                            else
                            {
                                // Reached only when the message is empty, so ErrorMessage ends up
                                // empty here too.
                                ErrorMessage = ex.Message;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any other failure is logged, and its message is kept for the caller.
                            Log.Instance.WriteNew(LogMesssageType.Error, ex);
                            ErrorMessage = ex.Message;
                        }
                        // Result i is matched to row i of the web arrays. A null or empty result
                        // marks every web text row at once in the else branch.
                        if (ResultTextMessage != null && ResultTextMessage.Length != 0)
                        {
                            for (int i = 0; i < ResultTextMessage.Length; i++)
                            {
                                // A positive result counts as accepted and is stored as the row's
                                // reference. Zero or a negative value flags the row through
                                // UpdateSmsQueueErrorBitOrSendAgain.
                                if (ResultTextMessage[i] > 0)
                                {
                                    // The message length is stored as a string, and the device
                                    // code is "W".
                                    DataAccess.InsertFreeSms(IDArray[i], MessageArray[i], MessageArray[i].Length.ToString(), ResultTextMessage[i].ToString(), "W", "", oListMessage);
                                    CountOfSendingMessage++;
                                    LastMessage = MessageArray[i];
                                    LastMobile = NumberArray[i];
                                    SendWithWeb = true;
                                }
                                else
                                {
                                    DataAccess.UpdateSmsQueueErrorBitOrSendAgain(IDArray[i], true);
                                }
                            }
                        }
                        else
                        {
                            DataAccess.UpdateSmsQueueErrorBit(IDArray.ToList(), true);
                        }
                        long VoceResultValue = 0;
                        // The voice filter is evaluated again on every use. Its order stays stable
                        // because oListMessage does not change during the loop.
                        for (int i = 0; i < oListMessage.Where(v => v.Type == (int)enumSendMessageMode.Voice).ToArray().Length; i++)
                        {
                            VoiceMessageState = null;
                            NumberArrays[0] = oListMessage.Where(v => v.Type == (int)enumSendMessageMode.Voice).ToArray()[i].MobileNum;
                            // Each call overwrites ErrorMessage, so afterwards it holds only the
                            // last voice call's error. A row with no VoiceID throws at .Value; the
                            // web catch then logs it and ends the remaining voice sends.
                            VoceResultValue = oDordeLio.VoiceWebServiceSendSms(out VoiceMessageState, oListMessage.Where(v => v.Type == (int)enumSendMessageMode.Voice).ToArray()[i].MessageText, NumberArrays,
                                oListMessage.Where(v => v.Type == (int)enumSendMessageMode.Voice).ToArray()[i].SendOrRecieveTime, oListMessage.Where(v => v.Type == (int)enumSendMessageMode.Voice).ToArray()[i].VoiceID.Value, out ErrorMessage);
                            // Same rule as for text: a non-positive value flags the row, and a
                            // positive one is stored along with the row's send time.
                            if (VoceResultValue <= 0)
                            {
                                DataAccess.UpdateSmsQueueErrorBitOrSendAgain(oListMessage.Where(v => v.Type == (int)enumSendMessageMode.Voice).ToArray()[i].ID, true);
                            }
                            else
                            {
                                DataAccess.InsertFreeSms(oListMessage.Where(v => v.Type == (int)enumSendMessageMode.Voice).ToArray()[i].ID, oListMessage.Where(v => v.Type == (int)enumSendMessageMode.Voice).ToArray()[i].MessageText,
                              "1", VoceResultValue.ToString(), "W", oListMessage.Where(v => v.Type == (int)enumSendMessageMode.Voice).ToArray()[i].SendOrRecieveTime, oListMessage);

                                CountOfSendingMessage++;
                                LastMessage = oListMessage.Where(v => v.Type == (int)enumSendMessageMode.Voice).ToArray()[i].MessageText;
                                LastMobile = oListMessage.Where(v => v.Type == (int)enumSendMessageMode.Voice).ToArray()[i].MobileNum;
                                SendWithWeb = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                }
                //گسم
                try
                {
                    // GSM rows are sent only when a modem is given and connected.
                    if (MessageGsmArray.Length > 0 && oModemCalbevan != null && oModemCalbevan.IsConnected)
                    {
                        string ModemErorr;
                        for (int i = 0; i < NumberGsmArray.Length; i++)
                        {
                            ModemErorr = "";
                            oModemCalbevan.SendMessage(out ModemErorr, MessageGsmArray[i], NumberGsmArray[i], true);
                            // A non-empty string from SendMessage is taken as success and stored
                            // as the row's reference. A null or empty one flags the row.
                            if (ModemErorr != null && ModemErorr != "")
                            {
                                DataAccess.InsertFreeSms(IDGsmArray[i], MessageGsmArray[i], MessageGsmArray[i].Length.ToString(), ModemErorr, "M", "", oListMessage);
                                CountOfSendingMessage++;
                                LastMessage = MessageGsmArray[i];
                                LastMobile = NumberGsmArray[i];
                                SendWithGsm = true;
                            }
                            else
                            {
                                DataAccess.UpdateSmsQueueErrorBitOrSendAgain(IDGsmArray[i], true);
                            }
                        }
                        // Disconnect runs only when the loop finishes. An exception inside the
                        // loop goes to the catch below and skips it.
                        oModemCalbevan.Disconnect();
                    }
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                }
                try
                {
                    // Telegram rows are sent only when the client reports is_ready.
                    if (MessageTelegramArray.Length > 0 && oTelegramCalbevan != null && oTelegramCalbevan.is_ready)
                    {
                        for (int i = 0; i < NumberTelegramArray.Length; i++)
                        {
                            oTelegramCalbevan.SendMessage(out TelegramResult, MessageTelegramArray[i], NumberTelegramArray[i].ToString());
                            // TelegramResult is reassigned by each call. A non-empty value counts
                            // as success and is saved with device code "T".
                            if (TelegramResult != "")
                            {
                                DataAccess.InsertFreeSms(IDTelegramArray[i], MessageTelegramArray[i], MessageTelegramArray[i].Length.ToString(),
                                    TelegramResult, "T", "", oListMessage);

                                CountOfSendingMessage++;
                                LastMessage = MessageTelegramArray[i];
                                LastMobile = NumberTelegramArray[i].ToString();
                                SendWithTelegram = true;
                            }
                            else
                            {
                                DataAccess.UpdateSmsQueueErrorBitOrSendAgain(IDTelegramArray[i], true);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                }
            }
            catch (Exception ex)
            {
                // Catches the lock failure and any error outside the channel blocks. The count
                // gathered so far is still returned.
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
            finally
            {
                CountOfSending = 0;
            }
            //return true message  (تعدادپیامهای واقعی که ارسال شدند
            return CountOfSendingMessage;



        }

        /// <summary>
        /// Builds the text recursively down the InnerException chain. An exception "A" with inner
        /// "B" gives "A\nB".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetErrorTest(Exception ex)
        {
            string S;
            if (ex.InnerException != null)
            {
                S = ex.Message + "\n" + GetErrorTest(ex.InnerException);
            }
            else
            {
                S = ex.Message;
            }
            return S;
        }

        #endregion
    }
}
