/*
 * Inserts one SentSMS row for a message that has already been received, using a short-lived entity
 * context.
 */
using System.Data.SqlClient;
using Calbevan.Tray.Sms.Common;
using Calbevan.Loger;
using System.Data.Entity.Core.Objects;

namespace Calbevan.Tray.Sms.DAL
{
    public partial class DataAccess
    {

        public static int InsertRequestMessage(string CurrentConnectionString, int pReceiveId
            , string pSenttime, string pResponse ,string pType)
        {
            int output = -1;
            using (var entities = new CalbevanEntities(CurrentConnectionString))
            {
                var S = new SentSM();
                S.RecivedSMSID = pReceiveId;
                S.Senttime = pSenttime;
                S.Typerequest = pType;
                S.Response = pResponse;
                entities.SentSMS.Add(S);
                entities.SaveChanges();
                // SentSMS is keyed by RecivedSMSID, so the value returned is the pReceiveId passed
                // in. If SaveChanges fails, including on a second insert for the same id, it
                // throws instead of returning -1.
                output = (int)S.RecivedSMSID;
            }
            return output;
        }

        static string section = "DataAccess";
    }
}
