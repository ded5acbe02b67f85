/*
 * Wraps Entity Framework access for SMS template groups, templates, message texts, the outgoing
 * message queue and service sessions, all as static methods that take a connection string and
 * build their own CalbevanEntities context. Most methods open the context in a using block, change
 * or read a row, call SaveChanges and return a flag or generated id. GetSmsTemplates, the first
 * GetMessageQueue and GetMessageQueueList instead return queries over a context that is not
 * disposed, so they run only when the caller enumerates them. InsertSmsQueue links each queued
 * message to the service row with the highest ID, so a row from InsertSmsService is expected to
 * exist before messages are queued.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Data.Entity.Core.Objects;
using Calbevan.Tray.Sms.Common;
using System.Data.Entity;

namespace Calbevan.Tray.Sms.DAL
{
    public partial class DataAccess
    {
        #region SMSTemplateGroup

        /// <summary>
        /// Refuses to delete a group that still holds templates by throwing before any removal,
        /// then deletes the group row; returns false when no group has that ID.
        /// </summary>
        public static bool DeleteSmsTemplateGroup(string CurrentConnectionString, int SmsTemplateGroupID)
        {
            bool res = false;
            IEnumerable<SMSTemplate> vlist;

            using (CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString))
            {
                vlist = (from t in EntityContext.SMSTemplates
                         where t.GroupID.Equals(SmsTemplateGroupID)
                         select t);
                // Count() runs a COUNT query on the database; a single matching template is enough
                // to throw, and nothing has been removed at that point.
                if (vlist != null && vlist.Count()>0)
                    throw new Exception("لطفا ابتدا پیش نویس های این گروه حذف شود");


                SMSTemplateGroup vobj = (from t in EntityContext.SMSTemplateGroups
                                     where t.ID.Equals(SmsTemplateGroupID)
                                     select t).FirstOrDefault();
                if (vobj != null)
                {
                    EntityContext.SMSTemplateGroups.Remove(vobj);
                    EntityContext.SaveChanges();
                    res = true;
                } 
             }
            return res;
        }

        /// <summary>
        /// Renames a group in place; returns false without saving when the ID matches no group.
        /// </summary>
        public static bool EditSmsTemplateGroup(string CurrentConnectionString, int SmsTemplateGroupID, string pName)
        {
            bool res = false;
            using (CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString))
            {
                SMSTemplateGroup vobj = (from t in EntityContext.SMSTemplateGroups
                                     where t.ID.Equals(SmsTemplateGroupID)
                                     select t).FirstOrDefault();
            if (vobj != null)
                    {
                        vobj.Name = pName;
                        EntityContext.SaveChanges();
                        res = true;
                    }
            }
             return res;
        }

        #endregion

        #region SMSTemplate

        /// <summary>
        /// The query is returned unexecuted and the context stays open, so rows are fetched each
        /// time the caller enumerates the result.
        /// </summary>
        public static IEnumerable<SMSTemplate> GetSmsTemplates(string CurrentConnectionString, int pGroupID)
        {
            CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString);
            var vlist = from t in EntityContext.SMSTemplates
                        where t.GroupID.Equals(pGroupID)
                        select t;
            return vlist;
        }

        /// <summary>
        /// Adds a template to the given group and returns the key the database assigned, which EF
        /// writes back into t.ID during SaveChanges.
        /// </summary>
        public static int InsertSmsTemplate(string CurrentConnectionString, int pGroupId, string pTitle, string pText)
        {
            int res = -1;
            using (CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString))
            {
                SMSTemplate t = new SMSTemplate();
                t.GroupID = pGroupId; t.Title = pTitle; t.Text = pText;
                EntityContext.SMSTemplates.Add(t);
                EntityContext.SaveChanges();
                res = t.ID;
            }
            return res;
        }

        /// <summary>
        /// Removes one template by ID; returns false when no template has that ID, so a repeated
        /// delete is harmless.
        /// </summary>
        public static bool DeleteSmsTemplate(string CurrentConnectionString, int SmsTemplateID)
        {
            bool res = false;
            using (CalbevanEntities vEntityContext = new CalbevanEntities(CurrentConnectionString))
            {
                SMSTemplate vobj = (from t in vEntityContext.SMSTemplates
                                     where t.ID.Equals(SmsTemplateID)
                                     select t).FirstOrDefault();
                if (vobj != null)
                {
                     vEntityContext.SMSTemplates.Remove(vobj);
                    vEntityContext.SaveChanges();
                    res = true;
                }
            }
             return res;
        }

        /// <summary>
        /// Overwrites group, title and text together, so passing a different group ID moves the
        /// template to that group.
        /// </summary>
        public static bool EditSmsTemplate(string CurrentConnectionString, int SmsTemplateID, int pGroupId, string pTitle, string pText)
        {
            bool res = false;
            using (CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString))
            {
                SMSTemplate vobj = (from t in EntityContext.SMSTemplates
                                     where t.ID.Equals(SmsTemplateID)
                                     select t).FirstOrDefault();
                if (vobj != null)
                {
                    vobj.GroupID = pGroupId; vobj.Title = pTitle; vobj.Text = pText;
                    EntityContext.SaveChanges();
                    res = true;
                }
            } 
             return res;
        }

       #endregion

        #region SMSText

        /// <summary>
        /// Looks up a stored message by exact text match and returns the first id found.
        /// </summary>
        public static int GetSmsTextId(string CurrentConnectionString,string pText)
        {
            int res = -1;
            using (CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString))
            {
                // FirstOrDefault on an int projection yields 0 when no row matches, so callers get
                // 0 and not the initial -1 for unknown text.
                var vlist = (from t in EntityContext.SMSTexts
                         where t.Message.Equals(pText)
                             select t.id).FirstOrDefault();
                res = vlist;
            }
            return res;
        }

        /// <summary>
        /// Stores a new message text without checking for an existing copy; pairing it with
        /// GetSmsTextId lets callers reuse a text's id before inserting.
        /// </summary>
        public static int InsertSmsText(string CurrentConnectionString, string pText)
        {
            SMSText s = null;
            int res = -1;
            using (CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString))
            {
                s = EntityContext.SMSTexts.Add(new SMSText() { Message = pText });
                EntityContext.SaveChanges();
                // s.id holds the database-generated key only after SaveChanges has run.
                res = s.id;
            }
            return res;
        }

        #endregion

        #region SMSQueues

        /// <summary>
        /// Always asks the stored procedure with false, and maps each result row to a
        /// TextAndVoiceMessage; the projection is deferred and runs against the undisposed context
        /// when enumerated.
        /// </summary>
        public static IEnumerable<TextAndVoiceMessage> GetMessageQueue(string CurrentConnectionString)
        {
            CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString);
            var vlist = from sp in EntityContext.GetSMSQueueByTemplate(false)
                         select new TextAndVoiceMessage()
                         {
                             ID = sp.id,
                             MobileNum = sp.MobileNum,
                             MessageText = sp.Message,
                             SendDeviceType = sp.DeviceType,
                             Type = sp.RemType, 
                             SendOrRecieveTime = sp.SendTime,
                             RefrenceID = sp.ReferenceID,
                             SMSTextID = sp.SMSTextID,
                             PersonID = sp.PersonID,
                             ScheduleID = sp.ScheduleID,
                             VoiceID = sp.VoiceID
                         };
            return (vlist);
        }

        /// <summary>
        /// Iterator form of the queue read: because of yield return, the context is created and the
        /// procedure called only when enumeration begins, and one message is built per result row
        /// as the caller advances.
        /// </summary>
        public static IEnumerable<TextAndVoiceMessage> GetMessageQueue(string CurrentConnectionString, bool oSendOldMessage)
        {
            foreach (GetSMSQueueByTemplate_Result k in new CalbevanEntities(CurrentConnectionString).GetSMSQueueByTemplate(oSendOldMessage))
            {
                TextAndVoiceMessage p = new TextAndVoiceMessage();
                p.ID = k.id;
                p.MobileNum = k.MobileNum;
                p.MessageText = k.Message;
                p.Type = k.RemType;
                p.SendOrRecieveTime = k.SendTime;
                p.RefrenceID = k.ReferenceID;
                p.SendDeviceType = k.DeviceType;
                p.SMSTextID = k.SMSTextID;
                p.PersonID = k.PersonID;
                p.ScheduleID = k.ScheduleID;
                p.VoiceID = k.VoiceID;
                yield return p;
            }
        }

        /// <summary>
        /// Counts queued messages that are not flagged as errors and whose insert date is missing,
        /// empty or earlier than today's date string from CommonFunc.MiladiToShamsi.
        /// </summary>
        public static int GetCountOldMessageQueue(string CurrentConnectionString)
        {
            int res = 0;
            try
            {
                // Today's date is built in the same way InsertSmsQueue writes InsertDate, so the
                // text comparison below lines up rows inserted before today.
                string DateNow = CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString();
                using (CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString))
                {
                    res = (from s in EntityContext.SMSQueues
                             where s.InsertDate == "" || s.InsertDate.Equals(null) || s.InsertDate.CompareTo(DateNow) < 0
                             where s.ErrorBit == false
                             select s).Count();
                }
            }
            catch (Exception exp)
            {
                // The original exception is logged, then rethrown with an "errdb:" prefix on its
                // message for callers to recognise.
                Loger.Log.Instance.WriteNew(exp);
                throw new Exception("errdb:" + exp.Message);
            }
            return res;
        }

        /// <summary>
        /// Counts non-error queue rows for one device kind: LocalDevice counts rows with DeviceType
        /// null or "W" in any letter case, every other value counts "M" rows.
        /// </summary>
        public static int GetCountMessageQueue(string CurrentConnectionString, enumSendMessageDeviceType pSendDevice)
        {
            int res = 0;
            using (CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString))
            {
                // For example, rows with DeviceType null, "w" and "M", all without errors, give 2
                // for LocalDevice and 1 for any other device value.
                if (pSendDevice == enumSendMessageDeviceType.LocalDevice)
                {
                    res = (from t in EntityContext.SMSQueues
                             where t.ErrorBit == false && (t.DeviceType.Equals(null) || t.DeviceType.ToUpper().Equals("W"))
                             select t).Count();
                    return res;
                }
                else
                {
                    res = (from t in EntityContext.SMSQueues
                             where t.ErrorBit.Equals(false) && t.DeviceType.ToUpper().Equals("M")
                             select t).Count();
                            
                    return res;
                }
                }
        }

        /// <summary>
        /// Lists the whole queue with the recipient's name, left-joining queue rows to PerInfs on
        /// PersonID equal to code.
        /// </summary>
        public static IEnumerable<TextAndVoiceMessage> GetMessageQueueList(string CurrentConnectionString)
        {
            CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString);
            // GroupJoin plus DefaultIfEmpty keeps queue rows that have no matching person; for
            // those rows l is null and the ?? turns the missing names into empty strings.
            var vlist = (from t_ in EntityContext.SMSQueues.GroupJoin(EntityContext.PerInfs, t => t.PersonID, p => p.code, (t, list) => new { t, list })
                         from l in t_.list.DefaultIfEmpty()
                         select new TextAndVoiceMessage()
            {
                ID = t_.t.id,
                Checked=false,
                MobileNum=t_.t.MobileNum,
                Name=l.Name??"",
                LName=l.LName??"",
                MessageText=t_.t.SMSText.Message,
                SendOrRecieveDate=t_.t.InsertDate,
                SendOrRecieveTime=t_.t.SendTime,
                Status=t_.t.ErrorBit,
                Type= (int?)t_.t.RemType,
                SendDeviceType=t_.t.DeviceType
            }).Distinct();
            
            return (vlist);
        }

        /// <summary>
        /// Sets the error flag of one queue row by ID and returns true once the change is saved.
        /// </summary>
        public static bool UpdateSmsQueueErrorBit(string CurrentConnectionString, int SmsQueueID, bool pErrorBit)
        {
            bool res = false;
            using (CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString))
            {
                    SMSQueue vobj = (from t in EntityContext.SMSQueues
                                        where t.id.Equals(SmsQueueID)
                                        select t).FirstOrDefault();
                    vobj.ErrorBit = pErrorBit; 
                    EntityContext.SaveChanges();
                    res = true;
            }
            return res;
        }

        /// <summary>
        /// Writes the device code for one queue row: LocalDevice becomes "W" and every other enum
        /// value becomes "M", matching the codes GetCountMessageQueue counts.
        /// </summary>
        public static bool UpdateSmsQueueSendDevice(string CurrentConnectionString, int SmsQueueID, enumSendMessageDeviceType pSendDevice)
        {
            bool res = false;
            using (CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString))
            {
                    SMSQueue vobj = (from t in EntityContext.SMSQueues
                                        where t.id.Equals(SmsQueueID)
                                        orderby t.InsertDate descending, t.SendTime descending
                                        select t).FirstOrDefault();
                    vobj.DeviceType = pSendDevice == enumSendMessageDeviceType.LocalDevice ? "W" : "M";
                    EntityContext.SaveChanges();
                    res = true;
            }
            return res;
        }

        /// <summary>
        /// Queues one message and returns the new queue row's id; optional arguments default to no
        /// error, no voice file and the current time.
        /// </summary>
        public static int InsertSmsQueue(string CurrentConnectionString, int pSmsTextId, string pMobileNum, int pPersonId
            , string DeviceType, int pScheduleId, byte pRemType, bool pErrorBit=false, long pVoiceFile=0, string pSentTime="") 
        {
            int res = -1;
            using (CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString))
            {
                SMSQueue t = new SMSQueue();
                // GetMaxIdSmsServiece opens its own separate context, so the message is tied to
                // the newest service row at the moment of insertion.
                t.SMSServiceID = GetMaxIdSmsServiece(CurrentConnectionString);
                t.SMSTextID = pSmsTextId;
                t.MobileNum = pMobileNum;
                // PersonID and, further down, VoiceID are assigned only for positive values, so
                // zero or negative inputs leave those columns at the entity's default.
                if (pPersonId > 0)
                    t.PersonID = pPersonId;
                // An empty pSentTime takes the current time; TimeOfDay text such as
                // "14:05:09.1234567" is cut to its first 8 characters, "14:05:09".
                if (pSentTime == "")
                    t.SendTime = DateTime.Now.TimeOfDay.ToString().Substring(0, 8);
                else
                    t.SendTime = pSentTime;
                t.ScheduleID = pScheduleId;
                // The chained assignment stores pRemType in both RemType and SMSStatus.
                t.SMSStatus = t.RemType = pRemType;
                t.DeviceType = DeviceType;
                t.ErrorBit=pErrorBit;
                if (pVoiceFile > 0)
                    t.VoiceID = pVoiceFile;
                // The insert date uses the same text form that GetCountOldMessageQueue compares
                // against.
                t.InsertDate = CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString();
                EntityContext.SMSQueues.Add(t);
                EntityContext.SaveChanges();
                res = t.id;
            }
            return res;
        }

        /// <summary>
        /// Removes one queue row by ID; returns false when none matches.
        /// </summary>
        public static bool DeleteSmsQueue(string CurrentConnectionString, int ID)
        {
            bool res = false;
            using (CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString))
            {
                SMSQueue vobj = (from t in EntityContext.SMSQueues
                                     where t.id.Equals(ID)
                                     select t).FirstOrDefault();
                if (vobj != null)
                {
                    EntityContext.SMSQueues.Remove(vobj);
                    EntityContext.SaveChanges();
                    res = true;
                }
            }
            return res;
        }

        /// <summary>
        /// Deletes all queue rows whose ids are in QueueIDs; Contains becomes an IN list in SQL,
        /// and unknown ids are simply ignored.
        /// </summary>
        public static bool DeleteSelSmsQueue(string CurrentConnectionString, IEnumerable<int> QueueIDs)
        {
            bool res = false;
            using (CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString))
            {
                var vlist = from t in EntityContext.SMSQueues
                            where QueueIDs.Contains(t.id)
                            select t;

                // Rows are loaded and removed one by one, then deleted in a single SaveChanges; an
                // empty or unmatched list still returns true.
                vlist.ToList().ForEach(f => EntityContext.SMSQueues.Remove(f));
                EntityContext.SaveChanges();
                res = true;
            }
            return res;
        }

        #endregion
        #region  SMSService
        /// <summary>
        /// Returns the largest ID in SMSServices, computed by the database with MAX; InsertSmsQueue
        /// uses it to tie each queued message to the latest service row.
        /// </summary>
        public static int GetMaxIdSmsServiece(string CurrentConnectionString)
        {
            int res = -1;
            using (CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString))
            {
                var vlist =(from t in EntityContext.SMSServices select t.ID).Max();
                res = vlist;
            }
            return res ;
        }

        /// <summary>
        /// Starts a new service record with today's date from CommonFunc.MiladiToShamsi, the time
        /// cut to five characters (for example "09:30" from "09:30:12.5") and device code "W", and
        /// returns its generated ID.
        /// </summary>
        public static int InsertSmsService(string CurrentConnectionString) 
        {
            SMSService s = null;
            int res = -1;
            using (CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString))
            {
                s = EntityContext.SMSServices.Add(new SMSService()
                {
                    Sdate = CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString(),
                    Stime = DateTime.Now.TimeOfDay.ToString().Substring(0, 5),
                    DeviceType = "W"
                });
                EntityContext.SaveChanges();
                res = s.ID;
            }
            return res;
        }

        /// <summary>
        /// Closes the most recent open "W" service record by filling its end date and time, and
        /// returns its ID, or -1 when no such record is open.
        /// </summary>
        public static int UpdateSmsService(string CurrentConnectionString)
        {
            int res = -1;
            using (CalbevanEntities EntityContext = new CalbevanEntities(CurrentConnectionString))
            {
                // An open record is one with a null Edate; ordering by Sdate descending picks the
                // latest start date, and among records on the same date the one chosen is not
                // fixed by this query.
                SMSService t = (from s in EntityContext.SMSServices
                                   where  s.Edate.Equals(null) && s.DeviceType.Equals("W")
                                   orderby s.Sdate descending
                                   select s).FirstOrDefault();
                    if (t != null)
                    {
                        t.Edate = CommonFunc.MiladiToShamsi(DateTime.Now.Date).ToString();
                        t.Etime = DateTime.Now.TimeOfDay.ToString().Substring(0, 5);
                        EntityContext.SaveChanges();
                        res = t.ID;
                    }
            }
            return res;
        }
        #endregion
    }
}
