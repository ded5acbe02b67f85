/*
 * Records SMS service sessions and reads received messages through an Entity Framework context
 * built from the current connection string, with each method opening and disposing its own
 * context. InsertSmsService adds a "Dasteres" row stamped with the start date and time and returns
 * its generated ID. UpdateSmsService closes the latest open "Dasteres" row by stamping its end
 * date and time. GetMaxIdSmsServiece reports the highest service ID, and GetRecivedSMS returns
 * received messages within a date range together with sender names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Sms.Common;

namespace Sms.DAL
{
    public partial class DataAccess
    {


        /// <summary>
        /// برگرداندن مقدار ماکزیمم آی دی سرویس
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetMaxIdSmsServiece()
        {
            int Result = -1;
            using (CalbevanEntities EFContext = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // The cast to int? makes Max yield null on an empty table instead of throwing, so
                // Result stays -1 in that case.
                int? Max = (from n in EFContext.SMSServices select (int?)n.ID).Max();
                if (Max != null)
                    Result = Max.Value;
                return Result;
            }
        }





        /// <summary>
        /// Insert Dasteres sms service
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InsertSmsService()
        {
            int result = -1;
            using (CalbevanEntities EFContext = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                SMSService SmsService = null;
                // Stime keeps the first five characters of the time of day, so 14:05:33.1234567
                // becomes "14:05"; Edate and Etime are left unset, which marks the session as
                // open.
                SmsService = EFContext.SMSServices.Add(new SMSService()
                {
                    Sdate = DateTime.Now.Date.ToString(),
                    Stime = DateTime.Now.TimeOfDay.ToString().Substring(0, 5),
                    DeviceType = "Dasteres",
                });
                // The generated ID is only filled in once SaveChanges runs, so reading
                // SmsService.ID must come after this call.
                EFContext.SaveChanges();
                result = SmsService.ID;
            }
            return result;
        }


        /// <summary>
        ///  update sms service
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int UpdateSmsService()
        {
            int result = -1;
            using (CalbevanEntities EFContext = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // A row counts as open while Edate is null; the newest is chosen by Sdate, which
                // is a string, so the ordering is textual. If no open row exists, nothing is saved
                // and -1 is returned.
                var MaxRow =
                EFContext.SMSServices.Where(n => n.Edate.Equals(null) && n.DeviceType.Equals("Dasteres")).OrderByDescending(n => n.Sdate).FirstOrDefault();
                var  Exists= MaxRow != null;
                if (Exists)
                {
                    MaxRow.Edate = DateTime.Now.Date.ToString();
                    MaxRow.Etime = DateTime.Now.TimeOfDay.ToString().Substring(0, 5);
                    EFContext.SaveChanges();
                    result = MaxRow.ID;
                }
            }
            return result;
        }



        //******Load Messages in Inbox

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<TextAndVoiceMessage> GetRecivedSMS(DateTime pFromDate, DateTime pToDate)
        {
            string PersianFromDate = CommonFunc.MiladiToShamsi(pFromDate);
            string PersianToDate = CommonFunc.MiladiToShamsi(pToDate);

            using (CalbevanEntities EFContext = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Both bounds are compared as Shamsi strings via CompareTo, and rows with an empty
                // Reciveddate are excluded. The left join keeps messages with no matching person
                // and gives them empty names. Distinct then drops identical projected rows.
                return
                (from r in EFContext.RecivedSMS
                 where (r.Reciveddate != "" && r.Reciveddate.CompareTo(PersianFromDate) >= 0 || pFromDate.Equals(null))
                 where (r.Reciveddate != "" && r.Reciveddate.CompareTo(PersianToDate) <= 0 || pToDate.Equals(null))
                 join p in EFContext.PerInfs on r.PersonID equals (int?)p.code into list
                 from p in list.DefaultIfEmpty()
                 select new TextAndVoiceMessage
                 {
                     Checked = false,
                     ID = r.ID,
                     MobileNum = r.Mobilenum,
                     Name = p.Name ?? "",
                     LName = p.LName ?? "",
                     MessageText = r.Textmessage,
                     SendOrRecieveDate = r.Reciveddate,
                     SendOrRecieveTime = r.Recivedtime,
                     Status = r.ReadStatus,
                     PersonID = r.PersonID
                 }).Distinct().ToList();
            }
        }
    }
}
