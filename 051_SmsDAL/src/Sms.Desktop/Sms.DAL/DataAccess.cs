/*
 * Static helpers read and change SMS secretary records and their mobile lists through a
 * CalbevanEntities context built from the connection string in settings. Each method opens its own
 * context in a using block, runs one query or save, and disposes it before returning, so calls
 * share no state and can come in any order. The lookup methods return fully loaded lists. The
 * check methods answer yes or no about a secretary's keys. Delete and insert commit straight away
 * with SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Sms.Common;
using Sms.DAL;
using Message = Sms.DAL.Message;
using System.Data.SqlClient;
#pragma warning disable 1591
// ReSharper disable once CheckNamespace
namespace Sms.DAL
{
    // برای فراخوانی API هایی که مرتبط با دیتا بیس هستند استفاده میشود
    public partial class DataAccess
    {
        /// <summary>
        /// Keeps only rows whose Active flag is true. ToList runs the query inside the using block,
        /// so the list is complete before the context is disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SMSSecretary> GetActiveSMSSecretary()
        {
            using (CalbevanEntities mehakmodel = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                return mehakmodel.SMSSecretaries.Where(o => o.Active.Equals(true)).ToList();
            }
        }
        /// <summary>
        /// Returns every secretary row whether it is active or not.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SMSSecretary> GetSMSSecretary()
        {
            using (CalbevanEntities mehakmodel = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                return mehakmodel.SMSSecretaries.Select(o => o).ToList();
            }
        }
        /// <summary>
        /// Returns true only when a row with this ID was found, removed and saved. If no row
        /// matches, it returns false and nothing is written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeleteSMSSecretary(int SMSSecretaryID)
        {
            
            var Where = new
            {
                SMSSecretaryID = SMSSecretaryID
            };
            bool Result = false;
            using (var context=new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // The row is loaded first because Remove works on an entity this context is
                // tracking.
                var sms = context.SMSSecretaries.FirstOrDefault(o => o.ID.Equals(Where.SMSSecretaryID));
                if (sms!=null)
                {
                    context.SMSSecretaries.Remove(sms);
                    context.SaveChanges();
                    Result = true;
                }
            }
            return Result;
        }
        /// <summary>
        /// Returns the mobile list rows whose SecretaryID matches. When the secretary has none, the
        /// list is empty rather than null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SmsSecretaryMobileList> GetSMSSecretaryMobileList(int SMSSecretaryID)
        {
            
            var Where = new
            {
                SMSSecretaryID = SMSSecretaryID
            };
            PersianCalendar p = new PersianCalendar();
            using (var context = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                return
                    context.SmsSecretaryMobileLists.Where(o => o.SecretaryID.Equals(Where.SMSSecretaryID)).ToList();

            }
        }

        /// <summary>
        /// True only for an active secretary with this ID whose Persian and English keys are both
        /// null or empty. For example, active with KeyPersian "" and KeyEnglish null gives true.
        /// Setting either key, or being inactive, gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckExistActiveSecretaryWithoutKey(int pSmsSecretaryId)
        {
            var where = new
            {
                pSmsSecretaryId = pSmsSecretaryId
            };
            using (var mehakmodel = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                List<SMSSecretary> Results = mehakmodel.SMSSecretaries.Where(o => o.ID == where.pSmsSecretaryId && o.Active.Equals(true) && (o.KeyPersian == null || o.KeyPersian == "") && (o.KeyEnglish == null || o.KeyEnglish == "")).ToList();


                if (Results != null)
                    if (Results.Count() > 0)
                        return true;
                    else
                        return false;
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckExistKey(int pSmsSecretaryId, string pkey)
        {
            var where = new
            {
                pSmsSecretaryId = pSmsSecretaryId,
                pkey = pkey
            };
            using (var mehakmodel = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // The null and empty tests on pkey sit inside the query, so a null or "" key
                // matches no row and the method returns false. Otherwise the key may equal either
                // the Persian or the English key.
                List<SMSSecretary> Results = mehakmodel.SMSSecretaries.Where(o => o.ID == where.pSmsSecretaryId && o.Active.Equals(true) && where.pkey != "" && where.pkey != null && (o.KeyPersian == where.pkey || o.KeyEnglish == where.pkey)).ToList();


                return Results != null && Results.Count() > 0;
            }
        }


        /// <summary>
        /// Builds a new secretary from the arguments, with pRandomText stored in Parameter, and
        /// inserts it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InsertSMSSecretary(string pName, string pKeyPersian, string pKeyEnglish, string pText, string pTextForPerson, string pRandomText, bool pActive,
            byte pContain, string pDivToMail, string pDivToMob, bool pOnlineService, byte pPhoneListType, byte pMessageType)
        {
            int Result;
            using (var mehakmodel = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                SMSSecretary smsSecretary = new SMSSecretary();

                smsSecretary.PhoneListType = pPhoneListType;
                smsSecretary.TextForPerson = pTextForPerson;
                smsSecretary.KeyPersian = pKeyPersian;
                smsSecretary.KeyEnglish = pKeyEnglish;

                smsSecretary.Parameter = pRandomText;
                smsSecretary.Active = pActive;
                smsSecretary.Contain = pContain;
                smsSecretary.Text = pText;
                smsSecretary.DivToMail = pDivToMail;
                smsSecretary.DivToMob = pDivToMob;
                smsSecretary.OnlineService = pOnlineService;
                smsSecretary.MessageType = pMessageType;
               
                smsSecretary.Name = pName;
                mehakmodel.SMSSecretaries.Add(smsSecretary);
                // ID is read only after SaveChanges, so the method returns the value the context
                // holds for the new row once the insert has run.
                mehakmodel.SaveChanges();
                Result = smsSecretary.ID;
            }
            return Result;
        }
    }
}
