/*
 * Writes records of sent messages to the FreeSMS table and reads them back for a date range. The
 * first InsertFreeSms overload copies a queued SMSQueues row into a new FreeSMS record, or copies
 * a matching sendlist item when no such row exists, and deletes the queue row in the same save.
 * The second overload builds the record only from its arguments. GetMessageSentList filters by
 * Shamsi date strings and left-joins person names. Each method opens and disposes its own context
 * on the current connection string.
 */
using Calbevan.Communication;
using Calbevan.Loger;
using Newtonsoft.Json;
using Sms.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Sms.DAL
{
    public partial class DataAccess
    {
        /// <summary>
        /// The queue row takes precedence, and sendlist is read only when no SMSQueues row has this
        /// id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InsertFreeSms(int pSmsQueueId, String SendedMessage,
            String pPart, String pWebServieceResult, string pDeviceType, String pSendTime = "", 
            List<TextAndVoiceMessage> sendlist = null)
        {
            // The method returns -1 when the save fails entity validation.
            int NewId = -1;
            using (CalbevanEntities CalbevanContext = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Gives null when the queue row is already gone, which sends control to the
                // sendlist branch.
                var entity = CalbevanContext.SMSQueues.Where(r => r.id.Equals(pSmsQueueId)).FirstOrDefault();
                FreeSM ent = new FreeSM();
                ent.SMSServiceID = (int)GetMaxIdSmsServiece();
                if (entity != null)
                {
                    ent.SMSTextID = entity.SMSTextID;
                    ent.MobileNum = entity.MobileNum;
                    ent.ScheduleID = entity.ScheduleID;
                    ent.VoiceID = entity.VoiceID;
                    ent.RemType = entity.RemType;
                    // PersonID stays unset when the source value is zero or negative.
                    if (entity.PersonID > 0)
                        ent.PersonID = entity.PersonID;
                }
                else if (sendlist != null && sendlist.Where(r=>r.ID == pSmsQueueId).Count() > 0)
                {
                    // The Count check above ensures this lookup finds an entry.
                    var entgsl = sendlist.Where(r => r.ID == pSmsQueueId).FirstOrDefault();
                    ent.SMSTextID = entgsl.SMSTextID;
                    ent.MobileNum = entgsl.MobileNum;
                    ent.ScheduleID = (int?)entgsl.ScheduleID;
                    ent.VoiceID = entgsl.VoiceID;
                    ent.RemType = (byte?)entgsl.Type;
                    if (entgsl.PersonID > 0)
                        ent.PersonID = entgsl.PersonID;
                }
                ent.SMSText = SendedMessage;
                ent.Part = pPart;
                ent.SMSNumber = pWebServieceResult;
                // The date is today's date as a Shamsi string. The default time is the first eight
                // characters of TimeOfDay, so 14:05:09.1234567 becomes "14:05:09".
                ent.SentDate = CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString();
                if (pSendTime == "")
                    ent.SentTime = DateTime.Now.TimeOfDay.ToString().Substring(0, 8);
                else
                    ent.SentTime = pSendTime;
                ent.DeviceType = pDeviceType;
                // The record is logged before saving, so its id is not yet assigned.
                Log.Instance.WriteNew(LogMesssageType.Informational, ent);
                CalbevanContext.FreeSMS.Add(ent);
                // The insert and the queue removal go through one SaveChanges, so the queue row is
                // deleted only if the FreeSMS insert is saved too.
                if (entity != null)
                    CalbevanContext.SMSQueues.Remove(entity);
                try
                {
                    CalbevanContext.SaveChanges();
                }
                catch (System.Data.Entity.Validation.DbEntityValidationException ex)
                {
                    // Only validation errors are caught here; any other exception from SaveChanges
                    // reaches the caller.
                    Log.Instance.WriteNew(LogMesssageType.Error, ex.EntityValidationErrors);
                    return NewId;
                }
                // Entity Framework fills in the generated id after a successful save.
                NewId = ent.id;
            }
            return NewId;
        }

        /// <summary>
        /// Has no queue lookup or removal. ScheduleID, VoiceID and PersonID are set only for
        /// positive arguments, and exceptions from SaveChanges reach the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InsertFreeSms(Int32 TextId, String pMobileNum, int pPersonId, int pScheduleId, Byte pRemType, long pVoiceFile,
            String pPart, String pWebServieceResult, string pDeviceType, String pSendTime = "")
        {
            int resultId;

            CalbevanEntities context = null;

            try
            {
                context = new CalbevanEntities(Settings.Default.CurrentConnectionString);
                FreeSM ent = new FreeSM();

                ent.SMSServiceID = (int)GetMaxIdSmsServiece();
                ent.SMSTextID = TextId;

                if (pScheduleId > 0)
                    ent.ScheduleID = pScheduleId;

                ent.RemType = pRemType;

                if (pVoiceFile > 0)
                    ent.VoiceID = pVoiceFile;

                ent.Part = pPart;
                ent.SMSNumber = pWebServieceResult;
                ent.SentDate = CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString();
                ent.SentTime = DateTime.Now.TimeOfDay.ToString().Substring(0, 8);
                ent.MobileNum = pMobileNum;

                if (pPersonId > 0)
                    ent.PersonID = pPersonId;

                ent.DeviceType = pDeviceType;

                // A non-empty pSendTime overwrites the current time set above.
                if (pSendTime != "")
                    ent.SentTime = pSendTime;

                context.FreeSMS.Add(ent);

                context.SaveChanges();
                resultId = ent.id;
            }
            finally
            {
                // Disposes the context whether or not SaveChanges threw.
                if (context != null)
                    context.Dispose();
            }

            return resultId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<TextAndVoiceMessage> GetMessageSentList(DateTime pFromSentDate, DateTime pToSentDate)
        {
            // Dates are filtered by string CompareTo on these values, which follows date order
            // only when all strings share one fixed-width year-month-day layout.
            string PersianFromSentDate = CommonFunc.MiladiToShamsi(pFromSentDate);
            string PersianToSentDate = CommonFunc.MiladiToShamsi(pToSentDate);

            using (CalbevanEntities context = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // GroupJoin with DefaultIfEmpty gives a left join from PersonID to PerInf.code, so
                // messages with no matching person still appear with an empty Name and LName.
                // MessageText falls back to the linked SMSText1 message when SMSText is null, and
                // Distinct drops identical projected rows.
                List<TextAndVoiceMessage> FreeSMGroup = context.FreeSMS
                    .Where(r => r.SentDate != "" && r.SentDate.CompareTo(PersianFromSentDate) >= 0 || pFromSentDate.Equals(null))
                    .Where(r => r.SentDate != "" && r.SentDate.CompareTo(PersianToSentDate) <= 0 || pToSentDate.Equals(null))
                    .GroupJoin(context.PerInfs, (FreeSM r) => r.PersonID, (PerInf p) => (int?)p.code, (FreeSM t, IEnumerable<PerInf> list) => new { t, list })
                    .SelectMany(collection => collection.list.DefaultIfEmpty(),
                        (collection, element) => new TextAndVoiceMessage
                        {
                            ID = collection.t.id,
                            Checked = false,
                            MobileNum = collection.t.MobileNum,
                            Name = element.Name ?? "",
                            LName = element.LName ?? "",
                            MessageText = collection.t.SMSText ?? collection.t.SMSText1.Message,
                            SendOrRecieveDate = collection.t.SentDate,
                            SendOrRecieveTime = collection.t.SentTime,
                            DeliveryTime = collection.t.DeliveryTime,
                            Type = (int?)collection.t.RemType,
                            SendDeviceType = collection.t.DeviceType,
                            PersonID = collection.t.PersonID
                        }).Distinct().ToList();
                // The extra ToList returns a new list built from the one above.
                return FreeSMGroup.ToList();
            }
        }
    }
}
