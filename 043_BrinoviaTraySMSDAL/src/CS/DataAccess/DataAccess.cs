/*
 * Builds a person list for the SMS tray from one of four tables, chosen by the list mode, and maps
 * every row to the shared Person shape. Each branch returns an unexecuted Entity Framework query,
 * so nothing is read from the server until the caller enumerates the result.
 */
using System.Collections.Generic;
using System.Linq;
using Calbevan.Tray.Sms.Common;
using System.Data.SqlClient;
using System.Data.Entity;

namespace Calbevan.Tray.Sms.DAL
{
    /// <summary>
    /// کلاسی که تمامی متدهای دریافت اطلاعات از سرور را در اختیار قرار می دهد
    /// </summary>
    public partial class DataAccess
    {

        /// <summary>
        /// متد دریافت لیست اشخاص
        /// </summary>
        /// <param name="pMode">مود لیست</param>
        /// <param name="pSelGroup">گروه انتخابی برای فیلتر اشخاص</param>
        /// <returns>لیست اشخاص دریافت شده</returns>
        public static IEnumerable<Person> GetPersonList(string CurrentConnectionString, enumPersonListMode pMode, int? pSelGroup, bool pWithMobile)
        {
            // The context is created per call and is captured by the returned query, so it must
            // stay usable until the caller enumerates; wrapping it in a using block would make
            // later enumeration fail.
            var model = new CalbevanEntities(CurrentConnectionString);


            //در صورتی که لیست اشخاص از جدول اطلاعات اشخاص باشد
            if (pMode == enumPersonListMode.PersonInfo)
            {

                // Passing 0 as the group disables group filtering, and pWithMobile false keeps
                // rows with an empty mobile. GroupJoin followed by DefaultIfEmpty is a left outer
                // join: people with no saved-list row still appear with a missing SelectedGrpCode,
                // while a person with two saved-list rows appears twice. SitPrd 0 is titled no
                // balance, 1 debtor, and any other value creditor, so SitPrd 2 yields creditor.
                return model.PerInfs.
                Where(tt => tt.GrpCode == pSelGroup || pSelGroup == 0).
                Where(w => pWithMobile == false || w.Mobile != "").

                //پیوستن به لیست انتخاب شده ذخیره شده
                GroupJoin(model.SelectedList_Detail, t => t.code, sd => sd.Code, (t, sellist) => new { t, sellist }).
                SelectMany(g => g.sellist.DefaultIfEmpty(), (t, sel) => new Person
                {
                    Checked = false,
                    Code = t.t.code,
                    Name = t.t.Name,
                    LName = t.t.LName,
                    FullName = t.t.Name + " " + t.t.LName,
                    GrpCode = t.t.GrpCode,
                    Mobile = t.t.Mobile,
                    Birthday = t.t.BrthDay,
                    AccountStatus = t.t.SitPrd,
                    AccountStatusTitle = (t.t.SitPrd == 0) ? "بی حساب" : ((t.t.SitPrd == 1) ? "بدهکار" : "بستانکار"),
                    AccountRemain = t.t.RemainPrd,
                    SelectedGrpCode = sel.SL_Code
                });
            }


            //در صورتی که لیست اشخاص از جدول اعضا باشد
            if (pMode == enumPersonListMode.Members)
            {
                // This is an inner join, so a member without a MemberPersonals row is dropped and
                // one with several rows is repeated; pSelGroup is ignored here, a null mobile
                // becomes an empty string, and account fields are fixed at zero.
                return
                model.Members.
                Join(model.MemberPersonals, t => t.Code, m => m.MemberCode, (t, m) => new { t, m }).
                Where(w => pWithMobile == false || w.m.Mobile != "").
                Select(t => new Person
                {
                    Checked = false,
                    Code = t.t.Code,
                    Name = t.t.Name,
                    LName = t.t.Family,
                    FullName = t.t.Name + " " + t.t.Family,
                    GrpCode = (int?)t.t.GrpCode,
                    Mobile = t.m.Mobile ?? "",
                    Birthday = t.t.BirthDate,
                    AccountStatus = (byte)0,
                    AccountStatusTitle = "بی حساب",
                    AccountRemain = (decimal)0,
                    SelectedGrpCode = 0
                });
            }



            //در صورتی که لیست اشخاص از جدول کارکنان باشد
            if (pMode == enumPersonListMode.Staffs)
            {
                // pSelGroup is ignored and SelectedGrpCode is not set here, so it keeps Person's
                // default; the mobile is copied without null replacement.
                return
                model.Staffs.
                Where(w => pWithMobile == false || w.Mob != "").
                Select(t => new Person
                {
                    Checked = false,
                    Code = t.Code,
                    Name = t.Name,
                    LName = t.LastName,
                    FullName = t.Name + " " + t.LastName,
                    GrpCode = (int?)t.StaffGroup,
                    Mobile = t.Mob,
                    Birthday = t.BirthDate,
                    AccountStatus = (byte)0,
                    AccountStatusTitle = "بی حساب",
                    AccountRemain = (decimal)0
                });
            }



            //در صورتی که لیست اشخاص دفترچه باشد
            if (pMode == enumPersonListMode.Phonebook)
            {
                // Only this branch fills Tel and Address; the phonebook code is narrowed to int,
                // and group and birthday are fixed to 0 and an empty string.
                return
                model.Phonebooks.
                Where(w => pWithMobile == false || w.mobile != "").
                Select(t => new Person
                {
                    Checked = false,
                    Code = (int)t.code,
                    Name = t.fname,
                    LName = t.lname,
                    FullName = t.fname + " " + t.lname,
                    GrpCode = 0,
                    Mobile = t.mobile,
                    Birthday = "",
                    Tel = t.tel1,
                    Address = t.address1,
                    AccountStatus = (byte)0,
                    AccountStatusTitle = "بی حساب",
                    AccountRemain = (decimal)0
                });
            }


            // Any mode outside the four handled values yields null rather than an empty sequence,
            // so callers must check for null before enumerating.
            return null;
        }
    }
}
