/*
 * Holds a person's code, names, group codes, contact details and account status, and defines
 * equality by mobile number alone, so hash-based collections treat people with the same normalized
 * mobile as one.
 */
using System;
using Calbevan.Tray.Sms.Common;

namespace Calbevan.Tray.Sms.DAL
{
    public   class Person : IEquatable<Person>
    {
        public bool Checked { get; set; }
        public int Code { get; set; }
        public string Name { get; set; }
        public string LName { get; set; }
        public string FullName { get; set; }

        public int? GrpCode { get; set; }
        public int? SelectedGrpCode { get; set; }

        public string Mobile { get; set; }
        public string Tel { get; set; }
        public string Address { get; set; }
        public string Birthday { get; set; }

        public byte? AccountStatus { get; set; }
        public string AccountStatusTitle { get; set; }
        public decimal? AccountRemain { get; set; }

        #region IEquatable<Person> Members

        /// <summary>
        /// Two people are equal when their mobiles normalize to the same string through
        /// CommonFunc.NormalMobileNumber, whatever their Code and names; for example, a
        /// HashSet&lt;Person&gt; or Distinct() keeps only the first of two entries sharing a
        /// number. The other person must be non-null, since its Mobile is read directly.
        /// </summary>
        public bool Equals(Person other)
        {
            if (CommonFunc.NormalMobileNumber( other.Mobile)== CommonFunc.NormalMobileNumber(Mobile))
                return true;
            else
                return false;
        }

        #endregion

        /// <summary>
        /// Hashes the same normalized mobile that Equals compares, so equal people land in one
        /// bucket; changing Mobile while the object sits in a hash set strands it under its old
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hCode = CommonFunc.NormalMobileNumber(Mobile).GetHashCode();
            return hCode;
        }

    }
}
