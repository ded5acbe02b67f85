/*
 * Data-access helpers for SMS matches: they test whether a text is an option of a match starting
 * in the current Persian week, look an incoming message up through a stored procedure, store
 * participants, and report the winner count, the correct option and the most sent answer. Each
 * method opens its own CalbevanEntities context on the current connection string and disposes it
 * before returning, so no state is shared between calls and they can run in any order.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Data.Entity;
using System.Globalization;
using Sms.Common;

namespace Sms.DAL
{
    public partial class DataAccess
    {
        #region SMS Match

        #region check exist Answer
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckExistAnswerOfMatch(int pSmsMatchId, string TextNumber)
        {
            bool isnull;

            using (CalbevanEntities db = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Selects the parent match of every option of this match whose text equals
                // TextNumber; the list is materialised here so the calendar filter below runs in
                // memory.
                var query = (from q in db.SMSSelectionMatches
                             where q.MatchID == pSmsMatchId &&
                             q.Text == TextNumber
                             select q.SMSMatch).ToList();

                isnull = query.Count == 0;

                if (isnull)
                {
                    return false;
                }

                PersianCalendar persian = new PersianCalendar();
                // StartDate is converted with ShamsiToMiladi and kept only if its Persian week
                // number (first full week, weeks starting on Sunday) equals today's week number.
                query = query.Where(a => persian.GetWeekOfYear(DateTime.Now.Date, CalendarWeekRule.FirstFullWeek, DayOfWeek.Sunday) == persian.GetWeekOfYear(a.StartDate.ShamsiToMiladi(), CalendarWeekRule.FirstFullWeek, DayOfWeek.Sunday)).ToList();

                if (query.Count == 0)
                {
                    return false;
                }
            }

            return true;
        }


        #endregion
        #region CompareSMSTextWithMatch
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CompareSMSTextWithMatch_Result ExistTrueMatch(string pReceiveMessage, string pMobile)
        {
            string aDate = "";

            // The date is formatted by DateTime.ToString with the current culture and passed as a
            // string, so the stored procedure receives whatever format that culture gives.
            aDate = DateTime.Now.Date.ToString();

            using (CalbevanEntities db = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Returns the first row the stored procedure yields, or null when it yields none.
                return db.CompareSMSTextWithMatch(pReceiveMessage, aDate, pMobile).FirstOrDefault();
            }


        }
        #endregion
        #region insert SmsMatchParticipant
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InsertSMSMatchParticipant(int pSmsMatchId,
                                                string pMobileNum,
                                                string pReceiveDate,
                                                string pReceiveMessage)
        {
            int id = -1;
            int returnID;
            using (CalbevanEntities db = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // New participants always start with Winner set to false.
                SMSMatchParticipant smsMatch = new SMSMatchParticipant();

                smsMatch.MatchID = pSmsMatchId;
                smsMatch.MobileNumber = pMobileNum;
                smsMatch.Date = pReceiveDate;
                smsMatch.Text = pReceiveMessage;
                smsMatch.Winner = false;


                db.SMSMatchParticipants.Add(smsMatch);
                db.SaveChanges();
                // The ID is read after SaveChanges so that it holds the key the database generated
                // for the inserted row.
                id = smsMatch.ID;
            }
            returnID = id;

            return returnID;
        }
        #endregion

        #region GetCountOfMatchWinner
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetCountOfMatchWinner(int pSmsMatchId)
        {
            using (CalbevanEntities db = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                int myreturn;
                // Winner is compared with a nullable true, so rows whose Winner is null or false
                // are not counted.
                var Count = (from p in db.SMSMatchParticipants
                             where p.MatchID == pSmsMatchId
                             && p.Winner ==
                             (bool?)true
                             select p).Count();
                myreturn = Count;
                return myreturn;

            }

        }
        #endregion

        #region GetCorrectAnswerOfMatch
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCorrectAnswerOfMatch(int pSmsMatchId)
        {
            string correctAnswer = "";
            using (CalbevanEntities db = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Returns the text of the first option marked Correct; if none is marked the
                // result is null, and which one comes back when several are marked is not fixed by
                // any ordering.
                string smsSMatch = (from s in db.SMSSelectionMatches
                                    where s.Correct == true
                                    && s.MatchID == pSmsMatchId
                                    select s.Text).FirstOrDefault();
                correctAnswer = smsSMatch;
            }

            return correctAnswer;

        }
        #endregion
        #region GetAboveAnswerOfMatch
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAboveAnswerOfMatch(int pSmsMatchId)
        {

            using (CalbevanEntities db = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Groups the participants' texts and orders the groups by size, so the most sent
                // text wins; for example texts 2, 2 and 3 give 2, and ties have no fixed order.
                var maxAnswer = (from p1 in db.SMSMatchParticipants
                                 where p1.MatchID == pSmsMatchId
                                 group p1 by p1.Text into g
                                 select new { Text = g.Key, MyCount = g.Count() }).OrderByDescending(m => m.MyCount).FirstOrDefault();
                // A match with no participants yields no group, so null is returned.
                if (maxAnswer == null)
                {
                    return null;
                }
                return maxAnswer.Text;
            }
        }
        #endregion


        #endregion
    }
}
