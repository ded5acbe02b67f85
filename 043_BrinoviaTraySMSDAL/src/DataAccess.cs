/*
 * Static data-access helpers over the CalbevanEntities context for voice files, sent free SMS
 * records, message-pattern parameters and SMS template groups. Each method builds its own context
 * from the connection string it is given. Methods that write or count dispose that context in a
 * using block, while the list methods return an unexecuted query whose context stays open until
 * the caller enumerates it. Sent messages live in FreeSMS with dates stored as Shamsi strings from
 * CommonFunc.MiladiToShamsi, so date filters compare strings. InsertFreeSms can move a queued
 * SMSQueue row into FreeSMS, and the delivery updates later find that row either by id or by the
 * service result kept in SMSNumber.
 */
using System.Linq;
using System.Data.Entity;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Calbevan.Tray.Sms.Common;

namespace Calbevan.Tray.Sms.DAL
{
    public partial class DataAccess
    {
        #region Voices

        /// <summary>
        /// The raw query runs only when the caller iterates the result, and SqlQuery maps columns
        /// by name, which is why idVoice, addressFile1 and addressFile2 are aliased to Id, Address1
        /// and Address2; the context is left undisposed so that enumeration can still reach it.
        /// </summary>
        public static IEnumerable<VoiceFile> GetUploadedVoiceFile(string CurrentConnectionString)
        {
            CalbevanEntities db = new CalbevanEntities(CurrentConnectionString);
            IEnumerable<VoiceFile> result = db.Database.SqlQuery<VoiceFile>("select idVoice as Id ,Name,addressFile1 as Address1,addressFile2 as Address2 from sms.VoiceSoundFile ");
            return result;
        }

        /// <summary>
        /// Callers get -1 in every case, because identity is never reassigned and the trailing
        /// select 0 is not read.
        /// </summary>
        public static int InsertVoiceFile(string CurrentConnectionString, long pVoiceId, string pName, string pMainAddress, string pCopyAddress)
        {
            int identity = -1;
            using (CalbevanEntities db = new CalbevanEntities(CurrentConnectionString))
            {
                // ExecuteSqlCommand binds {0}..{3} as SQL parameters in argument order, so the
                // arguments below must follow the column order idVoice, addressFile1,
                // addressFile2, Name rather than the method's parameter order.
                string whereSql = "INSERT INTO [sms].[VoiceSoundFile]([idVoice],[addressFile1],[addressFile2],[Name])VALUES({0},{1},{2},{3});select 0 ";
                db.Database.ExecuteSqlCommand(whereSql, pVoiceId, pMainAddress, pCopyAddress, pName);
            }
            return identity;
        }

        #endregion

        #region FreeSms

        /// <summary>
        /// Counts FreeSMS rows whose RemType is 0, 1, 2, 3, 6 or 8 and whose SentDate lies from the
        /// same day one month ago through today, both ends inclusive; the three methods below
        /// repeat this with other RemType sets.
        /// </summary>
        public static int GetNormalSmsTypeInMonth(string CurrentConnectionString)
        {
            DateTime dt = DateTime.Now;
            // AddMonths clamps to the last valid day, so on 31 March the lower bound becomes 28 or
            // 29 February.
            dt = dt.AddMonths(-1);

            // The range test below relies on SentDate and these strings sharing one format whose
            // text order matches date order.
            string FromDate = CommonFunc.MiladiToShamsi(dt.Date).ToString();
            dt = DateTime.Now;
            string ToDate = CommonFunc.MiladiToShamsi(dt.Date).ToString();
            // The type codes are strings because the filter compares RemType.ToString() against
            // this set inside the database query.
            string[] remtype = { "0", "1", "2", "3", "6", "8" };

            using (CalbevanEntities _db = new CalbevanEntities(CurrentConnectionString))
            {
                // Count runs the query in the database before the using block disposes the
                // context.
                int result = _db.FreeSMS.Where(t => remtype.Contains(t.RemType.ToString()) && (t.SentDate.CompareTo(FromDate) >= 0 && t.SentDate.CompareTo(ToDate) <= 0)).Count();
                return result;

            }

        }

