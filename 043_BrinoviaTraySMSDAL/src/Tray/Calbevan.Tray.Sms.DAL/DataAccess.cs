/*
 * Static data-access helpers for an SMS tray application, each opening its own Entity Framework
 * context from a connection string supplied by the caller. Lookups of a single value or entity
 * dispose their context before returning. The list methods further down hand back query results
 * tied to a context created inside them, so those queries run when the caller enumerates them. One
 * routine rewrites '#' placeholder pairs into square brackets across four text tables and saves
 * once at the end. Ordering and group lookups go through stored procedures or dynamic SQL, and
 * some methods log exceptions and return null while others let them propagate.
 */
using Calbevan.Tray.Sms.Common;
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;

namespace Calbevan.Tray.Sms.DAL
{
    public partial class DataAccess
    {
        #region "Method"

        /// <summary>
        /// Takes the Value of the first ApplicationInfoes row, with no filter or ordering; when the
        /// table is empty FirstOrDefault yields null, so the method returns null rather than the
        /// initial empty string.
        /// </summary>
        public static string GetApplicationInfo(string CurrentConnectionString)
        {
            var myRes = "";
            using (var DbContext = new CalbevanEntities(CurrentConnectionString))
            {

                myRes = DbContext.ApplicationInfoes.Select(t => t.Value).FirstOrDefault();

            }
            return myRes;
        }
        public static PerInf ExistPersonWithMobile(string CurrentConnectionString, string pMobile)
        {
            // An input rejected by CommonFunc.ValidMobileNumber returns null without touching the
            // database.
            if (CommonFunc.ValidMobileNumber(pMobile))
            {
        
                using (var DbContext = new CalbevanEntities(CurrentConnectionString))
                {

                    // Matches on the last 10 characters of both numbers, so differently prefixed
                    // forms of one number match; for example "09121234567" and "+989121234567"
                    // both end in "9121234567". When several people share those digits, the first
                    // row returned wins.
                    PerInf Olduser = DbContext.PerInfs
                        .Where(t => t.Mobile.Substring(t.Mobile.Length - 10, 10)
                            == pMobile.Substring(pMobile.Length - 10, 10)).FirstOrDefault();
                    if (Olduser != null)
                        return Olduser;
     
                }
            }
            return null;
        }
        /// <summary>
        /// Both sides are lower-cased, so the user name match ignores case; null means no person
        /// has that name.
        /// </summary>
        public static PerInf ExistPersonWithUserName(string CurrentConnectionString, string pUserName)
        {
            using (var DbContext = new CalbevanEntities(CurrentConnectionString))
            {

                PerInf Olduser = DbContext.PerInfs
                    .Where(t => t.UserName.ToLower() == pUserName.ToLower()).FirstOrDefault();
                if (Olduser != null)
                    return Olduser;

            }
            return null;
        }
        /// <summary>
        /// Converts '#'-delimited placeholders into square brackets in SMSSettings.value,
        /// SMSTemplates.Text, SMSTexts.Message and SMSSecretaries.TextForPerson.
        /// </summary>
        public static void SetBraketForOldTextMessage(string CurrentConnectionString)
        {
            try
            {
                using (var DbContext = new CalbevanEntities(CurrentConnectionString))
                {
                    // Set Braket
                    var SMSWorkbenches = DbContext.SMSSettings.Where(t => t.value.Contains("#"));
                    // Each row is rewritten only when its '#' count is even, so every opening mark
                    // has a closing partner; "Hi #name#, #date#" becomes "Hi [name], [date]",
                    // while a text with three '#' stays unchanged.
                    foreach (var item in SMSWorkbenches)
                    {
                        char currentBraket = '[';
                        int Remain = 0;
                        var SplitedTemplateText = item.value.ToString().ToCharArray();
                        // Only the remainder from DivRem is used; it is the parity of the '#'
                        // count.
                        Math.DivRem(SplitedTemplateText.Where(s => s == '#').Count(), 2, out Remain);
                        if (Remain == 0)
                        {
                            for (int i = 0; i < SplitedTemplateText.Length; i++)
                            {
                                if (SplitedTemplateText[i] == '#')
                                {
                                    SplitedTemplateText[i] = currentBraket;
                                    // Alternates the replacement so the 1st, 3rd, 5th '#' become
                                    // '[' and the 2nd, 4th, 6th become ']'.
                                    if (currentBraket == '[')
                                        currentBraket = ']';
                                    else if (currentBraket == ']')
                                        currentBraket = '[';
                                }
                            }
                            item.value = string.Join("", SplitedTemplateText);
                        }
                    }

                    // SMSTemplates
                    var SMSTemplates = DbContext.SMSTemplates.Where(t => t.Text.Contains("#"));
                    foreach (var item in SMSTemplates)
                    {
                        char currentBraket = '[';
                        int Remain = 0;
                        var SplitedTemplateText = item.Text.ToString().ToCharArray();
                        Math.DivRem(SplitedTemplateText.Where(s => s == '#').Count(), 2, out Remain);
                        if (Remain == 0)
                        {
                            for (int i = 0; i < SplitedTemplateText.Length; i++)
                            {
                                if (SplitedTemplateText[i] == '#')
                                {
                                    SplitedTemplateText[i] = currentBraket;
                                    if (currentBraket == '[')
                                        currentBraket = ']';
                                    else if (currentBraket == ']')
                                        currentBraket = '[';
                                }
                            }
                            item.Text = string.Join("", SplitedTemplateText);
                        }
                    }

                    // SMSText
                    var SMSTexts = DbContext.SMSTexts.Where(t => t.Message.Contains("#"));
                    foreach (var item in SMSTexts)
                    {
                        char currentBraket = '[';
                        int Remain = 0;
                        var SplitedTemplateText = item.Message.ToString().ToCharArray();
                        Math.DivRem(SplitedTemplateText.Where(s => s == '#').Count(), 2, out Remain);
                        if (Remain == 0)
                        {
                            for (int i = 0; i < SplitedTemplateText.Length; i++)
                            {
                                if (SplitedTemplateText[i] == '#')
                                {
                                    SplitedTemplateText[i] = currentBraket;
                                    if (currentBraket == '[')
                                        currentBraket = ']';
                                    else if (currentBraket == ']')
                                        currentBraket = '[';
                                }
                            }
                            item.Message = string.Join("", SplitedTemplateText);
                        }
                    }

                    // SMSSecretary
                    var SMSSecretaries = DbContext.SMSSecretaries.Where(t => t.TextForPerson.Contains("#"));
                    foreach (var item in SMSSecretaries)
                    {
                        char currentBraket = '[';
                        int Remain = 0;
                        var SplitedTemplateText = item.TextForPerson.ToString().ToCharArray();
                        Math.DivRem(SplitedTemplateText.Where(s => s == '#').Count(), 2, out Remain);
                        if (Remain == 0)
                        {
                            for (int i = 0; i < SplitedTemplateText.Length; i++)
                            {
                                if (SplitedTemplateText[i] == '#')
                                {
                                    SplitedTemplateText[i] = currentBraket;
                                    if (currentBraket == '[')
                                        currentBraket = ']';
                                    else if (currentBraket == ']')
                                        currentBraket = '[';
                                }
                            }
                            item.TextForPerson = string.Join("", SplitedTemplateText);
                        }
                    }
  
                    // A single SaveChanges persists the edits from all four tables together; an
                    // exception anywhere earlier in the block means nothing is saved.
                    DbContext.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the caller gets no signal that the conversion failed.
                Log.Instance.WriteNew(ex);
            }
        }
        /// <summary>
        /// Returns the User whose Id equals pUserId, or null when there is none; the context is
        /// disposed before the caller uses the entity.
        /// </summary>
        public static User GetUserProfile(string CurrentConnectionString, int pUserId)
        {
            using (var DbContext = new CalbevanEntities(CurrentConnectionString))
            {

                var user = DbContext.Users.Where(t => t.Id.Equals(pUserId)).FirstOrDefault();
                return user;
            }
        }
        /// <summary>
        /// Looks up PASSWORD by the person's code and returns an empty string when no person
        /// matches or the value is null.
        /// </summary>
        public static string GetPassword(string CurrentConnectionString, int pPersonId)
        {
            var pResult = "";
            using (var DbContext = new CalbevanEntities(CurrentConnectionString))
            {

                var Password = DbContext.PerInfs.Where(t => t.code.Equals(pPersonId)).Select(t => t.PASSWORD).FirstOrDefault();
                if (Password != null)
                    pResult = Password.ToString();
            }
            return pResult;
        }
        /// <summary>
        /// Looks up the full name by the person's code and returns it lower-cased; the local named
        /// Password holds that full name, and an empty string means no match or a null name.
        /// </summary>
        public static string GetFullName(string CurrentConnectionString, int pPersonId)
        {
            var pResult = "";
            using (var DbContext = new CalbevanEntities(CurrentConnectionString))
            {

                var Password = DbContext.PerInfs.Where(t => t.code.Equals(pPersonId)).Select(t => t.fullname).FirstOrDefault();
                if (Password != null)
                    pResult = Password.ToLower();
            }
            return pResult;
        }
        /// <summary>
        /// Places an order through the sms.SmsOrdering stored procedure and returns its
        /// ';'-separated reply only when the first field is "0"; every other outcome, including
        /// errors, returns null.
        /// </summary>
        public static string[] SaveFactor(string CurrentConnectionString, PerInf Person, string pGoodcode, string pQuantity,
            string pComment)
        {
            var pResult = new string[4];
            try
            {
                using (var DbContext = new CalbevanEntities(CurrentConnectionString))
                {
                    // Arguments are positional: goods code, person code, today's date converted by
                    // CommonFunc.MiladiToShamsi, comment, quantity, full name and a constant 0, in
                    // the order the procedure expects.
                    var strResult = DbContext.Database.SqlQuery<string>("exec [sms].SmsOrdering {0},{1},{2},{3},{4},{5},{6} ", new object[] { 
                    pGoodcode,
                    Person.code,
                    CommonFunc.MiladiToShamsi(DateTime.Now),
                    pComment,
                    pQuantity,
                   Person.fullname,
                   0
                   }).FirstOrDefault();
                     // The split replaces the preallocated four-element array, so the returned
                     // array has as many elements as the reply has fields. If the procedure
                     // returns no row, strResult is null, the Split call throws, and the catch
                     // below returns null.
                     pResult = strResult.Split(';');

                    // A first field of "0" is the success case; a reply such as "1;..." yields
                    // null.
                    if (pResult[0].ToString(CultureInfo.InvariantCulture) == "0")
                    {
                        return pResult;
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                return null;
            }
        }
        /// <summary>
        /// Returns the rows of sms.GetThreeLastAccountCycle for the person as strings.
        /// </summary>
        public static IEnumerable<string> GetLastAccountCycle(string CurrentConnectionString, int pPersonId)
        {
            try
            {
                CalbevanEntities DbContext = new CalbevanEntities(CurrentConnectionString);
                String procedureName = "exec sms.GetThreeLastAccountCycle {0}";
                // SqlQuery is deferred, so the procedure runs when the caller enumerates the
                // result. Errors raised then occur outside this try block and are not logged here.
                var result = DbContext.Database.SqlQuery<string>(procedureName, pPersonId);
                return result;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                return null;
            }            
        }
        /// <summary>
        /// Calls the spGetBirthdayReminderList function import with the date string unchanged; the
        /// context is created here and not disposed, so the result stays usable by the caller.
        /// </summary>
        public static IEnumerable<spGetBirthdayReminderList_Result> GetBirtDayReminderList(string CurrentConnectionString, string Date)
        {
            CalbevanEntities DbContext = new CalbevanEntities(CurrentConnectionString);
            var myResult = DbContext.spGetBirthdayReminderList(Date);
            return myResult;
        }
        /// <summary>
        /// Same pattern as the birthday list, for loan reminders.
        /// </summary>
        public static IEnumerable<spGetLoanReminderList_Result> GetLoanReminderList(string CurrentConnectionString, string Date)
        {
            CalbevanEntities DbContext = new CalbevanEntities(CurrentConnectionString);
            var myResult = DbContext.spGetLoanReminderList(Date);
            return myResult;
        }
        /// <summary>
        /// Same pattern, for cheque reminders.
        /// </summary>
        public static IEnumerable<spGetChequeReminderList_Result> GetChequeReminderList(string CurrentConnectionString, string Date)
        {
            CalbevanEntities DbContext = new CalbevanEntities(CurrentConnectionString);
            var myResult = DbContext.spGetChequeReminderList(Date);
            return myResult;
        }
        /// <summary>
        /// Same pattern, for factor reminders.
        /// </summary>
        public static IEnumerable<spGetFactorReminderList_Result> GetFactorReminderList(string CurrentConnectionString, string Date)
        {
            CalbevanEntities DbContext = new CalbevanEntities(CurrentConnectionString);
            var myResult = DbContext.spGetFactorReminderList(Date);
            return myResult;
        }
        public static IEnumerable<SelectedList> GetSelectedListPerson(string CurrentConnectionString)
        {
            CalbevanEntities DbContext = new CalbevanEntities(CurrentConnectionString);
            // Builds an IQueryable of SelectedLists rows with Type 1; it executes only when the
            // caller enumerates it.
            var myResult = DbContext.SelectedLists.Where(s => s.Type.Equals(1));
            return myResult;
        }
        /// <summary>
        /// Returns person groups for the mode: every PerGrps row for Vendor, MemberGroup or
        /// StaffGroup rows for Customer and Staff, and null for All or any other value.
        /// </summary>
        public static IEnumerable<PerGrp> GetPersonGroup(string CurrentConnectionString, enumPersonListMode pMode)
        {
            CalbevanEntities DbContext = new CalbevanEntities(CurrentConnectionString);
            if (pMode == enumPersonListMode.Vendor)
            {
                var pResult = DbContext.PerGrps.Select(s => s);
                return pResult;
            }
            else if (pMode == enumPersonListMode.Customer)
            {
                // The first character of applicationInfo.value where code = 1 selects the column
                // layout. When it is 8, the name column is read directly; otherwise title is
                // aliased as name, so both layouts map onto PerGrp through the columns code and
                // name.
                var result = DbContext.Database.SqlQuery<PerGrp>(
                   "declare @strquery varchar(500);" +
                   "declare @verr int;"+
                   "select @verr = substring(value, 1, 1) from dbo.applicationInfo where code = 1;"+
                   "if (@verr = 8) " +
                   " begin " +
                   " select @strquery = 'select code,name from dbo.MemberGroup' ; end "+
                   " else " +
                  " begin /*ver 7*/ " +
                   " select @strquery = 'select code,title as name from dbo.MemberGroup'; end "+
                  " exec(@strquery) ");
                return result;
            }
            else if (pMode == enumPersonListMode.Staff)
            {
                // Same layout switch as the customer branch, reading StaffGroup instead of
                // MemberGroup.
                var result = DbContext.Database.SqlQuery<PerGrp>(
                   "declare @strquery varchar(500);" +
                   "declare @verr int;" +
                   "select @verr = substring(value, 1, 1) from dbo.applicationInfo where code = 1;" +
                   "if (@verr = 8) " +
                   " begin " +
                   " select @strquery = 'select code,name from dbo.StaffGroup' ; end " +
                   " else " +
                  " begin /*ver 7*/ " +
                   " select @strquery = 'select code,title as name from dbo.StaffGroup'; end " +
                  " exec(@strquery) ");
                return result;
            }
            else if (pMode == enumPersonListMode.All)
            {
                return null;
            }
            return null;
        }
        #endregion
    }
}
