/*
 * Stores and maintains received SMS records through an Entity Framework context that each method
 * opens with the configured connection string and disposes before it returns. An insert trims the
 * mobile number, date and time, saves the record as unread and valid, and returns the ID the
 * database assigns. The other methods mark one record as read, delete one record, or delete every
 * record whose ID is in a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Validation;

using Newtonsoft.Json;

using Calbevan.Communication;
using Calbevan.Loger;


using Telegram.Td;

namespace Sms.DAL
{
    public partial class DataAccess
    {
        #region Receive SMS Methods

        /// <summary>
        /// Returns the new record's ID. Any failure is logged and rethrown, so a caller never sees
        /// the initial -1.
        /// </summary>
        public static int InsertRecivedSMS(string pMobileNum, int pPersonId, string pReceiveDate, string pReceiveTime,
            string pTextMessage, string DeviceType)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug,
                "InsertRecivedSMS(MobileNum: " + pMobileNum + ", " + string.Format("PersonId: {0}", pPersonId) +
                ", ReceiveDate: " + pReceiveDate + ", ReceiveTime: " + pReceiveTime +
                ", TextMessage: " + pTextMessage + ", DeviceType: " + DeviceType + ")", "start");

            int getReceivedSmSid = -1;

            try
            {

                // Longer values keep only their first 20, 8 or 10 characters, so a time of
                // "12:30:45.123" becomes "12:30:45". A null argument throws here and goes through
                // the catch block.
                if (pMobileNum.Length > 20) pMobileNum = pMobileNum.Substring(0, 20);
                if (pReceiveTime.Length > 8) pReceiveTime = pReceiveTime.Substring(0, 8);
                if (pReceiveDate.Length > 10) pReceiveDate = pReceiveDate.Substring(0, 10);

                using (CalbevanEntities context = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
                {
                    RecivedSM record = new RecivedSM();

                    record.Mobilenum = pMobileNum;
                    // A zero or negative person ID leaves PersonID unset.
                    if (pPersonId > 0) record.PersonID = pPersonId;
                    record.ReadStatus = false;
                    record.Reciveddate = pReceiveDate;
                    record.Recivedtime = pReceiveTime;
                    record.Textmessage = pTextMessage;
                    record.valid = true;
                    record.DeviceType = DeviceType;
                    // Each insert calls GetMaxIdSmsServiece once to get the service ID it stores.
                    record.SMSServiceID = GetMaxIdSmsServiece();

                    context.RecivedSMS.Add(record);
                    context.SaveChanges();

                    // The ID is read after SaveChanges, which has filled in the generated key by
                    // then.
                    getReceivedSmSid = record.ID;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, which skips the "end" log and the return.
                Log.Instance.WriteNew(LogMesssageType.Error, ex);

                throw ex;
            }
            Log.Instance.WriteNew(LogMesssageType.Debug, "end", "");

            return getReceivedSmSid;
        }

        public static bool UpdateRecivedSMSReadStatus(int RecivedSMSID)
        {

            bool ret = false;

            using (CalbevanEntities context = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {

                var cur = context.RecivedSMS
                          .FirstOrDefault(x => x.ID.Equals(RecivedSMSID));

                // An unknown ID gives null, so nothing is saved and the method returns false.
                if (cur != null)
                {
                    cur.ReadStatus = true;
                    context.SaveChanges();
                    ret = true;
                }
            }

            return ret;
        }

        public static bool DeleteRecivedSMS(int RecivedSMSID)
        {
            bool ret = false;

            using (CalbevanEntities context = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {

                var cur = context.RecivedSMS
                          .FirstOrDefault(x => x.ID.Equals(RecivedSMSID));

                // An unknown ID is not an error and the method returns false.
                if (cur != null)
                {
                    context.RecivedSMS.Remove(cur);
                    context.SaveChanges();
                    ret = true;
                }
            }

            return ret;

        }

        public static bool DeleteSelRecivedSMS(List<int> RecivedSMSIDs)
        {
            bool ret = false;

            using (CalbevanEntities context = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                // Matching rows are loaded through the Contains filter and then removed. An empty
                // list removes nothing.
                context.RecivedSMS.RemoveRange(context.RecivedSMS
                    .Where(x => RecivedSMSIDs.Contains(x.ID)));
                context.SaveChanges();
                // This is true whenever SaveChanges does not throw, even if no ID matched.
                ret = true;
            }

            return ret;

        }

        #endregion

    }
}