        /// <summary>
        /// Same one-month window, counting only RemType 7.
        /// </summary>
        public static int GetMatchSmsTypeInMonth(string CurrentConnectionString)
        {
            DateTime dt = DateTime.Now;
            dt = dt.AddMonths(-1);

            string FromDate = CommonFunc.MiladiToShamsi(dt.Date).ToString();
            dt = DateTime.Now;
            string ToDate = CommonFunc.MiladiToShamsi(dt.Date).ToString();
            string[] remtype = { "7" };

            using (CalbevanEntities _db = new CalbevanEntities(CurrentConnectionString))
            {
                int result = _db.FreeSMS.Where(t => remtype.Contains(t.RemType.ToString()) && (t.SentDate.CompareTo(FromDate) >= 0 && t.SentDate.CompareTo(ToDate) <= 0)).Count();
                return result;

            }

        }

        /// <summary>
        /// Same one-month window, counting RemType 5 and 10.
        /// </summary>
        public static int GetOperationAndAutoAnswerSmsTypeInMonth(string CurrentConnectionString)
        {
            DateTime dt = DateTime.Now;
            dt = dt.AddMonths(-1);

            string FromDate = CommonFunc.MiladiToShamsi(dt.Date).ToString();
            dt = DateTime.Now;
            string ToDate = CommonFunc.MiladiToShamsi(dt.Date).ToString();
            string[] remtype = { "5", "10" };

            using (CalbevanEntities _db = new CalbevanEntities(CurrentConnectionString))
            {
                int result = _db.FreeSMS.Where(t => remtype.Contains(t.RemType.ToString()) && (t.SentDate.CompareTo(FromDate) >= 0 && t.SentDate.CompareTo(ToDate) <= 0)).Count();
                return result;

            }

        }

        /// <summary>
        /// Same one-month window, counting only RemType 4.
        /// </summary>
        public static int GetSchedulingSmsTypeInMonth(string CurrentConnectionString)
        {
            DateTime dt = DateTime.Now;
            dt = dt.AddMonths(-1);

            string FromDate = CommonFunc.MiladiToShamsi(dt.Date).ToString();
            dt = DateTime.Now;
            string ToDate = CommonFunc.MiladiToShamsi(dt.Date).ToString();
            string[] remtype = { "4" };

            using (CalbevanEntities _db = new CalbevanEntities(CurrentConnectionString))
            {
                int result = _db.FreeSMS.Where(t => remtype.Contains(t.RemType.ToString()) && (t.SentDate.CompareTo(FromDate) >= 0 && t.SentDate.CompareTo(ToDate) <= 0)).Count();
                return result;

            }

        }


        /// <summary>
        /// When an SMSQueue row has the message's ID, its fields are copied and the row is removed
        /// in the same SaveChanges as the FreeSMS insert, so both changes are saved together or not
        /// at all; otherwise the fields come from the message itself. Returns the new FreeSMS id.
        /// </summary>
        public static int InsertFreeSms(string CurrentConnectionString, ITextAndVoiceMessage message, string messageResult)
        {
            int identity = -1;
            using (CalbevanEntities db = new CalbevanEntities(CurrentConnectionString))
            {
                SMSQueue objSMSQueue = db.SMSQueues.Where(s => s.id.Equals(message.ID)).FirstOrDefault();

                FreeSM newFreeSms = new FreeSM();
                // The service id comes from GetMaxIdSmsServiece, called with the same connection
                // string.
                newFreeSms.SMSServiceID = GetMaxIdSmsServiece(CurrentConnectionString);
                if (objSMSQueue != null)
                {
                    newFreeSms.SMSTextID = objSMSQueue.SMSTextID;
                    newFreeSms.MobileNum = objSMSQueue.MobileNum;                    
                    newFreeSms.ScheduleID = objSMSQueue.ScheduleID;
                    newFreeSms.VoiceID = objSMSQueue.VoiceID;
                    newFreeSms.RemType = objSMSQueue.RemType;
                    // PersonID is copied only when it is positive, so a null or zero leaves the
                    // field unset.
                    if (objSMSQueue.PersonID > 0 && objSMSQueue.PersonID != null)
                        newFreeSms.PersonID = objSMSQueue.PersonID;
                }
                else
                {
                    newFreeSms.SMSTextID = message.SMSTextID;
                    newFreeSms.MobileNum = message.MobileNum;
                    // The nullable casts carry a null through as null instead of throwing on
                    // conversion.
                    newFreeSms.ScheduleID = message.ScheduleID == null ? (int?)null : (int)message.ScheduleID;
                    newFreeSms.VoiceID = message.VoiceID;
                    // In the default unchecked context the cast to byte keeps only the low eight
                    // bits, so a Type of 256 would be stored as 0.
                    newFreeSms.RemType = message.Type == null ? (byte?)null : (byte)(int)message.Type;
                    if (message.PersonID > 0 && message.PersonID != null)
                        newFreeSms.PersonID = message.PersonID;
                }

                newFreeSms.SMSText = message.MessageText;
                newFreeSms.Part = CommonFunc.PartOfSMS(message.MessageText).ToString();
                // The send result is kept in SMSNumber, which is the key
                // UpdateFreeSmsDeliveryStatusModem uses to find this row later.
                newFreeSms.SMSNumber = messageResult;
                newFreeSms.SentDate = CommonFunc.MiladiToShamsi(System.DateTime.Now.Date).ToString();
                // TimeOfDay text looks like 14:05:09.1234567, and the first eight characters keep
                // 14:05:09.
                newFreeSms.SentTime = System.DateTime.Now.TimeOfDay.ToString().Substring(0, 8);
                newFreeSms.DeviceType = message.SendDeviceType;

                db.FreeSMS.Add(newFreeSms);
                if (objSMSQueue != null)
                    db.SMSQueues.Remove(objSMSQueue);
                db.SaveChanges();
                // SaveChanges fills id from the database identity, so it is read only after
                // saving.
                identity = newFreeSms.id;
            }
            return identity;
        }

