/*
 * Reads operation types and reads or updates the SearchType row tied to one. The update and the
 * lookup build the same SearchType key from the operation type ID and the IsNew flag, so a row
 * written by one is the row read by the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calbevan.Tray.Sms.Common;

namespace Calbevan.Tray.Sms.DAL
{
    public partial class DataAccess
    {

        #region  GetOperatinTypes
        public static IEnumerable<OperatinType> GetOperatinTypes(string CurrentConnectionString)
        {
            CalbevanEntities cnt = new CalbevanEntities(CurrentConnectionString);
            // Only IDs strictly above 200 are returned, so 200 itself is excluded.
            var q = cnt.OperatinTypes.Where(sp => sp.OperationTypeID > 200);
            return (q);
        }
        #endregion

        #region UpdateSearchType
        public static bool UpdateSearchType(string CurrentConnectionString, int pOperationTypeId, bool pActive, int pDuration, string pDeviceType, string pText, bool IsNew)
        {
            bool returnvalue = false;
            // The key appends "02" when IsNew is true, otherwise "03", to the ID's digits, so 205
            // gives 20502 or 20503. Convert.ToInt32 throws OverflowException when the result
            // exceeds Int32, as 21474837 with "02" does.
            int searchtypeId = Convert.ToInt32(pOperationTypeId.ToString() + (IsNew ? "02" : "03"));

            using (CalbevanEntities cnt = new CalbevanEntities(CurrentConnectionString))
            {
                SearchType searchType = cnt.SearchTypes.Where(sp => sp.STID.Equals(searchtypeId)).FirstOrDefault();
                // A missing key changes nothing and returns false.
                if (searchType != null)
                {
                    searchType.Active = pActive;
                    searchType.Duration = pDuration;
                    searchType.DeviceType = pDeviceType;
                    searchType.Text = pText;
                    cnt.SaveChanges();
                    returnvalue = true;
                }
            }
            return returnvalue;
        }
        #endregion

        #region GetSearchType
        public static SearchType GetSearchType(string CurrentConnectionString, int pOperatinTypeId, bool IsNew)
        {
            SearchType returnvalue = null;
            int searchtypeId = Convert.ToInt32(pOperatinTypeId.ToString() + (IsNew ? "02" : "03"));
            using (CalbevanEntities cnt = new CalbevanEntities(CurrentConnectionString))
            {
                // Returns null when no row has the key.
                var p = cnt.SearchTypes.Where(sp => sp.STID.Equals(searchtypeId)).FirstOrDefault();
                if (p != null)
                {
                    returnvalue = p;
                }
            }
            return returnvalue;
        }

        #endregion
    }
}
