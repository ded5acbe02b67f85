/*
 * Reads, adds, deletes and marks as read the rows of the RecivedSMS table, each method opening its
 * own CalbevanEntities context from the connection string the caller passes. The read method turns
 * both date bounds into strings with CommonFunc.MiladiToShamsi, because stored dates are text and
 * are filtered by string comparison. Write methods make one SaveChanges call each and report the
 * outcome as a bool or the new row ID.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Calbevan.Tray.Sms.Common;

namespace Calbevan.Tray.Sms.DAL
{
    public partial class DataAccess
    {
        public static IEnumerable<TextAndVoiceMessage> GetRecivedSMS(string CurrentConnectionString, DateTime pFromDate,DateTime pToDate)
        {

            string PersianFromDate = CommonFunc.MiladiToShamsi(pFromDate);
            string PersianToDate = CommonFunc.MiladiToShamsi(pToDate);
            CalbevanEntities ent = new CalbevanEntities(CurrentConnectionString);
            // The query is deferred and its context is not disposed here, so it runs only when the
            // caller enumerates it. A row passes only if its non-empty Reciveddate text sorts
            // between the two converted bounds, inclusive.
            var queryResult = from t in ent.RecivedSMS
                              where (((t.Reciveddate != "") && (t.Reciveddate.CompareTo(PersianFromDate) >= 0)) || (pFromDate.Equals(null))) &&
                                    (((t.Reciveddate != "") && (t.Reciveddate.CompareTo(PersianToDate) <= 0)) || (pToDate.Equals(null)))
                              join var in ent.PerInfs on t.PersonID equals var.code into list
                              from l in list.DefaultIfEmpty()
                              select new TextAndVoiceMessage { 
                                                                 // Because of the left join, a message whose PersonID
                                                                 // has no PerInfs match still appears, with Name and
                                                                 // LName set to empty strings. Checked always starts
                                                                 // false.
                                                                 Checked = false, 
                                                                 ID = t.ID ,
                                                                 MobileNum = t.Mobilenum ,
                                                                 Name = l.Name ?? "" , 
                                                                 LName = l.LName ?? "" , 
                                                                 MessageText = t.Textmessage ,
                                                                 SendOrRecieveDate = t.Reciveddate ,
                                                                 SendOrRecieveTime = t.Recivedtime ,
                                                                 Status = t.ReadStatus,
                                                                 PersonID = t.PersonID
                                                             };

            // Distinct drops identical projected rows, such as those repeated when several PerInfs
            // rows share one code.
            return queryResult.Distinct();
        }

        public static bool DeleteRecivedSMS(string CurrentConnectionString,int RecivedSMSID)
        {
            bool blnReturn = false;
            using (CalbevanEntities ent = new CalbevanEntities(CurrentConnectionString))
            {
                // An unknown ID yields null, so the method returns false and saves nothing.
                RecivedSM recivedSMS = ent.RecivedSMS.Where(t => t.ID.Equals(RecivedSMSID)).FirstOrDefault();
                if (recivedSMS != null)
                {
                    ent.RecivedSMS.Remove(recivedSMS);
                    ent.SaveChanges();
                    blnReturn = true;
                }
            }
            return blnReturn;
        }

        public static bool DeleteSelRecivedSMS(string CurrentConnectionString, IEnumerable<int> RecivedSMSIDs)
        {
            bool blnReturn = false;
            using (CalbevanEntities ent = new CalbevanEntities(CurrentConnectionString))
            {
                // IDs with no matching row are skipped. All matches are removed in one SaveChanges
                // call, and the method returns true even when nothing matched or the list was
                // empty.
                ent.RecivedSMS.Where(w => RecivedSMSIDs.Contains(w.ID)).ToList().ForEach(f => ent.RecivedSMS.Remove(f));
                ent.SaveChanges();
                blnReturn = true;
            }
            return blnReturn;
        }

        public static int InsertRecivedSMS(string CurrentConnectionString, string pMobileNum, int pPersonId, string pReceiveDate, string pReceiveTime, string pTextMessage,enumSendMessageDeviceType DeviceType)
        {
            int intRetVal = -1;
            using (CalbevanEntities ent = new CalbevanEntities(CurrentConnectionString))
            {
                
                RecivedSM recivedSMS = new RecivedSM();
                // The service ID comes from GetMaxIdSmsServiece, called with the same connection
                // string rather than this context.
                recivedSMS.SMSServiceID = GetMaxIdSmsServiece(CurrentConnectionString);
                recivedSMS.Mobilenum = pMobileNum;
                // A PersonID of zero or less leaves the property at its default, so the message is
                // stored without a person link.
                if (pPersonId > 0)
                    recivedSMS.PersonID = pPersonId;
                recivedSMS.Reciveddate = pReceiveDate;
                recivedSMS.Recivedtime = pReceiveTime;
                recivedSMS.Textmessage = pTextMessage;
                recivedSMS.valid = true;
                recivedSMS.ReadStatus = false;
                recivedSMS.DeviceType = CommonFunc.ConvertEnumDeviceTypeToDbDeviceType(DeviceType);
                ent.RecivedSMS.Add(recivedSMS);
                ent.SaveChanges();
                // The ID is read after SaveChanges, once the store-generated key has been written
                // back to the entity.
                intRetVal = recivedSMS.ID;
            }
            return intRetVal;
        }

        public static bool UpdateRecivedSMSReadStatus(string CurrentConnectionString, int RecivedSMSID)
        {
            bool blnReturn = false;
            using (CalbevanEntities ent = new CalbevanEntities(CurrentConnectionString))
            {
                RecivedSM recivedSMS = ent.RecivedSMS.Where(t => t.ID.Equals(RecivedSMSID)).FirstOrDefault();
                if (recivedSMS != null)
                {
                    // Marking a row that is already read still saves and returns true. Only a
                    // missing ID returns false.
                    recivedSMS.ReadStatus = true;
                    ent.SaveChanges();
                    blnReturn = true;
                }
            }
            return blnReturn;
        }
    }
}
