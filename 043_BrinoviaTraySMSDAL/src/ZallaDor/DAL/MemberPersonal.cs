/*
 * A one-to-zero-or-one extension of Member that holds contact and work details in a separate
 * table.
 */
namespace Calbevan.Tray.Sms.DAL
{
    using System;
    
    public class MemberPersonal
    {
        /// <summary>
        /// This is both the key and the foreign key to Member, so it must equal an existing
        /// Member's Code, and each member has at most one MemberPersonal row.
        /// </summary>
        public int MemberCode { get; set; }
        public string PostCode { get; set; }
        public string Nationality { get; set; }
        public Nullable<short> Degree { get; set; }
        public string HomeTel { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string HomeAddr { get; set; }
        public string CoName { get; set; }
        public string Profession { get; set; }
        public string Precedence { get; set; }
        public Nullable<short> Type { get; set; }
        public Nullable<int> PersonnelCount { get; set; }
        public Nullable<int> InsuranceCount { get; set; }
        public string WorkAddr { get; set; }
        public string WorkTel { get; set; }
        public string EtehadiyeNu { get; set; }
        public string ParvaneNu { get; set; }
        public string AccountNu { get; set; }
    
        public virtual Member Member { get; set; }
    }
}
