/*
 * Stores, selects and updates scheduled message sends, opening an Entity Framework context from
 * the configured connection string on each call. Inserting a schedule reuses or creates its
 * message text, then saves the schedule row so its key can link each recipient row, and deletes
 * the schedule again if a later step throws. The due-schedule query and the single-argument status
 * update work as a pair: the query skips schedules whose last send date is today, and the update
 * stamps that date and disables Type 0 or expired schedules. A separate listing joins schedules to
 * their texts, filtered by enabled state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sms.Common;
using System.Data.SqlClient;
using System.Data;
using System.Runtime.CompilerServices;

namespace Sms.DAL
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Calbevan.Loger;

    public partial class DataAccess
    {
        #region
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool InsertScheduling(string pMessageText, List<SmsNumber> pNumberList, SMSScheduling pSMSScheduling,enumSendMessageDeviceType pDeviceType)
        {
            bool result = false;
            string deviceType = "";
            // Telegram maps to "T" and every other device type maps to "G", the one-letter code
            // stored in DeviceType.
            deviceType = pDeviceType == enumSendMessageDeviceType.Telegram ? "T" : "G";
            try
            {
                using (CalbevanEntities entity = new CalbevanEntities(Settings.Default.CurrentConnectionString))
                {
                    //با فرض اینکه شماره ارسال شده درست است- انجام بگیرد

                    //1> درج متن پیام در صورت غیر تکراری بودن:  
                    int SMSTextID = GetSmsTextId(pMessageText);

                    // A text ID of zero or less is treated as not found, so identical message
                    // texts share one SMSText row rather than being inserted again.
                    if (SMSTextID <= 0)
                        SMSTextID = DataAccess.InsertSmsText(pMessageText);

                    pSMSScheduling.TextID = SMSTextID;

                    // 2> درج برنامه ریزی ارسال پیام 
                    pSMSScheduling.DeviceType = deviceType;
                    pSMSScheduling.InsertDate = DateTime.Now;
                    // The schedule is saved before the loop so that Schedule_ID carries the key
                    // assigned on save when each recipient row reads it.
                    entity.SMSSchedulings.Add(pSMSScheduling);
                    entity.SaveChanges();

                    // 3> درج شماره های برنامه ریزی شده  
                    SMSSchedulingMobileList smsSchedulingMobile = null;
                    for (int i = 0; i < pNumberList.Count; i++)
                    {
                        smsSchedulingMobile = new SMSSchedulingMobileList();
                        smsSchedulingMobile.ScheduleID = pSMSScheduling.Schedule_ID;
                        // A PersonId of zero or less leaves PersonID unset, for numbers not tied
                        // to a person.
                        if (pNumberList[i].PersonId > 0)
                            smsSchedulingMobile.PersonID = pNumberList[i].PersonId;
                        smsSchedulingMobile.MobileNumber = pNumberList[i].Number;
                        entity.SMSSchedulingMobileLists.Add(smsSchedulingMobile);
                    }
                    // All recipient rows go to the database in this one SaveChanges. An empty
                    // number list still returns true, with a schedule that has no recipients.
                    entity.SaveChanges();

                    result = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller only sees false.
                Log.Instance.WriteNew(LogMesssageType.Error, ex);

                // حذف برنامه ریزی درج شده
                if (pSMSScheduling.Schedule_ID > 0)
                {
                    // A Schedule_ID above zero means the schedule row was already saved, so it is
                    // deleted here rather than left without its recipients.
                    DeleteScheduling(pSMSScheduling.Schedule_ID);
                }

            }
            return result;

        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SchedulingMessage> GetCorrectScheduling()
        {
            using (CalbevanEntities entity = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Selects enabled schedules whose time of day is from SendTime up to two minutes
                // after it, and whose expiration day is not past. For example, SendTime 08:00
                // matches from 08:00:00 to 08:02:00. Type 1 tests today's weekday and Type 2 tests
                // today's day of month against the values fn_Get_SchedulingWeekDays returns for
                // DaysOfWeekOrMonth. A null LastSendDateTime defaults to yesterday or last month,
                // so it never equals today. A schedule already sent today is excluded, which keeps
                // the two-minute window from matching it twice.
                string sqlQuery = "select s.*, sx.Text as MessageText " +
                                  "  from dbo.SMSScheduling s  inner join dbo.SMSText sx on s.textID=sx.ID " +
                                  " where Enabled='True' and CAST(getdate() as time(0)) between CAST(SendTime as time(0))  and dateadd(MINUTE, 2, CAST(SendTime as time(0))) " +
                                  "                                                and CAST(ExpirationDate as Date) >= CAST(GETDATE() as Date) " +
                                  "                                                and (   (DATEPART(dw, getdate()) in (select * from fn_Get_SchedulingWeekDays(s.DaysOfWeekOrMonth)) and Type = 1 and CAST(COALESCE(LastSendDateTime, DATEADD(day, -1, GETDATE())) AS date) != CAST(GETDATE() AS date)) " +
                                  "                                                        or (DATEPART(day, getdate())  in (select * from fn_Get_SchedulingWeekDays(s.DaysOfWeekOrMonth)) and Type = 2 and CAST(COALESCE(LastSendDateTime, DATEADD(month, -1, GETDATE())) AS date) != CAST(GETDATE() AS date))) ";

                // Result columns map to SchedulingMessage properties by name, with MessageText
                // taken from the alias.
                var result = entity.Database.SqlQuery<SchedulingMessage>(sqlQuery).ToList();
                return result;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool UpdateStatusOfScheduling(int pSMSSchedulingId)
        {
            bool result = false;
            CalbevanEntities newEntity = null;
            bool CorrectID = false;
            bool compareDateNull;
            int Zero = 0;
            try
            {
                newEntity = new CalbevanEntities(Settings.Default.CurrentConnectionString);
                var newValue = newEntity.SMSSchedulings.FirstOrDefault(a => a.Schedule_ID == pSMSSchedulingId);

                if (newValue != null)
                {
                    // Type 0 is disabled after this send. Other types stay enabled until the date
                    // part of ExpirationDate is past.
                    compareDateNull = (newValue.Type == Zero);
                    if (compareDateNull)
                    {
                        newValue.Enabled = false;
                    }
                    else
                    {
                        var newExpire = newValue.ExpirationDate;
                        // Only dates are compared, so a schedule expiring today stays enabled
                        // after today's send.
                        if (newExpire.Value.Date < DateTime.Now.Date)
                        {
                            newValue.Enabled = false;
                        }
                    }
                    // Stamping LastSendDateTime for every type is what makes GetCorrectScheduling
                    // skip this schedule for the rest of the day.
                    newValue.LastSendDateTime = DateTime.Now;

                    newEntity.SaveChanges();
                    // Returns false only when no row has the ID. Exceptions are not caught; they
                    // propagate after the finally disposes the context.
                    result = true;
                }


            }
            finally
            {
                if (newEntity != null)
                    newEntity.Dispose();
            }
            CorrectID = result;
            return CorrectID;
        }




        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool UpdateStatusOfScheduling(int pSMSSchedulingId, bool pStatus)
        {
            bool result = false;
            CalbevanEntities newEntity = null;
            try
            {
                newEntity = new CalbevanEntities(Settings.Default.CurrentConnectionString);
                var newValue = newEntity.SMSSchedulings.FirstOrDefault(a => a.Schedule_ID == pSMSSchedulingId);
                if (newValue != null)
                {
                    // Sets Enabled to the given value without touching LastSendDateTime, and
                    // returns false when the ID is not found.
                    newValue.Enabled = pStatus;
                    newEntity.SaveChanges();
                    result = true;
                }
            }
            finally
            {
                if (newEntity != null)
                    newEntity.Dispose();
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SchedulingMessage> GetSchedulingSMS(bool pEnabled)
        {
            using (CalbevanEntities entity = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {

                // A null Enabled counts as false, so passing false also lists schedules that never
                // had a status. GroupJoin with DefaultIfEmpty acts as a left join, so a schedule
                // without a matching text row is still returned with a null MessageText. Checked
                // always starts as false.
                var result = entity.SMSSchedulings
                                            .Where(R => (R.Enabled ?? false) == pEnabled)
                                            .GroupJoin(entity.SMSTexts,
                                            SMS => SMS.TextID,
                                            T => T.id,
                                            (SMS, T) => new { SMS, T })
                                            .SelectMany(ST => ST.T.DefaultIfEmpty(),
                                            (st, t) => new SchedulingMessage()
                                            {

                                                Checked = false,
                                                MessageText = t.Message,
                                                TextID = st.SMS.TextID,
                                                InsertDate = st.SMS.InsertDate,
                                                SendDate = st.SMS.SendDate,
                                                ExpirationDate = st.SMS.ExpirationDate,
                                                Schedule_ID = st.SMS.Schedule_ID,
                                                DeviceType = st.SMS.DeviceType,
                                                Enabled = st.SMS.Enabled,
                                                SendTime = st.SMS.SendTime,
                                                RandomDelay = st.SMS.RandomDelay,
                                                Type = st.SMS.Type,
                                                Interval = st.SMS.Interval,
                                                DaysOfWeekOrMonth = st.SMS.DaysOfWeekOrMonth,
                                                LastSendDateTime = st.SMS.LastSendDateTime,
                                                MessageType = st.SMS.MessageType
                                            })
                                            .ToList();

                return result;
            }
        }

    }
    #endregion
}
