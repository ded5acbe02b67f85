/*
 * Holds a member's contact, address and work details as plain settable properties, with a virtual
 * Member reference back to the owning record.
 */
using System;

namespace Sms.DAL
{
    public class MemberPersonal
    {
        /// <summary>
        /// A non-nullable int, so it reads 0 until set, and nothing in this class keeps it in step
        /// with Member.Code.
        /// </summary>
        public int MemberCode { get; set; }
        public string PostCode { get; set; }
        public string Nationality { get; set; }
        public short? Degree { get; set; }
        public string HomeTel { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string HomeAddr { get; set; }
        public string CoName { get; set; }
        public string Profession { get; set; }
        public string Precedence { get; set; }
        public short? Type { get; set; }
        public int? PersonnelCount { get; set; }
        public int? InsuranceCount { get; set; }
        public string WorkAddr { get; set; }
        public string WorkTel { get; set; }
        public string EtehadiyeNu { get; set; }
        public string ParvaneNu { get; set; }
        public string AccountNu { get; set; }

        public virtual Member Member { get; set; }
    }
}
