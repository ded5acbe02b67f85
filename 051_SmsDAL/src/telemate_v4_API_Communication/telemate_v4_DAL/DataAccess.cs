/*
 * Static methods reading and writing voice-file records and counting FreeSMS rows, each opening
 * its own CalbevanEntities context on the configured connection string and disposing it before
 * returning. The four count methods share one pattern and differ only in which RemType codes they
 * accept. Each counts rows whose SentDate falls after the Shamsi date one month ago and on or
 * before today's Shamsi date.
 */
using Sms.Common;
using System.Runtime.CompilerServices;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Data.Entity;

namespace Sms.DAL
{
    public partial class DataAccess
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<VoiceFile> GetUploadedVoiceFile()
        {
            using (CalbevanEntities dbEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // In SQL, a NULL MainAddress also fails the != '' test, so only rows with a
                // non-empty address come back. Only these three columns are mapped onto VoiceFile.
                var sql = "SELECT [FileName],[MainAddress],[CopyAddress] FROM [dbo].[VoiceFile] WHERE [MainAddress] != '' ";
                // SqlQuery maps result columns to VoiceFile properties by name, and ToList runs
                // the query before the context is disposed.
                List<VoiceFile> buffer0 = (dbEntities.Database.SqlQuery<VoiceFile>(sql)).ToList();
                return buffer0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InsertVoiceFile(long pVoiceId, string pName, string pMainAddress, string pCopyAddress)
        {
            // This value is never reassigned, so every call that completes returns -1. The row
            // count from ExecuteSqlCommand is not kept.
            int result = -1;

            using (CalbevanEntities dbEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // The {0} to {3} placeholders are passed to the database as parameters in argument
                // order.
                var sql = "INSERT INTO [VoiceFile]([VoiceId],[FileName],[MainAddress],[CopyAddress]) VALUES({0}, {1}, {2}, {3}); ";
                dbEntities.Database.ExecuteSqlCommand(sql, pVoiceId, pName, pMainAddress, pCopyAddress);
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetNormalSmsTypeInMonth()
        {
            // RemType is compared through ToString, so the codes are kept as strings to match that
            // form.
            string[] remtype = { "0", "1", "2", "3", "6", "8" };

            DateTime currentMiladiDate = DateTime.Now;
            // The window is compared as Shamsi date strings. This relies on MiladiToShamsi
            // producing strings whose ordinal order matches date order.
            string toDate = CommonFunc.MiladiToShamsi(currentMiladiDate.Date);

            // AddMonths clamps to the last valid day, so on March 31 the lower bound becomes the
            // last day of February.
            string fromDate = CommonFunc.MiladiToShamsi(currentMiladiDate.AddMonths(-1).Date);

            using (CalbevanEntities dbEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // The lower bound is exclusive and the upper bound is inclusive, so rows sent on
                // the date one month ago are not counted.
                var msgsCount = (from m1 in dbEntities.FreeSMS
                                 where remtype.Contains(m1.RemType.ToString()) && m1.SentDate.CompareTo(fromDate) > 0 && m1.SentDate.CompareTo(toDate) <= 0
                                 select m1).Count();
                return msgsCount;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetMatchSmsTypeInMonth()
        {
            string[] remtype = { "7" };
            DateTime currentMiladiDate = DateTime.Now;
            string toDate = CommonFunc.MiladiToShamsi(currentMiladiDate.Date);
            string fromDate = CommonFunc.MiladiToShamsi(currentMiladiDate.AddMonths(-1).Date);
            using (CalbevanEntities dbEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Same one-month window and bounds as the other counts, applied only to code 7.
                var msgsCount = (from m1 in dbEntities.FreeSMS
                                 where remtype.Contains(m1.RemType.ToString()) && m1.SentDate.CompareTo(fromDate) > 0 && m1.SentDate.CompareTo(toDate) <= 0
                                 select m1).Count();
                return msgsCount;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetOperationAndAutoAnswerSmsTypeInMonth()
        {
            string[] remtype = { "5", "10" };
            DateTime thistime = DateTime.Now;
            string toDate = CommonFunc.MiladiToShamsi(thistime.Date);
            string fromDate = CommonFunc.MiladiToShamsi(thistime.AddMonths(-1).Date);
            using (CalbevanEntities dbEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Rows with either code 5 or code 10 are counted together into one total.
                var msgsCount = (from m1 in dbEntities.FreeSMS
                                 where remtype.Contains(m1.RemType.ToString()) && m1.SentDate.CompareTo(fromDate) > 0 && m1.SentDate.CompareTo(toDate) <= 0
                                 select m1).Count();
                return msgsCount;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetSchedulingSmsTypeInMonth()
        {
            string[] remtype = { "4" };

            DateTime d = DateTime.Now;
            // The month is subtracted before conversion, so fromDate is one month before today, as
            // in the other count methods.
            d = d.AddMonths(-1);
            string fromDate = CommonFunc.MiladiToShamsi(d.Date);
            string toDate = CommonFunc.MiladiToShamsi(DateTime.Now.Date);
            using (CalbevanEntities dbEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                var msgsCount = (from m1 in dbEntities.FreeSMS
                                 where remtype.Contains(m1.RemType.ToString()) && m1.SentDate.CompareTo(fromDate) > 0 && m1.SentDate.CompareTo(toDate) <= 0
                                 select m1).Count();
                return msgsCount;
            }
        }
    }
}
