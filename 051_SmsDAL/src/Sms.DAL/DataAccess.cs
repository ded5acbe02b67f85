/*
 * Three static lookups, each opening its own entity context from the current connection string and
 * disposing it before returning. One reads the first application info value. The other two find a
 * person record, either by the last ten characters of a mobile number or by user name regardless
 * of case.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web;
using Calbevan.Loger;
using Newtonsoft.Json;
using System.Dynamic;
using System.Security.Cryptography.X509Certificates;
using Calbevan.Telegram.Core;
using Sms.Common;
using Telegram.Td.Api;
using Telegram.Td;
using AuthorizationState = Telegram.Td.Api.AuthorizationState;
using System.Security.Cryptography;
using System.Data.Entity.Core.Objects.DataClasses;

namespace Sms.DAL
{
    public partial class DataAccess
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetApplicationInfo()
        {
            string GetApplicationInfo = "";
            using (CalbevanEntities Sub = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // An empty table gives null here, replacing the empty-string initial value.
                GetApplicationInfo = Sub.ApplicationInfoes.Select(x => x.Value).FirstOrDefault();
            }
            return GetApplicationInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PerInf ExistPersonWithMobile(string pMobile)
        {
            PerInf PerInf = null;
            // Inputs shorter than ten characters skip the query and return null. The &&
            // short-circuits, so Substring never runs with a negative start.
            bool Valid = (pMobile.Length - 10) >= 0 && (pMobile.Substring(pMobile.Length - 10, 10) == (pMobile.Length >= 10 ? pMobile.Substring(pMobile.Length - 10, 10) : pMobile));
            if (Valid)
            {
                using (CalbevanEntities W = new CalbevanEntities(Settings.Default.CurrentConnectionString))
                {
                    // Comparing only the last ten characters lets "+989121234567" and
                    // "09121234567" both match as "9121234567".
                    PerInf = W.PerInfs.Where(s => s.Mobile.Substring(s.Mobile.Length - 10, 10) == pMobile.Substring(pMobile.Length - 10, 10)).FirstOrDefault();
                    return PerInf;
                }
            }
            return PerInf;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PerInf ExistPersonWithUserName(string pUserName)
        {
            PerInf PerInf = null;

            using (CalbevanEntities W = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Uppercasing both sides lets "Admin" match "ADMIN". The method returns null when
                // no record matches.
                PerInf = W.PerInfs.Where(s => s.UserName.ToUpper() == pUserName.ToUpper()).FirstOrDefault();
                return PerInf;
            }
        }
    }
}
