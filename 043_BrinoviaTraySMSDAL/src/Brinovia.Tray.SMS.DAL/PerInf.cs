/*
 * Models person groups and people. A PerGrp has a code and a name and owns the PerInf rows in it.
 * Each PerInf holds one person's names, contact data, credit and balance figures, tax and
 * registration numbers, login fields, location, currency and pricing defaults, and audit stamps. A
 * PerInf points to its group through GrpCode and the PerGrp reference, and owns a collection of
 * Member rows.
 */
using System;
using System.Collections.Generic;

namespace Calbevan.Tray.Sms.DAL
{
    public class PerGrp
    {
        public PerGrp()
        {
            // Starts the person set empty so PerInf rows can be added without a null check; PerInf
            // does not override Equals, so the set only rejects the same instance twice.
            this.PerInfs = new HashSet<PerInf>();
        }
    
        public int code { get; set; }
        public string name { get; set; }
    
        public virtual ICollection<PerInf> PerInfs { get; set; }
    }
}

namespace Calbevan.Tray.Sms.DAL
{
    public class PerInf
    {
        public PerInf()
        {
            // Members likewise starts as an empty set.
            this.Members = new HashSet<Member>();
        }
    
        public int code { get; set; }
        public string Name { get; set; }
        public string LName { get; set; }
        /// <summary>
        /// Nullable, unlike PerGrp.code, so a person can carry no group code.
        /// </summary>
        public Nullable<int> GrpCode { get; set; }
        public string Identifier { get; set; }
        public string ComName { get; set; }
        public string Tel1 { get; set; }
        public string Tel2 { get; set; }
        public string Fax { get; set; }
        public string Mobile { get; set; }
        public string Addr1 { get; set; }
        public string Addr2 { get; set; }
        public string Email { get; set; }
        public string Comment { get; set; }
        public Nullable<decimal> Credit { get; set; }
        /// <summary>
        /// SitBgPrd is a non-nullable byte that defaults to 0, while the similar SitPrd is
        /// nullable.
        /// </summary>
        public byte SitBgPrd { get; set; }
        public Nullable<decimal> RemainBgPrd { get; set; }
        public Nullable<byte> SitPrd { get; set; }
        public Nullable<decimal> RemainPrd { get; set; }
        public Nullable<byte> Status { get; set; }
        public Nullable<decimal> mandeh_check { get; set; }
        public string fullname { get; set; }
        public Nullable<decimal> Percent { get; set; }
        public Nullable<int> VoucherCode { get; set; }
        public string LastPrintDate { get; set; }
        public string EconomicNo { get; set; }
        public string RegNo { get; set; }
        public string PostCode_High { get; set; }
        public string PostCode_Low { get; set; }
        public string UserName { get; set; }
        public string PASSWORD { get; set; }
        public string Prifix { get; set; }
        public string BrthDay { get; set; }
        public Nullable<int> DetailUniqueCode { get; set; }
        public Nullable<bool> IsLegal { get; set; }
        public Nullable<decimal> Off_Percent { get; set; }
        public Nullable<decimal> Percent_Driver { get; set; }
        public Nullable<int> CurrCode { get; set; }
        public Nullable<decimal> CurrRate { get; set; }
        public Nullable<int> CurrDefault { get; set; }
        public string tags { get; set; }
        public string Sh_meli { get; set; }
        public Nullable<int> Sell_DefaultCostLevel { get; set; }
        public Nullable<int> Buy_DefaultCostLevel { get; set; }
        public string Sh_h { get; set; }
        public Nullable<int> CityCode { get; set; }
        /// <summary>
        /// Coordinates are nullable decimals; null means no position was stored.
        /// </summary>
        public Nullable<decimal> longitude { get; set; }
        public Nullable<decimal> latitude { get; set; }
        public Nullable<int> VisitorCode { get; set; }
        /// <summary>
        /// Audit dates and times are strings, so ordering them is a text comparison unless callers
        /// parse them.
        /// </summary>
        public string CreatedTime { get; set; }
        public string CreatedDate { get; set; }
        public string ModifiedTime { get; set; }
        public string ModifiedDate { get; set; }
        public string UserCreated { get; set; }
        public string UserModified { get; set; }
        public Nullable<int> SubscriberId { get; set; }
        public Nullable<byte> MoadyType { get; set; }
    
        public virtual PerGrp PerGrp { get; set; }
        public virtual ICollection<Member> Members { get; set; }
    }
}
