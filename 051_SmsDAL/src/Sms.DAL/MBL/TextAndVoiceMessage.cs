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
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int SendVoiceMessage(List<SmsNumber> NumberList, string MessageTitle,enumSendMessageDeviceType SendDevice, DateTime SendDate, long VoiceId, out string ErrorMessage)
        {
            ErrorMessage = "";
            int CountOfSendingMessage = 0;
            WebServiceCalbevan oDordeLio = new WebServiceCalbevan();

            string[] NumberArray = NumberList.Select(v => v.Number).ToArray();
            int[] PersonIdArray = NumberList.Select(v => v.PersonId).ToArray();
            MessageState[] oMessageState = null;

            //Add New Text
            int TextID = -1;
            TextID = DataAccess.GetSmsTextId(MessageTitle);
            if (TextID <= 0)
            {
                TextID = DataAccess.InsertSmsText(MessageTitle);
            }

            if (oDordeLio != null && !oDordeLio.VoiceWebServiceExpiredDateCheck())
            {
                long ReturnValue = oDordeLio.VoiceWebServiceSendSms(out oMessageState, MessageTitle, NumberArray,
                    SendDate.TimeOfDay.ToString().Substring(0, 8), VoiceId, out ErrorMessage);
                if (ReturnValue > 0)
                {
                    for (int i = 0; i < oMessageState.Length; i++)
                    {
                        if (ReturnValue <= 0)
                        {
                            Business.SaveToQueue.S_SaveToQueue(new SmsNumber()
                            {
                                Number = NumberArray[i],
                                PersonId = PersonIdArray[i],
                            }, TextID, enumSendMessageDeviceType.Voice, enumSendMessageMode.Voice, 0, true, VoiceId,
                            SendDate.TimeOfDay.ToString().Substring(0, 8));
                        }
                        else
                        {
                            byte type = (byte)enumSendMessageMode.Voice;
                            DataAccess.InsertFreeSms(TextID, NumberArray[i], PersonIdArray[i], 0, type,
                                VoiceId, PublicFunctions.Mobile,
                                ReturnValue.ToString(), StaticData.Source_TxtAndVoice,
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
                    Business.SaveToQueue.S_SaveToQueue(new SmsNumber()
                    {
                        Number = NumberArray[i],
                        PersonId = PersonIdArray[i],
                    }, TextID, enumSendMessageDeviceType.Voice, enumSendMessageMode.Voice, 0, false, VoiceId,
                            SendDate.TimeOfDay.ToString().Substring(0, 8));
                }
            }
            return CountOfSendingMessage;
        }
        #endregion

        #region ارسال با استفاده از جدول صف


        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SendMessageFromQueue(WebServiceCalbevan oDordeLio, ModemCalbevan oModemCalbevan, TelegramCalbevan oTelegramCalbevan,
            bool SendOldMessage, out string ErrorMessage, out string LastMessage, out string LastMobile,
            out bool SendWithWeb, out bool SendWithGsm, out bool SendWithTelegram, out int CountOfSending)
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
                try
                {
                    ///برای ثبت کردن حافظه کش در بانک اطلاعاتی
                    DataAccess.CacheAllValueSave();
                }
                catch (Exception ex)
                {
                    LoggerManager.GetLogger().Log(LogMesssageType.Error, ex);
                }
                try
                {
                    //operation save to queue
                    OperationSaveToQueue();
                }
                catch (Exception ex)
                {
                    LoggerManager.GetLogger().Log(LogMesssageType.Error, ex);
                }
                List<TextAndVoiceMessage> oListMessage = DataAccess.GetMessageQueue(SendOldMessage);
                if (oListMessage.Count == 0)
                {
                    return 0;
                }
                ErrorMessage += LockOperation.ReadAndCheckLock(true);
                if (ErrorMessage != "")
                    throw new Exception(ErrorMessage);
                CountOfSending = oListMessage.Count;
                int[] IDArray = oListMessage.Where(v => v.RefrenceID != null).Select(v => v.ID).ToArray();
                string[] MessageArray = oListMessage.Where(v => v.RefrenceID != null).Select(v => v.MessageTxt).ToArray();
                string[] NumberArray = oListMessage.Where(v => v.RefrenceID != null).Select(v => v.Mobile).ToArray();

                int[] IDGsmArray = oListMessage.Where(v => v.ReferenceGsmID != null).Select(v => v.ID).ToArray();
                string[] NumberGsmArray = oListMessage.Where(v => v.ReferenceGsmID != null).Select(v => v.Mobile).ToArray();
                string[] MessageGsmArray = oListMessage.Where(v => v.ReferenceGsmID != null).Select(v => v.MessageTxt).ToArray();

                int[] IDTelegramArray = oListMessage.Where(v => v.ReferenceTelegramID != null).Select(v => v.ID).ToArray();
                object[] NumberTelegramArray = oListMessage.Where(v => v.ReferenceTelegramID != null).Select(v => (object)v.UserID).ToArray();
                string[] MessageTelegramArray = oListMessage.Where(v => v.ReferenceTelegramID != null).Select(v => v.MessageTxt).ToArray();

                string TelegramResult = "";

                //متنی

                try
                {
                    if ((MessageArray.Length > 0 || oListMessage.Where(v => v is VoiceNumberQueue).ToArray().Length > 0) && oDordeLio != null)
                    {
                        long[] ResultTextMessage = new long[MessageArray.Length];
                        MessageState[] VoiceMessageState;
                        string[] NumberArrays = new string[1];
                        try
                        {
                            oDordeLio.WebServiceSendSms(out ResultTextMessage, MessageArray, NumberArray);
                        }
                        catch (ExceptionWebServiceError ex)
                        {
                            ErrorMessage = "";
                            if (ex.Message != "")
                            {
                                switch (ex.LastErrorID)
                                {
                                    case -1:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_Minus_001;
                                        break;
                                    case 1:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_001;
                                        break;
                                    case 2:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_002;
                                        break;
                                    case 3:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_003;
                                        break;
                                    case 4:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_004;
                                        break;
                                    case 6:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_006;
                                        break;
                                    case 12:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_012;
                                        break;
                                    case 13:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_013;
                                        break;
                                    case 14:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_014;
                                        break;
                                    case 15:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_015;
                                        break;
                                    case 16:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_016;
                                        break;
                                    case 17:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_017;
                                        break;
                                    case 18:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_018;
                                        break;
                                    case 19:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_019;
                                        break;
                                    case 20:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_020;
                                        break;
                                    case 22:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_022;
                                        break;
                                    case 23:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_023;
                                        break;
                                    case 24:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_024;
                                        break;
                                    case 101:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_101;
                                        break;
                                    case 102:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_102;
                                        break;
                                    case 103:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_103;
                                        break;
                                    case 104:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_104;
                                        break;
                                    case 105:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_105;
                                        break;
                                    case 106:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_106;
                                        break;
                                    case 107:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_107;
                                        break;
                                    case 108:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_108;
                                        break;
                                    case 109:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_109_In_WebService;
                                        break;
                                    case 110:
                                        ErrorMessage = Calbevan.Senders.StaticData.Error_110;
                                        break;
                                    default:
                                        ErrorMessage = "";
                                        break;
                                }
                            }
                            else
                            {
                                ErrorMessage = ex.Message;
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerManager.GetLogger().Log(LogMesssageType.Error, ex);
                            ErrorMessage = ex.Message;
                        }
                        if (ResultTextMessage != null && ResultTextMessage.Length != 0)
                        {
                            for (int i = 0; i < ResultTextMessage.Length; i++)
                            {
                                if (ResultTextMessage[i] > 0)
                                {
                                    DataAccess.InsertFreeSms(IDArray[i], MessageArray[i], MessageArray[i].Length.ToString(), ResultTextMessage[i].ToString(), StaticData.Source_TxtAndVoice, "", oListMessage);
                                    CountOfSendingMessage++;
                                    LastMessage = MessageArray[i];
                                    LastMobile = NumberArray[i];
                                    SendWithWeb = true;
                                }
                                else
                                {
                                    Business.SaveToQueue.UpdateErrorValue(IDArray[i], true);
                                }
                            }
                        }
                        else
                        {
                            Functions.OperationNoSendToQueue(IDArray);
                        }
                        long VoceResultValue = 0;
                        for (int i = 0; i < oListMessage.Where(v => v is VoiceNumberQueue).ToArray().Length; i++)
                        {
                            VoiceMessageState = null;
                            NumberArrays[0] = ((VoiceNumberQueue)oListMessage.Where(v => v is VoiceNumberQueue).ToArray()[i]).ToNumbers;
                            VoceResultValue = oDordeLio.VoiceWebServiceSendSms(out VoiceMessageState, ((VoiceNumberQueue)oListMessage.Where(v => v is VoiceNumberQueue).ToArray()[i]).MessageTxt, NumberArrays,
                                ((VoiceNumberQueue)oListMessage.Where(v => v is VoiceNumberQueue).ToArray()[i]).SendTime, ((VoiceNumberQueue)oListMessage.Where(v => v is VoiceNumberQueue).ToArray()[i]).RefrenceID.Value, out ErrorMessage);
                            if (VoceResultValue <= 0)
                            {
                                Business.SaveToQueue.UpdateErrorValue(((VoiceNumberQueue)oListMessage.Where(v => v is VoiceNumberQueue).ToArray()[i]).ID, true);
                            }
                            else
                            {
                                DataAccess.InsertFreeSms(((VoiceNumberQueue)oListMessage.Where(v => v is VoiceNumberQueue).ToArray()[i]).ID, ((VoiceNumberQueue)oListMessage.Where(v => v is VoiceNumberQueue).ToArray()[i]).MessageTxt,
                              Calbevan.Senders.StaticData.Source_Voice, VoceResultValue.ToString(), StaticData.Source_TxtAndVoice, ((VoiceNumberQueue)oListMessage.Where(v => v is VoiceNumberQueue).ToArray()[i]).SendTime, oListMessage);

                                CountOfSendingMessage++;
                                LastMessage = ((VoiceNumberQueue)oListMessage.Where(v => v is VoiceNumberQueue).ToArray()[i]).MessageTxt;
                                LastMobile = ((VoiceNumberQueue)oListMessage.Where(v => v is VoiceNumberQueue).ToArray()[i]).ToNumbers;
                                SendWithWeb = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.GetLogger().Log(LogMesssageType.Error, ex);
                }
                //گسم
                try
                {
                    if (MessageGsmArray.Length > 0 && oModemCalbevan != null && oModemCalbevan.IsConnected())
                    {
                        string ModemErorr;
                        for (int i = 0; i < NumberGsmArray.Length; i++)
                        {
                            ModemErorr = "";
                            oModemCalbevan.SendMessage(out ModemErorr, MessageGsmArray[i], NumberGsmArray[i], true);
                            if (ModemErorr != null && ModemErorr != "")
                            {
                                DataAccess.InsertFreeSms(IDGsmArray[i], MessageGsmArray[i], MessageGsmArray[i].Length.ToString(), ModemErorr, StaticData.Source_Gsm, "", oListMessage);
                                CountOfSendingMessage++;
                                LastMessage = MessageGsmArray[i];
                                LastMobile = NumberGsmArray[i];
                                SendWithGsm = true;
                            }
                            else
                            {
                                Business.SaveToQueue.UpdateErrorValue(IDGsmArray[i], true);
                            }
                        }
                        oModemCalbevan.Disconnect();
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.GetLogger().Log(LogMesssageType.Error, ex);
                }
                try
                {
                    if (MessageTelegramArray.Length > 0 && oTelegramCalbevan != null && oTelegramCalbevan.IsConnected())
                    {
                        for (int i = 0; i < NumberTelegramArray.Length; i++)
                        {
                            oTelegramCalbevan.SendMessage(out TelegramResult, MessageTelegramArray[i], NumberTelegramArray[i].ToString());
                            if (TelegramResult != "")
                            {
                                DataAccess.InsertFreeSms(IDTelegramArray[i], MessageTelegramArray[i], MessageTelegramArray[i].Length.ToString(),
                                    TelegramResult, StaticData.Source_Telegram, "", oListMessage);

                                CountOfSendingMessage++;
                                LastMessage = MessageTelegramArray[i];
                                LastMobile = NumberTelegramArray[i].ToString();
                                SendWithTelegram = true;
                            }
                            else
                            {
                                Business.SaveToQueue.UpdateErrorValue(IDTelegramArray[i], true);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.GetLogger().Log(LogMesssageType.Error, ex);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.GetLogger().Log(LogMesssageType.Error, ex);
            }
            finally
            {
                CountOfSending = 0;
            }
            //return true message  (تعدادپیامهای واقعی که ارسال شدند
            return CountOfSendingMessage;



        }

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
