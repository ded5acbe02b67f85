/*
 * Static data-access helpers that open a new CalbevanEntities context on the current connection
 * string for each call, read or write person, invoice, reminder and group data, and dispose the
 * context before returning. Some methods run stored procedures as raw SQL text, others use mapped
 * procedure functions or LINQ over entity sets. The reminder lists first check a feature flag and
 * return null when it is off. SaveFactor and GetLastAccountCycle log exceptions and return null,
 * while the other methods let exceptions propagate to the caller. No state is shared between
 * calls.
 */
using Calbevan.Communication;
using Calbevan.Loger;
using Sms.Common;
using Sms.Common.Lock;
using Sms.DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Sms.DAL
{
    public partial class DataAccess
    {
        /// <summary>
        /// بازگرداندن نام و نام خانوادگی شخص
        /// </summary>
        /// <param name="pPersonId"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFullName(int pPersonId)
        {
            // Starts as an empty string, so a person code with no match yields "" rather than
            // null.
            string tReturn = "";
            using (var Model = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Only the fullname column is fetched; FirstOrDefault returns null when no row has
                // this code and takes the first row if several do.
                var row = Model.PerInfs.Where(w => w.code == pPersonId).Select(s => s.fullname).FirstOrDefault();
                if (row != null)
                {
                    tReturn = (string)row;
                }
            }

            return tReturn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] SaveFactor(PerInf Person, string pGoodcode, string pQuantity, string pComment)
        {
            try
            {
                string[] return_value;

                using (CalbevanEntities Model = new CalbevanEntities(Settings.Default.CurrentConnectionString))
                {
                    String query = "EXEC [SMS].[sp_savefactor] {0},{1},{2},{3},{4},{5},{6}";
                    // The values fill {0} to {6} in order as SQL parameters: goods code, person
                    // code, today's date converted to Shamsi, comment, quantity as a string, full
                    // name and a literal 0. Only the first returned row is read; if the procedure
                    // returns no row, temp is null and the Split below throws, which the catch
                    // turns into a null result.
                    String temp = Model.Database.SqlQuery<String>(query, pGoodcode, Person.code, CommonFunc.MiladiToShamsi(DateTime.Now), pComment, pQuantity, Person.fullname, 0).FirstOrDefault();

                    // The procedure answers with one semicolon-separated string whose first field
                    // is a marker; for example "SendSms;x;y" splits into three entries.
                    string[] temp_array = temp.Split(';');
                    string _OsType = temp_array[0];

                    // Ordinal, case-sensitive match; on a match the whole array, marker included
                    // at index 0, goes back to the caller, and any other marker gives null.
                    if (_OsType == "SendSms")
                    {
                        return_value = temp_array;
                    }
                    else
                    {
                        return_value = null;
                    }
                }

                return return_value;

            }
            catch (Exception ex)
            {
                // Callers get null both here and for a non-SendSms answer, so the two cases look
                // the same to them.
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                return null;
            }
        }

        /// <summary>
        /// بازگرداندن لیست دوره های حساب اشخاص
        /// </summary>
        /// <param name="pPersonId">کد اشخاص</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetLastAccountCycle(int pPersonId)
        {
            try
            {
                using (CalbevanEntities Model = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
                {
                    string sqlCmd = "EXEC SMS.sp_GetPersonCycle " + pPersonId.ToString();
                    // Each row of the procedure's single string column becomes one list entry;
                    // ToList runs the query before the context is disposed.
                    List<string> result = Model.Database.SqlQuery<string>(sqlCmd).ToList();
                    return result;
                }
            }
            catch (Exception exp)
            {
                Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Error, exp);
                return null;
            }
        }


        #region برگشت لیست اشخاص و گروه های اشخاص
        /// <summary>
        /// بازگرداندن لیست تولد اشخاص
        /// </summary>
        /// <param name="Date">تاریخ به شمسی با قرار گرفتن 0 در رشته</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<spGetBirthdayReminderList_Result> GetBirtDayReminderList(string Date)
        {
            // A disabled BirthDay feature gives null, not an empty list, so callers must check for
            // null before use.
            if (!Features.CheckAccess(enumFeatures.BirthDay))
                return null;

            using (CalbevanEntities Model = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                var Resul = Model.spGetBirthdayReminderList(Date);
                // The result must be materialised inside the using block; a deferred result read
                // after the context is disposed would fail.
                return Resul.ToList();
            }
        }
        /// <summary>
        /// بازگرداندن لیست اشخاص بدحساب
        /// </summary>
        /// <param name="Date">تاریخ با قرار گرفتن 0 در رشته</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<spGetLoanReminderList_Result> GetLoanReminderList(string Date)
        {
            // Gated on the Demander feature; null when it is not enabled.
            if (!Features.CheckAccess(enumFeatures.Demander))
                return null;
            using (CalbevanEntities Model = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                var Resul = Model.spGetLoanReminderList(Date);
                return Resul.ToList();
            }
        }
        /// <summary>
        /// بازگرداندن لیست اشخاص مقدار بستانکار
        /// </summary>
        /// <param name="Date">تاریخ با قرار گرفتن 0 در رشته</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<spGetChequeReminderList_Result> GetChequeReminderList(string Date)
        {
            // Gated on the Checkey feature; null when it is not enabled.
            if (!Features.CheckAccess(enumFeatures.Checkey))
                return null;
            using (CalbevanEntities Model = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                var Resul = Model.spGetChequeReminderList(Date);
                return Resul.ToList();
            }
        }
        /// <summary>
        /// بازگرداندن لیست یادآوری فاکتورهای اشخاص
        /// </summary>
        /// <param name="Date">تاریخ با قرار گرفتن 0 در رشته</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<spGetFactorReminderList_Result> GetFactorReminderList(string Date)
        {
            // Gated on the LastFactor feature; null when it is not enabled.
            if (!Features.CheckAccess(enumFeatures.LastFactor))
                return null;
            using (CalbevanEntities Model = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                var Resul = Model.spGetFactorReminderList(Date);
                return Resul.ToList();
            }
        }
        /// <summary>
        /// بازگرداندن لیست اشخاص انتخاب شده
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SelectedList> GetSelectedListPerson()
        {

            using (CalbevanEntities Model = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                // Keeps only rows whose Type is 1; rows with other Type values in the same table
                // are left out.
                var query = from s in Model.SelectedLists
                            where s.Type == 1
                            select s;
                return query.ToList();
            }
        }
        /// <summary>
        /// بازگرداندن لیست گروه های اشخاص
        /// </summary>
        /// <param name="pMode">حالت ها شامل همه اشخاص / همه بدحساب / همه بستانکار</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<PerGrp> GetPersonGroup(enumPersonListMode pMode)
        {
            using (CalbevanEntities Model = new CalbevanEntities(Sms.Common.Settings.Default.CurrentConnectionString))
            {
                // All reads every group through LINQ, while Loan and Cheque run stored procedures
                // whose result columns must match PerGrp property names to be mapped.
                if (pMode == enumPersonListMode.All)
                {
                    var Records = from d in Model.PerGrps
                                  select d;
                    return Records.ToList();
                }
                if (pMode == enumPersonListMode.Loan)
                {
                    String query = "EXEC [SMS].[ep_GetGroupPersonLoan]";
                    var Records = Model.Database.SqlQuery<PerGrp>(query);
                    return Records.ToList();
                }
                if (pMode == enumPersonListMode.Cheque)
                {
                    String query = "EXEC [SMS].[ep_GetGroupPersonCheque]";
                    var Records = Model.Database.SqlQuery<PerGrp>(query);
                    return Records.ToList();
                }
                // SelectPerson, like any mode not handled above, returns null instead of a list.
                if (pMode == enumPersonListMode.SelectPerson)
                {
                    return null;
                }
                return null;
            }
        }
        #endregion
    }
}
