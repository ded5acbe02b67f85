/*
 * Reads and writes rows of the SMS queue table through a CalbevanEntities context opened on the
 * configured connection string. Each method uses its own context and calls SaveChanges once. The
 * re-queue methods reset SMSStatus to 0 and usually restamp the row: InsertDate with today's date
 * converted by MiladiToShamsi, and SendTime with the current time of day cut to eight characters.
 * The insert method builds a new row, and the delete methods remove one or several rows. Errors
 * propagate as exceptions instead of a false result.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Data;
using Sms.Common;
using System.Windows.Forms;
using System.Net.NetworkInformation;

namespace Sms.DAL
{
    public partial class DataAccess
    {
        public static bool UpdateSmsQueueErrorBitOrSendAgain(int SmsQueueID, bool pErrorBit)
        {
            bool flag = false;
            using (CalbevanEntities db = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                // FirstOrDefault gives null when no row has this id, and the next line
                // dereferences the result, so the id must exist.
                SMSQueue objSMSQueue = db.SMSQueues.FirstOrDefault(m => m.id == SmsQueueID);
                objSMSQueue.SMSStatus = 0;
                objSMSQueue.ErrorBit = pErrorBit;
                // Only clearing the error flag restamps the row with the current date and time.
                // Setting the flag still resets the status but keeps the old timestamps.
                if (pErrorBit == false)
                {
                    objSMSQueue.InsertDate = CommonFunc.MiladiToShamsi(DateTime.Now.Date);
                    // TimeSpan.ToString gives hh:mm:ss followed by fractional seconds when they
                    // are nonzero, so 14:05:09.1234567 becomes 14:05:09.
                    objSMSQueue.SendTime = DateTime.Now.TimeOfDay.ToString().Substring(0, 8);
                }
                db.SaveChanges();
                flag = true;
            }
            return flag;
        }
        public static bool UpdateSmsQueueErrorBitOrSendAgain(int[] SmsQueueID)
        {
            bool flag = false;
            using (CalbevanEntities db = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                // Contains on the array becomes an IN filter, so ids with no matching row are
                // skipped silently. This overload leaves ErrorBit unchanged.
                List<SMSQueue> objSMSQueue = db.SMSQueues.Where(m => SmsQueueID.Contains(m.id)).ToList();
                objSMSQueue.ForEach((c) =>
                {
                    c.InsertDate = CommonFunc.MiladiToShamsi(DateTime.Now.Date);
                    c.SendTime = DateTime.Now.TimeOfDay.ToString().Substring(0, 8);
                    c.SMSStatus = 0;
                });
                db.SaveChanges();
                flag = true;
            }
            return flag;
        }

        public static bool UpdateSmsQueueErrorBit(List<int> SmsQueueIDs, bool pErrorBit)
        {
            bool flag = false;
            using (CalbevanEntities db = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                List<SMSQueue> objSMSQueue = db.SMSQueues.Where(m => SmsQueueIDs.Contains(m.id)).ToList();
                // The four passes over the loaded list are persisted together by the one
                // SaveChanges. DateTime.Now is read for each row, so rows can get slightly
                // different times.
                objSMSQueue.ForEach(m => m.ErrorBit = pErrorBit);
                objSMSQueue.ForEach(m => m.InsertDate = CommonFunc.MiladiToShamsi(DateTime.Now.Date));
                objSMSQueue.ForEach(m => m.SendTime = DateTime.Now.TimeOfDay.ToString().Substring(0, 8));

                objSMSQueue.ForEach(m => m.SMSStatus = 0);
                db.SaveChanges();
                flag = true;
            }
            return flag;
        }

        public static bool UpdateSmsQueueSendDevice(int SmsQueueID, enumSendMessageDeviceType pSendDevice)
        {
            bool flag = false;
            using (CalbevanEntities db = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                // If several rows match, the ordering picks the one with the latest InsertDate and
                // then SendTime. A null result throws on the next line.
                SMSQueue fromDB = db.SMSQueues
                    .Where(m => m.id == SmsQueueID)
                    .OrderByDescending(m => m.InsertDate)
                    .ThenByDescending(m => m.SendTime)
                    .FirstOrDefault();
                fromDB.DeviceType = CommonFunc.ConvertEnumDeviceTypeToDbDeviceType(pSendDevice);
                db.SaveChanges();
                flag = true;
            }
            return flag;
        }

        #region -- Insert --
        public static int InsertSmsQueue(int pSmsTextId, string pMobileNum, int pPersonId, string DeviceType, int pScheduleId, byte pRemType, bool pErrorBit = false, long pVoiceFile = 0, string pSentTime = "")
        {
            int intResult = -1;
            using (CalbevanEntities db = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                SMSQueue objSMSQueue = new SMSQueue();
                objSMSQueue.SMSStatus = 0;
                // New rows always get SMSServiceID 1, whatever the caller passes.
                objSMSQueue.SMSServiceID = 1;
                objSMSQueue.SMSTextID = pSmsTextId;
                objSMSQueue.ErrorBit = pErrorBit;
                objSMSQueue.RemType = pRemType;
                // VoiceID is set only for a positive pVoiceFile, so the default of 0 leaves the
                // column untouched.
                bool VoiceSender = (pVoiceFile > 0) ? true : false;
                if (VoiceSender)
                    objSMSQueue.VoiceID = pVoiceFile;
                // A non-empty pSentTime is stored as SendTime exactly as given, with no format
                // check. An empty one falls back to the current time.
                bool sendFromPanel = pSentTime == "" ? false : true;
                objSMSQueue.InsertDate = CommonFunc.MiladiToShamsi(DateTime.Now.Date);


                if (!sendFromPanel)
                    objSMSQueue.SendTime = DateTime.Now.TimeOfDay.ToString().Substring(0, 8);
                else
                    objSMSQueue.SendTime = pSentTime;

                // PersonID is set only for positive ids, while ScheduleID is assigned even when it
                // is 0.
                if (pPersonId > 0)
                    objSMSQueue.PersonID = pPersonId;

                objSMSQueue.ScheduleID = pScheduleId;

                objSMSQueue.MobileNum = pMobileNum;
                objSMSQueue.DeviceType = DeviceType;


                db.SMSQueues.Add(objSMSQueue);
                db.SaveChanges();
                // The id is read after SaveChanges because that is when the database fills it in
                // for the added row.
                intResult = objSMSQueue.id;
            }
            return intResult;
        }



        #endregion

        #region -- Delete --
        public static bool DeleteSmsQueue(int ID)
        {
            bool flag = false;

            using (CalbevanEntities db = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                SMSQueue fromDB = db.SMSQueues.FirstOrDefault(m => m.id == ID);

                // A missing id returns false instead of throwing.
                if (fromDB != null)
                {
                    db.SMSQueues.Remove(fromDB);
                    db.SaveChanges();
                    flag = true;
                }
            }
            return flag;
        }

        public static bool DeleteSelSmsQueue(List<int> QueueIDs)
        {
            bool flag = false;
            using (CalbevanEntities db = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                // An empty or unmatched id list deletes nothing and still returns true.
                db.SMSQueues.RemoveRange(db.SMSQueues.Where(m => QueueIDs.Contains(m.id)));
                db.SaveChanges();
                flag = true;
            }
            return flag;
        }
        #endregion

    }
}
