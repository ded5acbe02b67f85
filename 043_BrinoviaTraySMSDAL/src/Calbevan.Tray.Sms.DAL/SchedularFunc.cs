/*
 * Reads and deletes SMS schedules together with their mobile-number lists. Reading joins each
 * SMSScheduling to its SMSTexts entry. Deleting removes a schedule's SMSSchedulingMobileLists rows
 * before its SMSSchedulings row, either one schedule at a time across two contexts or many at once
 * in one save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calbevan.Tray.Sms.Common;

namespace Calbevan.Tray.Sms.DAL
{
    public partial class DataAccess
    {
        #region GetSchedulingSMS

        public static IEnumerable<SchedulingMessage> GetSchedulingSMS(string CurrentConnectionString, bool pEnabled)
        {
            CalbevanEntities cnt = new CalbevanEntities(CurrentConnectionString);
            // A null Enabled counts as false, so pEnabled false returns both disabled and unset
            // schedules. The left join keeps schedules with no matching text, and Checked starts
            // false on every row.
            var q =
                from t in cnt.SMSSchedulings
                where (t.Enabled ?? false) == pEnabled
                join list2 in cnt.SMSTexts on t.TextID equals list2.id into list2_join
                from l2 in list2_join.DefaultIfEmpty()
                select new SchedulingMessage() { Checked = false, MessageText = l2.Message, TextID = t.TextID, InsertDate = t.InsertDate, SendDate = t.SendDate, ExpirationDate = t.ExpirationDate, Schedule_ID = t.Schedule_ID, DeviceType = t.DeviceType, Enabled = t.Enabled, SendTime = t.SendTime, RandomDelay = t.RandomDelay, Type = t.Type, Interval = t.Interval, DaysOfWeekOrMonth = t.DaysOfWeekOrMonth, LastSendDateTime = t.LastSendDateTime, MessageType = t.MessageType };
            return q;
        }
        #endregion

        #region Delete Scheduling
        public static bool DeleteScheduling(string CurrentConnectionString, int ID)
        {
            bool returnvalue = false;
            using (CalbevanEntities cnt = new CalbevanEntities(CurrentConnectionString))
            {
                // When no schedule has this ID, nothing is deleted, its mobile lists included, and
                // false comes back.
                SMSScheduling SMSScheduling = cnt.SMSSchedulings.Where(t => t.Schedule_ID.Equals(ID)).FirstOrDefault();
                if (SMSScheduling != null)
                {

                    //پاک کردن لیست های موبایل 
                    DeleteSchedulingMobileList(CurrentConnectionString, ID);

                    // The mobile lists were removed and saved through a separate context just
                    // before, so they stay deleted even if this second save fails.
                    cnt.SMSSchedulings.Remove(SMSScheduling);
                    cnt.SaveChanges();
                    returnvalue = true;
                }
            }
            return returnvalue;
        }
        #endregion

        #region DeleteSchedulingMobileList
        public static bool DeleteSchedulingMobileList(string CurrentConnectionString, int SchedulingID)
        {
            bool returnvalue = false;
            using (CalbevanEntities cnt = new CalbevanEntities(CurrentConnectionString))
            {
                // Every matching row is removed and saved in one call, and true is returned even
                // when the schedule had no rows.
                var v = cnt.SMSSchedulingMobileLists.Where(t => t.ScheduleID.Equals(SchedulingID));
                if (v != null)
                {
                    foreach (var item in v)
                    {
                        cnt.SMSSchedulingMobileLists.Remove(item);
                    }
                    cnt.SaveChanges();
                    returnvalue = true;
                }
            }
            return returnvalue;
        }
        #endregion

        #region DeleteSelScheduling

        public static bool DeleteSelScheduling(string CurrentConnectionString, IEnumerable<int> IDs)
        {
            bool returnvalue = false;
            using (CalbevanEntities cnt = new CalbevanEntities(CurrentConnectionString))
            {

                // IDs.Contains filters over the whole set, so for IDs {3, 5} all list rows of
                // schedules 3 and 5 and both schedule rows are queued for removal.
                var q1 = (from w in cnt.SMSSchedulingMobileLists
                          where IDs.Contains(w.ScheduleID)
                          select w).ToList();

                if (q1 != null)
                {
                    q1.ForEach(f => { cnt.SMSSchedulingMobileLists.Remove(f); });
                }

                var q2 = (from w in cnt.SMSSchedulings
                          where IDs.Contains(w.Schedule_ID)
                          select w).ToList();
                if (q2 != null)
                {
                    q2.ForEach(f => { cnt.SMSSchedulings.Remove(f); });
                }
                // A single SaveChanges commits lists and schedules together. An empty IDs set
                // removes nothing and still returns true.
                cnt.SaveChanges();
                returnvalue = true;
            }
            return returnvalue;
        }
        #endregion
    }
}