        /// <summary>
        /// Inserts a sent message from separate values. A zero or negative schedule, voice or
        /// person id leaves that field unset, and an empty pSendTime stores the current hh:mm:ss.
        /// </summary>
        public static int InsertFreeSms(string CurrentConnectionString, int TextId, string pMobileNum, int pPersonId, int pScheduleId, byte pRemType, long pVoiceFile, string pPart, string pWebServieceResult, string pDeviceType, string pSendTime = "")
        {
            int identity = -1;
            using (CalbevanEntities db = new CalbevanEntities(CurrentConnectionString))
            {
                FreeSM newFreeSms = new FreeSM();
                newFreeSms.SMSServiceID = GetMaxIdSmsServiece(CurrentConnectionString);
                newFreeSms.SMSTextID = TextId;
                newFreeSms.MobileNum = pMobileNum;
                newFreeSms.Part = pPart;
                newFreeSms.SMSNumber = pWebServieceResult;
                newFreeSms.SentDate = CommonFunc.MiladiToShamsi(System.DateTime.Now.Date).ToString();
                if (pSendTime == "")
                    newFreeSms.SentTime = System.DateTime.Now.TimeOfDay.ToString().Substring(0, 8);
                else
                    newFreeSms.SentTime = pSendTime;
                if (pScheduleId > 0)
                    newFreeSms.ScheduleID = pScheduleId;
                if (pVoiceFile > 0)
                    newFreeSms.VoiceID = pVoiceFile;
                newFreeSms.RemType = pRemType;
                if (pPersonId > 0)
                    newFreeSms.PersonID = pPersonId;
                newFreeSms.DeviceType = pDeviceType;
                db.FreeSMS.Add(newFreeSms);
                db.SaveChanges();
                identity = newFreeSms.id;
            }
            return identity;
        }

        /// <summary>
        /// Both date bounds are inclusive string comparisons on the Shamsi text, and rows with an
        /// empty SentDate are excluded. The person join is a left outer join on PersonID, so
        /// messages without a matching PerInfs row are still listed.
        /// </summary>
        public static IEnumerable<TextAndVoiceMessage> GetMessageSentList(string CurrentConnectionString, DateTime pFromSentDate, DateTime pToSentDate)
        {
            string PersianFromSentDate = CommonFunc.MiladiToShamsi(pFromSentDate);
            string PersianToSentDate = CommonFunc.MiladiToShamsi(pToSentDate);

            // This context is not disposed, so the returned query can be enumerated later.
            CalbevanEntities _db = new CalbevanEntities(CurrentConnectionString);
            IQueryable<TextAndVoiceMessage> result =
                (from t in _db.FreeSMS
                .Where(s => (s.SentDate != "" && s.SentDate.CompareTo(PersianFromSentDate) >= 0) || (pFromSentDate.Equals(null)))
                .Where(s => (s.SentDate != "" && s.SentDate.CompareTo(PersianToSentDate) <= 0) || (pToSentDate.Equals(null)))
                 join p in _db.PerInfs on t.PersonID equals p.code into list
                 from l in list.DefaultIfEmpty()
                 select new TextAndVoiceMessage
                 {
                     // Name and LName fall back to an empty string when no person matched;
                     // MessageText falls back to the linked SMSText1.Message when SMSText is null;
                     // Distinct then drops identical projected rows.
                     ID = t.id,
                     Checked = false,
                     MobileNum = t.MobileNum,
                     Name = l.Name ?? "",
                     LName = l.LName ?? "",
                     MessageText = t.SMSText ?? t.SMSText1.Message,
                     SendOrRecieveDate = t.SentDate,
                     SendOrRecieveTime = t.SentTime,
                     DeliveryTime = t.DeliveryTime,
                     Type = (int?)t.RemType,
                     SendDeviceType = t.DeviceType,
                     PersonID = t.PersonID
                 }).Distinct();
            return result;
        }

