/*
 * Reads and writes SMS replies, each linked to a received message. GetRequestMessageList turns its
 * Gregorian bounds into Shamsi strings, filters sent replies by their received message's date, and
 * adds the sender's name from PerInfs when one matches. InsertRequestMessage stores one reply row.
 * Each call opens and disposes its own context built from the current connection string.
 */
#pragma warning disable 1591

namespace Sms.DAL
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Calbevan.Loger;
    using Sms.Common;

    public partial class DataAccess
    {
        public static List<RequestMessage> GetRequestMessageList(DateTime pFromDate, DateTime pToDate)
        {
            // The bounds are converted because Reciveddate is a Shamsi string and the range test
            // is a string CompareTo, inclusive at both ends.
            string PersianFromDate = CommonFunc.MiladiToShamsi(pFromDate);
            string PersianToDate = CommonFunc.MiladiToShamsi(pToDate);
            using (var calbevanEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Rows whose received message has an empty Reciveddate are left out. The join with
                // DefaultIfEmpty keeps messages whose PersonID matches no PerInfs code, for
                // example a null PersonID; Name and LName then come back null.
                IQueryable<RequestMessage> requestEntityQuery =
                    from sentsms in calbevanEntities.SentSMS
                    where
                        (
                        sentsms.RecivedSM.Reciveddate != "" &&
                        sentsms.RecivedSM.Reciveddate.CompareTo(PersianFromDate) >= 0) || pFromDate.Equals(null)
                        where
                        (
                        sentsms.RecivedSM.Reciveddate != "" &&
                        sentsms.RecivedSM.Reciveddate.CompareTo(PersianToDate) <= 0) || pToDate.Equals(null)
                        join per in calbevanEntities.PerInfs on sentsms.RecivedSM.PersonID equals (int?)per.code into leftjoin
                        from person in leftjoin.DefaultIfEmpty()
                        select new RequestMessage
                        {
                            RecivedSMSID = sentsms.RecivedSMSID,
                            PersonID = sentsms.RecivedSM.PersonID,
                            Name = person.Name,
                            LName = person.LName,
                            Mobile = sentsms.RecivedSM.Mobilenum,
                            Reciveddate = sentsms.RecivedSM.Reciveddate,
                            Recivedtime = sentsms.RecivedSM.Recivedtime,
                            RecivedMessage = sentsms.RecivedSM.Textmessage,
                            RequestType = sentsms.Typerequest,
                            Senttime = sentsms.Senttime,
                            SentMessage = sentsms.Response
                        };
                // ToList runs the query while the context is still open; a deferred query returned
                // from here would run only after the using block disposed it.
                return requestEntityQuery.ToList();
            }
        }

        /// <summary>
        /// ذخیره کردن پیام ارسال شده
        /// </summary>
        /// <param name="pReceiveId">کد پیام دریافت شده</param>
        /// <param name="pSenttime">زمان ارسال پیام</param>
        /// <param name="pResponse">متن ارسال شده</param>
        /// <param name="pType">نوع ارسال پیام</param>
        /// <returns>عدد ثبت شده</returns>
        public static int InsertRequestMessage(int pReceiveId, string pSenttime, string pResponse, string pType)
        {
            int rc = -1;
            using (var calbevanEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Only the link to the received message, the send time, the type and the reply
                // text are set on the new row.
                SentSM sentSM = new SentSM();
                sentSM.RecivedSMSID = pReceiveId;
                sentSM.Senttime = pSenttime;
                sentSM.Typerequest = pType;
                sentSM.Response = pResponse;
                calbevanEntities.SentSMS.Add(sentSM);
                calbevanEntities.SaveChanges();
                // The id is read back from the entity after SaveChanges has written the row.
                rc = sentSM.RecivedSMSID;
            }
            return rc;
        }
    }
}

#pragma warning restore 1591
