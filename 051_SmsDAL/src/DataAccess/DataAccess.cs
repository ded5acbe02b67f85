/*
 * Loads people from one of four sources chosen by the mode and turns each row into the same Person
 * shape. The sources are the PerInf table, members joined with their personal details, staff, and
 * phone book entries. Every branch opens its own entity context from the current connection string
 * and, when withMobile is true, drops rows whose mobile is an empty string. Fields a source does
 * not have are filled with fixed defaults, and a mode that matches none of the four branches
 * returns null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Sms.Common;

namespace Sms.DAL
{
    public partial class DataAccess
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Person> GetPersonList(enumPersonListMode pMode, int? pSelGroup = 0, bool withMobile = true)
        {
            bool pWithMobile = withMobile; // the phone book asks for (mode, withMobile:), the person list for all three
            // The context lives only for this call, so each branch must run its query with ToList
            // inside this using block; a query left unenumerated would outlive the context it
            // depends on.
            using (var db = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                if (pMode == enumPersonListMode.PerInf)
                {
                    // A pSelGroup of 0, the default, switches the group filter off so every group
                    // is returned; any other value keeps only rows with that GrpCode. The left
                    // join against SelectedList_Detail keeps people with no matching row and
                    // repeats a person once for each matching row.
                    var perinf = from u1 in (from u2 in db.PerInfs where u2.GrpCode == pSelGroup || pSelGroup == 0 where pWithMobile == false || u2.Mobile != "" select u2)
                                 join u3 in db.SelectedList_Detail on u1.code equals u3.Code into u4
                                 from u5 in u4.DefaultIfEmpty()
                                 select new Person()
                                            {
                                                // Every row starts unchecked. For the status title,
                                                // SitPrd values 0 and 1 both get the first title and
                                                // any other value gets the second.
                                                Checked = false,
                                                Code = u1.code,
                                                Name = u1.Name,
                                                LName = u1.LName,
                                                FullName = u1.Name + " " + u1.LName,
                                                GrpCode = u1.GrpCode,
                                                Mobile = u1.Mobile,
                                                Birthday = u1.BrthDay,
                                                AccountStatus = u1.SitPrd,
                                                AccountRemain = u1.RemainPrd,
                                                AccountStatusTitle = u1.SitPrd == 0 ? "فعال" : u1.SitPrd == 1 ? "فعال" : "منقضی شده",
                                                SelectedGrpCode = u5.SL_Code
                                            };
                    // Materialises the query while the context is still open.
                    return perinf.ToList();
                }
                else if (pMode == enumPersonListMode.Member)
                {
                    // The inner join drops members that have no MemberPersonals row, and a member
                    // with several personal rows appears once per row. The mobile filter checks
                    // the personal row, not the member.
                    var member = from u1 in (from x in db.Members
                                             join u2 in db.MemberPersonals on x.Code equals u2.MemberCode
                                             where pWithMobile == false || u2.Mobile != "" 
                                             select new { p = x, m = u2 })
                                 select new Person()
                                 {
                                     // Members carry no account data here, so status, remaining
                                     // and selected group are all fixed at 0 with the first title.
                                     // A null mobile becomes an empty string.
                                     Checked = false,
                                     Code = u1.p.Code,
                                     Name = u1.p.Name,
                                     LName = u1.p.Family,
                                     FullName = u1.p.Name + " " + u1.p.Family,
                                     GrpCode = u1.p.GrpCode,
                                     Mobile = u1.m.Mobile ?? "",
                                     Birthday = u1.p.BirthDate,
                                     AccountStatus = 0,
                                     AccountStatusTitle = "فعال",
                                     AccountRemain = 0,
                                     SelectedGrpCode = 0
                                 };
                    return member.ToList();
                }
                else if (pMode == enumPersonListMode.Staff)
                {
                    // pSelGroup is only used in the PerInf branch, so staff from every group are
                    // returned.
                    var staff = from u1 in (from u2 in db.Staffs where pWithMobile == false || u2.Mob != "" select u2)
                                select new Person()
                                {
                                    // SelectedGrpCode is not assigned in this branch, so it keeps
                                    // the Person default.
                                    Checked = false,
                                    Code = u1.Code,
                                    Name = u1.Name,
                                    LName = u1.LastName,
                                    FullName = u1.Name + " " + u1.LastName,
                                    GrpCode = u1.StaffGroup,
                                    Mobile = u1.Mob,
                                    Birthday = u1.BirthDate,
                                    AccountStatus = 0,
                                    AccountStatusTitle = "فعال",
                                    AccountRemain = 0
                                };
                    return staff.ToList();
                }
                else if (pMode == enumPersonListMode.Phonebook)
                {
                    var phonebook = from u1 in (from u2 in db.Phonebooks where pWithMobile == false || u2.mobile != "" select u2)
                                    select new Person()
                                    {
                                        // code is cast to int to fit Person.Code. Phone book rows
                                        // have no group or birthday, so these get 0 and an empty
                                        // string. Tel and Address are filled only in this branch.
                                        Checked = false,
                                        Code = (int)u1.code,
                                        Name = u1.fname,
                                        LName = u1.lname,
                                        FullName = u1.fname + " " + u1.lname,
                                        GrpCode = 0,
                                        Mobile = u1.mobile,
                                        Birthday = "",
                                        Tel = u1.tel1,
                                        Address = u1.address1,
                                        AccountStatus = 0,
                                        AccountStatusTitle = "فعال",
                                        AccountRemain = 0
                                    };
                    return phonebook.ToList();
                }
                // Reached only when pMode matches none of the four branches, so callers must
                // handle null.
                return null;
            }
        }

        
    }
}
