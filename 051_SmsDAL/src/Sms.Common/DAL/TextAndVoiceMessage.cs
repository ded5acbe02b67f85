/*
 * Answers incoming SMS commands and moves due scheduled and operation messages into the outgoing
 * queue, as part of the partial TextAndVoiceMessage class. Each public entry point first checks
 * HasFeature flags and does nothing when none of its features is on. An incoming command is parsed
 * by CheckFormatSmsOrder, answered from DataAccess queries, recorded with SaveReceivedReply and
 * then queued back to the sender. Scheduled and operation rows are queued first and only then
 * marked as handled in the database. Errors are caught and written to Log.Instance rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Calbevan.Loger;
using Sms.Common;
using Sms.Common.Exceptions;
using System.Diagnostics;
using Sms.Common.Lock;

namespace Sms.DAL
{
    public partial class TextAndVoiceMessage
    {
        /// <summary>
        /// Builds one "@" plus the configured separator for each character of the format order that
        /// equals the decimal text of the Username, Password, Orderkey, Goodcode, Quantity or
        /// Comment enum value, and adds nothing for other characters. All six branches append the
        /// same text, so only the count of recognized characters matters: three of them with
        /// separator ',' give "@,@,@,". An empty format order gives "".
        /// </summary>
        String CreateOutputString()
        {
            string Result = "";
            char[] arry = GetFormatSmsOrder().ToCharArray();
            for (int i = 0; i < arry.Length; i++)
            {
                // Each character is compared as a one-character string, so an enum value whose
                // text has more than one digit never matches.
                string item = arry[i].ToString();
                if (item == ((int)EnumFormatSmsOrder.Username).ToString())
                    Result = Result + "@" + GetFormatSeparator().ToString();
                else if (item == ((int)EnumFormatSmsOrder.Password).ToString())
                    Result = Result + "@" + GetFormatSeparator().ToString();
                else if (item == ((int)EnumFormatSmsOrder.Orderkey).ToString())
                    Result = Result + "@" + GetFormatSeparator().ToString();
                else if (item == ((int)EnumFormatSmsOrder.Goodcode).ToString())
                    Result = Result + "@" + GetFormatSeparator().ToString();
                else if (item == ((int)EnumFormatSmsOrder.Quantity).ToString())
                    Result = Result + "@" + GetFormatSeparator().ToString();
                else if (item == ((int)EnumFormatSmsOrder.Comment).ToString())
                    Result = Result + "@" + GetFormatSeparator().ToString();
            }

            return Result;
        }
        /// <summary>
        /// Answers an order SMS. The parsed command at index 3 picks an inventory, account report
        /// or last-cycle reply. The reply is recorded against pRecivedId and queued back to pMobile
        /// as RespondToPhoneCall, and a positive inventory count can start a batch file.
        /// </summary>
        public void CheckOrderSmsAndSaveToQueue(string pReceiveDate, string pReceiveMessage, string pMobile, int pRecivedId, enumSendMessageDeviceType SendDevice)
        {
            if (!HasFeature(enumFeatures.MultiTrader) && !HasFeature(enumFeatures.Profile) && !HasFeature(enumFeatures.MainReseller))
                return;
            string SendMessage = "";
            PerInf Per = null;
            int MojudyReport = 0;
            try
            {
                String[] SplitArry;
                string notFormat = null;
                // Later steps read SplitArry indexes 3 to 6 and the Per returned through the out
                // parameter.
                SplitArry = CheckFormatSmsOrder(pReceiveMessage, pMobile, out notFormat, out Per);

                // A null result with an empty error text ends processing with no record and no
                // reply.
                if (SplitArry == null && notFormat == "")
                    return;
                // A null result with error text records that text with an empty SendMessage, and
                // nothing is queued.
                if (SplitArry == null && notFormat != "")
                {
                    //  اگر فرمت پیام اشتباه ارسال شده است این پیام جهت وارد کردن مجدد دوباره ریپورت شود
                    SaveReceivedReply(pRecivedId, DateTime.Now.ToString("hh:mm:ss"), notFormat, SendMessage);
                    return;
                }

                //age in sms Mojudi bashad
                if (SplitArry[3] == GetInventoryCommand().ToString())
                {
                    // Indexes 4 to 6 go to the inventory lookup, whose result is read at indexes 0
                    // to 3; index 3 is used in every case.
                    String[] MojudyAdad = GetInventoryOfGood(Per, SplitArry[4], SplitArry[5], SplitArry[6]);
                    // The full text is built only when indexes 0 and 1 are both filled. Otherwise
                    // MojudyReport stays 0, so no batch file is started.
                    if (!string.IsNullOrEmpty(MojudyAdad[0]) && !string.IsNullOrEmpty(MojudyAdad[1]))
                    {
                        // Index 2 is parsed as a decimal and written as a whole number with
                        // thousands grouping under the fa-IR culture.
                        notFormat = string.Concat(MojudyAdad[3], " Remain = ", MojudyAdad[1], " Purchase = ", Convert.ToDecimal(MojudyAdad[2]).ToString("#,##0", new CultureInfo("fa-IR")));
                        // If index 1 is not an integer, Convert.ToInt32 throws and the outer catch
                        // logs it. In that case nothing is recorded or queued.
                        MojudyReport = Convert.ToInt32(MojudyAdad[1]);
                    }
                    else
                        notFormat = MojudyAdad[3];
                    SendMessage = Message.Resource.InventoryMsg;
                }

                //age in sms gozaresh haye raste bashad
                if (SplitArry[3] == GetReportCommand().ToString())
                {
                    // Per.SitPrd picks the limit label: 0 gives WithoutLimit, 1 gives WithDayLimit
                    // and any other value gives WithMonthLimit.
                    String SendText = Message.Resource.QueryMsg + Convert.ToDecimal(Per.RemainPrd).ToString("#,##0", new CultureInfo("fa-IR"))
                        + Message.Resource.DayLimitString + (Per.SitPrd == 0 ? Message.Resource.WithoutLimit : (Per.SitPrd == 1 ? Message.Resource.WithDayLimit : Message.Resource.WithMonthLimit));
                    notFormat = SendText;
                    SendMessage = Message.Resource.ReportMsgDay;
                }

                // These are separate ifs, not else-if. A command matching none of them keeps
                // notFormat as CheckFormatSmsOrder returned it, and SendMessage stays empty, yet
                // the message is still recorded and queued.
                if (SplitArry[3] == GetLastCycleCommand().ToString())
                {
                    List<string> item = DataAccess.GetLastAccountCycle(Per.BrchId);
                    // When Per.BrchId has no rows, the PasswordNotFormation resource text is sent
                    // instead.
                    if (item.Count == 0) notFormat = Message.Resource.PasswordNotFormation;
                    else
                    {
                        foreach (String i in item)
                        {
                            // Rows are appended to the current notFormat, each ending in CRLF. For
                            // example, rows "a" and "b" after an empty notFormat give
                            // "a\r\nb\r\n".
                            notFormat = notFormat + i + "\r\n";
                        }
                    }
                    SendMessage = Message.Resource.ShowLastCycleSaleInventoryMsg;
                }

                // save result reply message
                SaveReceivedReply(pRecivedId, DateTime.Now.ToString("hh:mm:ss"), notFormat, SendMessage);

                SmsNumber sn = new SmsNumber();
                sn.Number = pMobile;
                sn.PersonId = Per.BrchId;

                // This runs after SaveReceivedReply, so a failure here leaves the reply record
                // stored but nothing queued.
                SaveMessageInQueue(sn, notFormat, SendDevice, enumSendMessageMode.RespondToPhoneCall, pRecivedId);

                // The batch step has its own catch, so a failure to start the process is logged
                // while the already queued reply stands.
                try
                {
                    if (IsZeroInventoryBatchEnabled() && MojudyReport > 0)
                    {
                        // The batch file is looked up in the parent of the executable's folder:
                        // C:\App\bin\Sms.exe gives C:\App\bin, then C:\App\GetZeroInventory.bat.
                        string fileBat = System.Windows.Forms.Application.ExecutablePath;
                        fileBat = fileBat.Substring(0, fileBat.LastIndexOf(@"\"));
                        try
                        {
                            // If resolving the parent path throws, the error is logged and fileBat
                            // keeps the executable's folder path.
                            fileBat = Path.GetFullPath(Path.Combine(fileBat, "..")) + @"\GetZeroInventory.bat";
                        }
                        catch (Exception ex) { Log.Instance.WriteNew(LogMesssageType.Error, ex); }
                        // The arguments are a leading space, the configured batch argument, a
                        // space and the inventory count, so argument "A" with count 5 gives " A
                        // 5".
                        ProcessStartInfo info1 = new ProcessStartInfo(fileBat, " " + GetZeroInventoryBatchArgument() + " " + MojudyReport.ToString());
                        info1.UseShellExecute = true;
                        info1.WindowStyle = ProcessWindowStyle.Normal;
                        info1.CreateNoWindow = false;
                        ProcessStartInfo info = info1;
                        Process.Start(info);
                    }
                }
                catch (Exception ex) { Log.Instance.WriteNew(LogMesssageType.Error, ex); }
            }
            catch (Exception exp)
            { Log.Instance.WriteNew(LogMesssageType.Error, exp); }
        }
        /// <summary>
        /// Queues each row from GetCorrectScheduling when either schedule feature is on, then marks
        /// the row with CorrectSchedulingStatus.
        /// </summary>
        void ScheduleSaveToQueue()
        {
            try
            {
                if (!HasFeature(enumFeatures.ScheduleMessageForAll) && !HasFeature(enumFeatures.ScheduleMessageForBoss)) return;
                List<SchedulingMessage> list = DataAccess.GetCorrectScheduling();
                foreach (var item in list)
                {
                    SmsNumber sn = new SmsNumber();
                    sn.Number = item.Number;
                    sn.PersonId = Convert.ToInt32(item.PersonID);
                    // A non-empty PersonEmail selects the SMS-and-email device and any other value
                    // selects SMS only.
                    InsertMessageInQueue(sn, item.ScheduleMessage,
                        ((item.PersonEmail != null) && (item.PersonEmail.ToString() != "")) ?
                        enumSendMessageDeviceType.SmsAndAIEmailDevice : enumSendMessageDeviceType.SmsDevice,
                        enumSendMessageMode.Scheduling,
                        item.Id, false, 0L, "");
                    // A row is marked only after it is queued. Because the try wraps the whole
                    // loop, an exception stops the loop and the remaining rows stay unmarked.
                    DataAccess.CorrectSchedulingStatus(item.Id);
                }
            }
            catch (Exception ex) { Log.Instance.WriteNew(LogMesssageType.Error, ex); }
        }

        /// <summary>
        /// Queues each due operation message when any of the five operation or periodic schedule
        /// features is on. The send mode comes from the row's OriginalMode and the person id is
        /// resolved before the row is marked with StatusCorrectOperationMessage.
        /// </summary>
        public void OperationSaveToQueue()
        {
            try
            {
                if (!HasFeature(enumFeatures.ScheduleEachDayMessageForAll) && !HasFeature(enumFeatures.ScheduleWeeklyMessageForAll) &&
                        !HasFeature(enumFeatures.ScheduleMonthlyMessageForAll) && !HasFeature(enumFeatures.ScheduleYearlyMessageForAll) &&
                        !HasFeature(enumFeatures.OperationMessage)
                        )
                    return;
                List<Message> list = DataAccess.GetCorrectOperationMessage();
                enumSendMessageMode OperationMode = enumSendMessageMode.Operation;
                PerInf Per = null;
                int PersonId = -1;
                foreach (var item in list)
                {
                    // The mode is reset for every row so a previous row's mode never carries over.
                    // An OriginalMode matching none of the five schedule modes is sent as
                    // Operation.
                    OperationMode = enumSendMessageMode.Operation;
                    if (item.OriginalMode == (int)enumSendMessageMode.ScheduleEachDayMsgForAll)
                        OperationMode = enumSendMessageMode.ScheduleEachDayMsgForAll;
                    else if (item.OriginalMode == (int)enumSendMessageMode.ScheduleWeeklyMsgForAll)
                        OperationMode = enumSendMessageMode.ScheduleWeeklyMsgForAll;
                    else if (item.OriginalMode == (int)enumSendMessageMode.ScheduleMonthlyMsgForAll)
                        OperationMode = enumSendMessageMode.ScheduleMonthlyMsgForAll;
                    else if (item.OriginalMode == (int)enumSendMessageMode.ScheduleMsgForAll)
                        OperationMode = enumSendMessageMode.ScheduleMsgForAll;
                    else if (item.OriginalMode == (int)enumSendMessageMode.ScheduleYearlyMsgForAll)
                        OperationMode = enumSendMessageMode.ScheduleYearlyMsgForAll;

                    // A null or negative PersonID triggers a lookup by number. If GetPerInfo
                    // returns null, the message is queued with person id -1.
                    PersonId = -1;
                    if (item.PersonID == null || item.PersonID < 0)
                    {
                        Per = DataAccess.GetPerInfo(item.Number);
                        if (Per != null)
                            PersonId = Per.BrchId;
                    }
                    else
                        PersonId = Convert.ToInt32(item.PersonID);

                    SmsNumber sn = new SmsNumber();
                    sn.Number = item.Number;
                    sn.PersonId = PersonId;

                    // The device is chosen by the same PersonEmail rule as scheduling, and item.Id
                    // is cast to Int32 both for queueing and for marking.
                    SaveMessageInQueue(sn, item.MessageText,
                        ((item.PersonEmail != null) && (item.PersonEmail.ToString() != "")) ?
                        enumSendMessageDeviceType.SmsAndAIEmailDevice : enumSendMessageDeviceType.SmsDevice,
                        OperationMode,
                        (Int32)item.Id);

                    // Marking follows queueing, and an exception stops the loop, leaving the
                    // remaining rows unmarked.
                    DataAccess.StatusCorrectOperationMessage((Int32)item.Id);
                }
            }
            catch (Exception ex) { Log.Instance.WriteNew(LogMesssageType.Error, ex); }
        }
        public TextAndVoiceMessage()
        {
        }

        /// <summary>
        /// Reads Number from an object that must be an SmsNumber, or the cast throws
        /// InvalidCastException. NoInlining keeps the JIT from inlining this helper and each one
        /// below.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSmsNumberNumber(object c)
        {
            return ((SmsNumber)c).Number;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetSmsNumberPersonId(object c)
        {
            return ((SmsNumber)c).PersonId;
        }

        /// <summary>
        /// e must be a string or null, or the cast throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSmsNumberNumber(object c, object e)
        {
            ((SmsNumber)c).Number = (string)e;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSmsNumberPersonId(object c, int value)
        {
            ((SmsNumber)c).PersonId = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLogInstance()
        {
            return Log.Instance;
        }

        /// <summary>
        /// c is cast to Log and f to object[], and both are passed with the message type to
        /// WriteNew.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteLog(object c, LogMesssageType e, object f)
        {
            ((Log)c).WriteNew(e, (object[])f);
        }

        /// <summary>
        /// c must be a List&lt;TextAndVoiceMessage&gt;, or the cast throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetMessageCount(object c)
        {
            return ((List<TextAndVoiceMessage>)c).Count;
        }

        /// <summary>
        /// A null operand counts as empty, so null plus "a" gives "a".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object c, object e)
        {
            return (string)c + (string)e;
        }

        /// <summary>
        /// Uses the string inequality operator, which compares values ordinally. Two nulls are
        /// equal, while null and "" differ.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StringsDiffer(object c, object e)
        {
            return (string)c != (string)e;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetExceptionMessage(object c)
        {
            return ((Exception)c).Message;
        }

        /// <summary>
        /// c must be an ExceptionWebServiceError, or the cast throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static long GetWebServiceErrorNumber(object c)
        {
            return ((ExceptionWebServiceError)c).ErrorNumber;
        }

        /// <summary>
        /// The string is passed to CommonFunc.PartOfSMS and its result is returned unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetPartOfSms(object c)
        {
            return CommonFunc.PartOfSMS((string)c);
        }

        /// <summary>
        /// The queue id and error flag are passed to DataAccess.UpdateSmsQueueErrorBitOrSendAgain
        /// and its result is returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UpdateSmsQueueErrorBitOrSendAgain(int SmsQueueID, bool pErrorBit)
        {
            return DataAccess.UpdateSmsQueueErrorBitOrSendAgain(SmsQueueID, pErrorBit);
        }
    }
}
