/*
 * Lists sent SMS replies whose received message falls in a date range, joined with person details.
 * Both bounds go through CommonFunc.MiladiToShamsi and are compared as strings against
 * Reciveddate, then each row is flattened into a RequestMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calbevan.Tray.Sms.Common;

namespace Calbevan.Tray.Sms.DAL
{
    public partial class DataAccess
    {
        #region GetRequestMessageList

        public static IEnumerable<RequestMessage> GetRequestMessageList(string CurrentConnectionString, DateTime pFromDate, DateTime pToDate)
        {
            string PersianFromDate = CommonFunc.MiladiToShamsi(pFromDate);
            string PersianToDate = CommonFunc.MiladiToShamsi(pToDate);
            CalbevanEntities cnt = new CalbevanEntities(CurrentConnectionString);
            // Both bounds are inclusive and compared as strings, so the order matches dates only
            // if both sides share one fixed-width format. Rows with an empty Reciveddate are
            // dropped, and the left join keeps messages whose PersonID has no PerInfs code.
            var q =
                from sp in cnt.SentSMS.Where(s => s.RecivedSM.Reciveddate != "" && s.RecivedSM.Reciveddate.CompareTo(PersianFromDate) >= 0 || pFromDate.Equals(null))
                          .Where(s => s.RecivedSM.Reciveddate != "" && s.RecivedSM.Reciveddate.CompareTo(PersianToDate) <= 0 || pToDate.Equals(null))
                join leftjoin in cnt.PerInfs on sp.RecivedSM.PersonID equals leftjoin.code into leftjoinTemp
                from l in leftjoinTemp.DefaultIfEmpty()

                select new RequestMessage() { RecivedSMSID = sp.RecivedSMSID, PersonID = sp.RecivedSM.PersonID, Name = l.Name, LName = l.LName, Mobile = sp.RecivedSM.Mobilenum, Reciveddate = sp.RecivedSM.Reciveddate, Recivedtime = sp.RecivedSM.Recivedtime, RecivedMessage = sp.RecivedSM.Textmessage, RequestType = sp.Typerequest, Senttime = sp.Senttime, SentMessage = sp.Response };
            return (q);
        }

        #endregion
    }
}
