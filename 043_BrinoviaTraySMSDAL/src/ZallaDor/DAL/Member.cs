/*
 * A member entity keyed by Code, which is configured explicitly in CalbevanEntities. It has an
 * optional PerInf through the nullable PerInfCode and an optional MemberPersonal row that shares
 * its key.
 */
namespace Calbevan.Tray.Sms.DAL
{
    using System;
    
    public class Member
    {
        public int Code { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }
        public string FatherName { get; set; }
        public string NationalId { get; set; }
        public string IdNum { get; set; }
        public string BirthDate { get; set; }
        public string Export { get; set; }
        public Nullable<bool> Marriage { get; set; }
        public string CreditDate { get; set; }
        public byte[] Pic { get; set; }
        public byte[] SignPic { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// GrpCode is a plain int here; the GrpCode relationship configured in the context belongs
        /// to PerInf, not to Member.
        /// </summary>
        public int GrpCode { get; set; }
        public Nullable<bool> Sex { get; set; }
        public Nullable<int> PerInfCode { get; set; }
    
        public virtual PerInf PerInf { get; set; }
        public virtual MemberPersonal MemberPersonal { get; set; }
    }
}
