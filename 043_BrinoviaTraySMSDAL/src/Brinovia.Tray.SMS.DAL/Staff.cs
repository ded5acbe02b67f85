/*
 * Holds one staff record: identity and employment codes, personal details, department and bank
 * fields, contact data, picture and fingerprint bytes, and creation and modification stamps. It is
 * a plain property bag with no logic or relations.
 */
namespace Calbevan.Tray.Sms.DAL
{
    public class Staff
    {
        /// <summary>
        /// Code and StaffGroup are non-nullable ints, so an unset record reads 0 for both rather
        /// than null.
        /// </summary>
        public int Code { get; set; }
        public int StaffGroup { get; set; }

        public string PersonnelCode { get; set; }
        public string InsuranceNumber { get; set; }
        public string CardNumber { get; set; }
        public string NationalID { get; set; }

        public bool Sex{ get; set; }
        public string FatherName { get; set; }
        public string IDNumber { get; set; }
        public string BirthDate { get; set; }
        public string BirthPlace { get; set; }

        public string Department { get; set; }
        public byte? Degree { get; set; }
        public string Major { get; set; }
        public byte? Military { get; set; }
        public bool IsMarried { get; set; }
        /// <summary>
        /// Picture and FingerPrint are raw byte arrays; this type neither checks nor converts them,
        /// and either may be null.
        /// </summary>
        public byte[] Picture { get; set; }
        public byte[] FingerPrint { get; set; }
        public string AccountNumber { get; set; }
        public string BankTitle { get; set; }

        public string CoDate { get; set; }
        public string Job { get; set; }
        public string Comment { get; set; }

        public string Name { get; set; }
        public string LastName { get; set; }
        public string Tel1 { get; set; }
        public string Tel2 { get; set; }
        public string Fax { get; set; }
        public string Mob { get; set; }
        public string Add1 { get; set; }
        public string Add2 { get; set; }
        public string Email { get; set; }
        public string LeaveDate { get; set; }
        public int? Employment { get; set; }
        public string PostCode { get; set; }
        public int? Category { get; set; }
        public int? FiscalExemption { get; set; }
        public int? National { get; set; }
        public int? Insurance { get; set; }
        public string IssuePlace { get; set; }
        /// <summary>
        /// Creation and modification stamps, like BirthDate, CoDate and LeaveDate, are strings, so
        /// ordering or comparing them is a text comparison unless callers parse them.
        /// </summary>
        public string CreatedTime { get; set; }
        public string CreatedDate { get; set; }
        public string ModifiedTime { get; set; }
        public string ModifiedDate { get; set; }
        public string UserCreated { get; set; }
        public string UserModified { get; set; }
    }
}
