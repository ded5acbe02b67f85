/*
 * Reads and writes the SMS queue and message-text tables through CalbevanEntities, opening a new
 * context on the current connection string in every method. InsertSmsText stores a message body
 * and returns its id. The GetMessageQueue overloads fill TextAndVoiceMessage objects from the
 * GetSMSQueueByTemplate procedure. The count methods tally rows whose ErrorBit is false, and
 * GetMessageQueueList lists every queue row with the linked person's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Runtime.CompilerServices;
using Sms.Common;
using Calbevan.Loger;

namespace Sms.DAL
{
    public partial class DataAccess
    {
        /// <summary>
        /// افزودن متن پیام به بانک
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InsertSmsText(string pText)
        {
            int rResult;
            // The context is disposed at the end of the using block, so the new entity must be
            // saved inside it.
            using (var calbevanEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                SMSText insertedText = calbevanEntities.SMSTexts.Add(new SMSText()
                {
                    Message = pText
                });
                calbevanEntities.SaveChanges();
                // The id is read after SaveChanges, once the saved entity carries the key it was
                // stored under.
                rResult = insertedText.id;
            }
            return rResult;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<TextAndVoiceMessage> GetMessageQueue()
        {
            using (var calbevanEntities = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                // This matches the overload below called with false, except that errors here reach
                // the caller without being logged.
                var result = from m in calbevanEntities.GetSMSQueueByTemplate(false)
                             select new TextAndVoiceMessage
                                 {
                                     ID = m.id,
                                     RefrenceID = m.ReferenceID,
                                     Checked = false,
                                     MobileNum = m.MobileNum,
                                     MessageText = m.Message,
                                     SendOrRecieveDate = m.InsertDate,
                                     SendOrRecieveTime = m.SendTime,
                                     Status = m.ErrorBit,
                                     Type = m.RemType,
                                     SendDeviceType = m.DeviceType
                                 };
                // ToList runs the query while the context is still open. A deferred query returned
                // from inside the using block would fail when enumerated after disposal.
                return result.ToList();
            }
        }

        #region Queue
        /// <summary>
        /// دریافت پیام های موجود در صف
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<TextAndVoiceMessage> GetMessageQueue(bool oSendOldMessage)
        {
            try
            {
                using (var calbevanEntities = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
                {
                    // The flag is passed unchanged to GetSMSQueueByTemplate, which chooses the
                    // rows. Each result has Checked set to false.
                    var result = from m in calbevanEntities.GetSMSQueueByTemplate(oSendOldMessage)
                                 select new TextAndVoiceMessage
                                     {
                                         ID = m.id,
                                         RefrenceID = m.ReferenceID,
                                         Checked = false,
                                         MobileNum = m.MobileNum,
                                         MessageText = m.Message,
                                         SendOrRecieveDate = m.InsertDate,
                                         SendOrRecieveTime = m.SendTime,
                                         Status = m.ErrorBit,
                                         Type = m.RemType,
                                         SendDeviceType = m.DeviceType
                                     };
                    return result.ToList(); ;
                }
            }
            catch (Exception ex)
            {
                // The error is logged first and then rethrown, so callers still see the failure.
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                throw ex;
            }
        }

        /// <summary>
        /// تعداد پیام هایی  که باید ارسال می شدند
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetCountOldMessageQueue()
        {
            try
            {
                // Today's date is converted once and compared as a string against InsertDate in
                // the query below.
                var DateNow = CommonFunc.MiladiToShamsi(DateTime.Now.Date);
                using (var calbevanEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
                {
                    // A row counts as overdue when its InsertDate is empty, null or sorts before
                    // today, and ErrorBit is false. The comparison is between strings, so it
                    // orders dates correctly only when both sides use the same fixed-width,
                    // year-first layout.
                    var result = calbevanEntities.SMSQueues.
                        Where(temp => temp.InsertDate == "" || temp.InsertDate.Equals(null) || temp.InsertDate.CompareTo(DateNow) < 0).
                        Where(temp => temp.ErrorBit == false).Count();
                    return result;
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                // On failure the error is logged and wrapped in a new exception whose message ends
                // with the full text of the original.
                throw new Exception("خطای عدم دستیابی به سیستم دیتابیس نرم افزار همراه ثبت نام . "+ex.ToString());
            }
        }

        /// <summary>
        /// تعداد پیام هایی که باید ارسال شوند
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetCountMessageQueue(enumSendMessageDeviceType pSendDevice)
        {
            // The code is computed before the branch but only used in the else branch. It is
            // matched exactly against the upper-cased column, so it must itself be upper case to
            // match.
            string deviceCode = CommonFunc.ConvertEnumDeviceTypeToDbDeviceType(pSendDevice);
            using (var calbevanEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // With None, unsent rows with no device type are counted together with rows of
                // type W in any letter case.
                if (pSendDevice == enumSendMessageDeviceType.None)
                {
                    var count = calbevanEntities.SMSQueues.
                        Where(temp => temp.ErrorBit == false &&
                            (temp.DeviceType.Equals(null) ||
                            temp.DeviceType.ToUpper().Equals("W"))).Count();
                    return count;
                }
                else
                {
                    // Only unsent rows whose device type, in any letter case, equals the converted
                    // code are counted.
                    var count1 = calbevanEntities.SMSQueues.
                        Where(temp => temp.ErrorBit == false &&
                            temp.DeviceType.ToUpper().Equals(deviceCode)).Count();
                    return count1;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<TextAndVoiceMessage> GetMessageQueueList()
        {
            using (var econtext = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                // Unlike GetMessageQueue, this reads the table directly, with no filter on
                // ErrorBit, device type or date.
                var result = from temp in econtext.SMSQueues
                             join e in econtext.PerInfs on temp.PersonID equals e.code into g
                             from eo in g.DefaultIfEmpty()
                             select new TextAndVoiceMessage
                             {
                                 ID = temp.id,
                                 Checked = false,
                                 MobileNum = temp.MobileNum,
                                 Name = eo.Name ?? "",
                                 LName = eo.LName ?? "",
                                 MessageText = temp.SMSText.Message,
                                 SendOrRecieveDate = temp.InsertDate,
                                 SendOrRecieveTime = temp.SendTime,
                                 Status = temp.ErrorBit,
                                 Type = temp.RemType,
                                 SendDeviceType = temp.DeviceType
                             };

                // If several PerInfs rows share a code, the join repeats a queue row. Distinct
                // removes the copies whose projected fields are all identical.
                return result.Distinct().ToList();
            }
        }
        #endregion
    }
}
