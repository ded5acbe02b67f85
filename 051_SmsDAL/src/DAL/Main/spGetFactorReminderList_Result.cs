/*
 * Carries one record as settable auto-properties with no validation or computed members. Nothing
 * ties fields such as Name, LName and Prifix together, so any combining of them is left to the
 * code that reads the object.
 */
namespace Sms.DAL
{
    public class spGetFactorReminderList_Result
    {
        public string FactorText
        {
            get;

            set;
        }

        public string DeviceType
        {
            get;
            set;
        }

        public int code
        {
            get;
            set;
        }

        public string Mobile
        {
            get;
            set;
        }

        public int PerInfCode
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string LName
        {
            get;
            set;
        }

        public string Prifix
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, as are mablagh_factor and takhfif, so an absent value stays null and callers
        /// must handle that case instead of assuming zero.
        /// </summary>
        public decimal? RemainPrd
        {
            get;
            set;
        }

        public string AccStatus
        {
            get;
            set;
        }

        /// <summary>
        /// Non-nullable, so an unset FactCode reads as 0, which cannot be told apart from a real
        /// zero.
        /// </summary>
        public int FactCode
        {
            get;
            set;
        }

        public string tarikhvosoul
        {
            get;
            set;
        }

        public decimal? mablagh_factor
        {
            get;
            set;
        }

        public string tarikh
        {
            get;
            set;
        }

        public decimal? takhfif
        {
            get;
            set;
        }

        public string noetasviye
        {
            get;
            set;
        }

        public string tavasot
        {
            get;
            set;
        }

        public string sharh
        {
            get;
            set;
        }

        public string RefrenceID
        {
            get;
            set;
        }
    }
}
