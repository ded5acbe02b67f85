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
            using (var calbevanEntities = new CalbevanEntities(System.Security.SecureString_Class.UnSecureString(ServiceControl.ServiceSetting.CurrentConnectionString)))
            {
                SMSText insertedText = calbevanEntities.SMSTexts.Add(new SMSText()
                {
                    Message = pText
                });
                calbevanEntities.SaveChanges();
                rResult = insertedText.ID;
            }
            return rResult;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<TextAndVoiceMessage> GetMessageQueue()
        {
            using (var calbevanEntities = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                var result = from m in calbevanEntities.GetSMSQueueByTemplate(false)
                             select new TextAndVoiceMessage
                                 {
                                     UniqueMessageKey = m.UniqueMessageKey,
                                     ID = m.ID,
                                     QueueID = m.QueueID,
                                     Checked = false,
                                     MobileNum = m.MobileNum,
                                     Name = m.Name,
                                     LName = m.LName,
                                     MessageText = m.MessageText,
                                     SendOrRecieveDate = m.SendOrRecieveDate,
                                     SendOrRecieveTime = m.SendOrRecieveTime,
                                     Status = m.ErrorBit,
                                     Type = m.RemType,
                                     SendDeviceType = m.DeviceType
                                 };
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
                    var result = from m in calbevanEntities.GetSMSQueueByTemplate(oSendOldMessage)
                                 select new TextAndVoiceMessage
                                     {
                                         UniqueMessageKey = m.UniqueMessageKey,
                                         ID = m.ID,
                                         QueueID = m.QueueID,
                                         Checked = false,
                                         MobileNum = m.MobileNum,
                                         Name = m.Name,
                                         LName = m.LName,
                                         MessageText = m.MessageText,
                                         SendOrRecieveDate = m.SendOrRecieveDate,
                                         SendOrRecieveTime = m.SendOrRecieveTime,
                                         Status = m.ErrorBit,
                                         Type = m.RemType,
                                         SendDeviceType = m.DeviceType
                                     };
                    return result.ToList(); ;
                }
            }
            catch (Exception ex)
            {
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
                var DateNow = DateTime.Now.Date.Subtract(MessageSetting.Instance.SMSPackageDayCount).ToString();
                using (var calbevanEntities = new CalbevanEntities(System.Security.SecureString_Class.UnSecureString(ServiceControl.ServiceSetting.CurrentConnectionString)))
                {
                    var result = calbevanEntities.SMSQueues.
                        Where(temp => temp.InsertDate == "" || temp.InsertDate.Equals(null) || temp.InsertDate.CompareTo(DateNow) >= 0).
                        Where(temp => temp.ErrorBit == false).Count();
                    return result;
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                throw new Exception("خطای عدم دستیابی به سیستم دیتابیس نرم افزار همراه ثبت نام . "+ex.ToString());
            }
        }

        /// <summary>
        /// تعداد پیام هایی که باید ارسال شوند
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetCountMessageQueue(enumSendMessageDeviceType pSendDevice)
        {
            using (var calbevanEntities = new CalbevanEntities(System.Security.SecureString_Class.UnSecureString(ServiceControl.ServiceSetting.CurrentConnectionString)))
            {
                if (pSendDevice == enumSendMessageDeviceType.None)
                {
                    var count = calbevanEntities.SMSQueues.
                        Where(temp => temp.ErrorBit == false &&
                            (temp.DeviceType.Equals(null) ||
                            temp.DeviceType.ToUpper().Equals(SendDeviceType.None.ToString().ToUpper()))).Count();
                    return count;
                }
                else
                {
                    var count1 = calbevanEntities.SMSQueues.
                        Where(temp => temp.ErrorBit == false &&
                            temp.DeviceType.ToUpper().Equals(MessageSetting.Instance.SendDevicType.ToUpper())).Count();
                    return count1;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<TextAndVoiceMessage> GetMessageQueueList()
        {
            using (var econtext = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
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

                return result.Distinct().ToList();
            }
        }
        #endregion
    }
}