        /// <summary>
        /// Lists messages whose Delivery is still null for one device type: Web maps to "W" and
        /// every other enum value maps to "M". Only the id, the service result and the device type
        /// are filled in, which is enough to look up a status and update the row afterwards.
        /// </summary>
        public static IEnumerable<TextAndVoiceMessage> GetMessageSentListWithoutDelivery(string CurrentConnectionString, enumSendMessageDeviceType pDeviceType)
        {
            string strSendDevice = "";
            if (pDeviceType == enumSendMessageDeviceType.Web)
                strSendDevice = "W";
            else
                strSendDevice = "M";

            CalbevanEntities _db = new CalbevanEntities(CurrentConnectionString);
            IQueryable<TextAndVoiceMessage> result =
                from t in _db.FreeSMS.Where(t => t.Delivery.Equals(null) && t.DeviceType.Equals(strSendDevice))
                select new TextAndVoiceMessage
                {
                    ID = t.id,
                    ServiceResultID = t.SMSNumber,
                    SendDeviceType = t.DeviceType,
                    
                };
            return result;
        }

        /// <summary>
        /// Loads every row whose id is in the list, removes each and saves once. An empty list or
        /// ids that match nothing still return true, and a failure surfaces as an exception rather
        /// than as false.
        /// </summary>
        public static bool DeleteSelFreeSms(string CurrentConnectionString, IEnumerable<int> FreeSmsIDs)
        {
            bool Result = false;
            using (CalbevanEntities cnt = new CalbevanEntities(CurrentConnectionString))
            {
                cnt.FreeSMS.Where(w => FreeSmsIDs.Contains(w.id)).ToList().ForEach(f => cnt.FreeSMS.Remove(f));
                cnt.SaveChanges();
                Result = true;
            }
            return Result;
        }

        /// <summary>
        /// Returns false when no row has this id; otherwise the row is deleted and true is
        /// returned.
        /// </summary>
        public static bool DeleteFreeSms(string CurrentConnectionString, int ID)
        {
            bool Result = false;
            using (CalbevanEntities db = new CalbevanEntities(CurrentConnectionString))
            {
                FreeSM query = db.FreeSMS.Where(t => t.id.Equals(ID)).FirstOrDefault();
                if (query != null)
                {
                    db.FreeSMS.Remove(query);
                    db.SaveChanges();
                    Result = true;
                }
            }
            return Result;
        }

        /// <summary>
        /// Sets Delivery on the row with this id, returning false when no such row exists.
        /// </summary>
        public static bool UpdateFreeSmsDeliveryStatusWeb(string CurrentConnectionString, int ID, bool pDeliveryStatus)
        {
            bool Result = false;
            using (CalbevanEntities db = new CalbevanEntities(CurrentConnectionString))
            {
                FreeSM query = db.FreeSMS.Where(t => t.id.Equals(ID)).FirstOrDefault();
                if (query != null)
                {
                    query.Delivery = pDeliveryStatus;
                    db.SaveChanges();
                    Result = true;
                }
            }
            return Result;
        }

        /// <summary>
        /// Matches a row by service result, modem device type (compared case-insensitively) and a
        /// Delivery that is still null, taking the highest id when several match. Once a row is
        /// updated its Delivery is no longer null, so repeating the call with the same result
        /// updates the next older pending row or returns false.
        /// </summary>
        public static bool UpdateFreeSmsDeliveryStatusModem(string CurrentConnectionString, string ServiceResultId, string pSentTime, string pDeliveryTime, bool pDeliveryStatus)
        {
            bool Result = false;
            using (CalbevanEntities db = new CalbevanEntities(CurrentConnectionString))
            {
                FreeSM query = db.FreeSMS.Where(t => t.SMSNumber.Equals(ServiceResultId) && t.DeviceType.ToUpper().Equals("M") && t.Delivery == null).OrderByDescending(t => t.id).FirstOrDefault();
                if (query != null)
                {
                    query.Delivery = pDeliveryStatus;
                    query.SentTime = pSentTime;
                    query.DeliveryTime = pDeliveryTime;
                    db.SaveChanges();
                    Result = true;
                }
            }
            return Result;
        }

        #endregion

        #region Pattern

        /// <summary>
        /// Returns the common parameters (OperationTypeId 0) together with those of the given mode.
        /// Mode-specific rows sort first because their key is 0, then rows with a SortOrder come
        /// before rows without one, then SortOrder ascends; for example, a mode row with SortOrder
        /// 5 still precedes a common row with SortOrder 1.
        /// </summary>
        public static IEnumerable<Parameter> GetPatternMessage(string CurrentConnectionString, enumPatternMode mode)
        {
            IEnumerable<Parameter> result = null;
            int opid = (int)mode;
            CalbevanEntities _db = new CalbevanEntities(CurrentConnectionString);
            var tmp = from p in _db.Parameters
                      where p.OperationTypeId.Equals(0) || p.OperationTypeId.Equals(opid)
                      orderby p.OperationTypeId.Equals(0) ? 1 : 0, p.SortOrder.HasValue descending, p.SortOrder
                      select p;
            result = tmp;

            return result;
        }

        /// <summary>
        /// Both the text and each parameter name go through EditCharacters, so a [Name] placeholder
        /// is matched in its normalized form and replaced by the parameter's ForSample value;
        /// replacements are applied in list order.
        /// </summary>
        public static string CreateSimpleMessage(string CurrentConnectionString, string text, IEnumerable<Parameter> list)
        {
            text = CommonFunc.EditCharacters(text);

            foreach (Parameter item in list)
            {
                text = text.Replace("[" + CommonFunc.EditCharacters(item.Name) + "]", CommonFunc.EditCharacters(item.ForSample));
            }
            return text;

        }

        #endregion

        #region GroupSms

        /// <summary>
        /// Returns an unexecuted query over all template groups, with the context left open for
        /// later enumeration.
        /// </summary>
        public static IEnumerable<SMSTemplateGroup> GetSmsTemplateGroup(string CurrentConnectionString)
        {

            CalbevanEntities _db = new CalbevanEntities(CurrentConnectionString);
            IQueryable<SMSTemplateGroup> result = from t in _db.SMSTemplateGroups
                                                  select t;
            return result;

        }

        public static int GetCurrentIdSmsTemplateGroup(string CurrentConnectionString)
        {
            int identity = -1;
            using (CalbevanEntities db = new CalbevanEntities(CurrentConnectionString))
            {
                // Predicts the next identity as IDENT_CURRENT plus IDENT_INCR, except that a
                // current value of 1 adds nothing; for example, current 7 with increment 1 gives
                // 8, and current 1 gives 1. IDENT_CURRENT returns a numeric value, hence the
                // SqlQuery<decimal>. Nothing reserves the predicted value.
                identity = Convert.ToInt32(db.Database.SqlQuery<decimal>("select IDENT_CURRENT('sms.SMSTemplateGroup')+case when IDENT_CURRENT('sms.SMSTemplateGroup')=1 then 0 else IDENT_INCR('sms.SMSTemplateGroup') end").FirstOrDefault());
            }
            return identity;
        }

        /// <summary>
        /// Inserts a group with only its name set and returns the ID that SaveChanges assigns.
        /// </summary>
        public static int InsertSmsTemplateGroup(string CurrentConnectionString, string pName)
        {
            int identity = -1;
            using (CalbevanEntities db = new CalbevanEntities(CurrentConnectionString))
            {
                SMSTemplateGroup smsTemplateGroup = new SMSTemplateGroup();
                smsTemplateGroup.Name = pName;
                db.SMSTemplateGroups.Add(smsTemplateGroup);
                db.SaveChanges();
                identity = smsTemplateGroup.ID;
            }
            return identity;
        }
        #endregion
    }
}
