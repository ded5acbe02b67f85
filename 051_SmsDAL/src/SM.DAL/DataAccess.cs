/*
 * Static data-access methods for SMS matches, their participants, mobile lists and answer options.
 * Each call creates its own CalbevanEntities context from
 * Settings.Default.CurrentConnectionString, does one lookup or insert plus one SaveChanges, and
 * disposes the context in a finally block. No context or state is shared between calls, so every
 * method commits on its own and nothing groups several calls into one unit. Inserts hand back the
 * new row's ID, while updates and deletes hand back a bool. Mobile-list and answer rows point to a
 * match through MatchID, so the ID returned by InsertSmsMatch is what the child insert and delete
 * methods expect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sms.Common;
using System.Runtime.CompilerServices;

namespace Sms.DAL
{
    public partial class DataAccess
    {
        #region Match
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool UpdateWinnerOfMatch(Int32 pSMSMatchParticipantId)
        {

            // Stays false when no participant row has the given ID, which lets callers tell a
            // missing row from a saved update.
            bool result = false;
                CalbevanEntities entity = new CalbevanEntities(Settings.Default.CurrentConnectionString);
                try
                {
                    // FirstOrDefault yields null rather than throwing when the ID is absent, which
                    // is what the null check below relies on.
                    SMSMatchParticipant smsMatch = (from p in entity.SMSMatchParticipants
                                                    where p.ID == pSMSMatchParticipantId
                                                    select p).FirstOrDefault();

                    if (smsMatch != null)
                    {
                        result = true;
                        // Only this one participant is flagged; other participants' Winner values
                        // are left untouched, so calling this for several IDs marks each of them
                        // as a winner.
                        smsMatch.Winner = true;
                        entity.SaveChanges();

                    }
                }
                finally
                {
                    // Disposal runs whether or not the query or SaveChanges throws; any exception
                    // is not caught here and reaches the caller after the context is released.
                    if (entity != null)
                        entity.Dispose();

                }
                
                return result;

        }
        #endregion

        
        #region AddNew SMS Match

        /// <summary>
        /// Add a new SMSMatch
        /// </summary>
        /// <returns>-1 خطا در درج
        /// 0 &lt; ID ر
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InsertSmsMatch(Byte pType,
            String pQuestion,
            String pStartDate,
            String pEndDate,
            Byte pLotteryTime,
            Byte pLotteryMode,
            Byte pLotteryType,
            Int32 pPercent,
            Int32 pNumberOfWinner,
            String pTextForWinner,
            String pAnswerText,
            Boolean pRepeatPoll,
            Boolean pOnlineService,
            String pDeviceType)
        {
            // Initial value of the returned ID; it is replaced by the new row's ID once
            // SaveChanges completes.
            int result = -1;
                CalbevanEntities entity = new CalbevanEntities(Settings.Default.CurrentConnectionString);
                try
                {
                    SMSMatch smsmatch = new SMSMatch();
                    smsmatch.Type = pType;
                    smsmatch.Question = pQuestion;
                    // Start and end dates are stored as the strings given, with no parsing or
                    // ordering check in this method.
                    smsmatch.StartDate = pStartDate;
                    smsmatch.EndDate = pEndDate;
                    smsmatch.LotteryTime = pLotteryTime;
                    smsmatch.LotteryMode = pLotteryMode;
                    smsmatch.LotteryType = pLotteryType;
                    // The entity property spelled Precent is the one that receives pPercent.
                    smsmatch.Precent = pPercent;
                    smsmatch.NumberOfWinner = pNumberOfWinner;
                    smsmatch.SMSTextForWinner = pTextForWinner;
                    smsmatch.AnswerSMSText = pAnswerText;
                    smsmatch.RepeatPoll = pRepeatPoll;
                    smsmatch.OnlineService = pOnlineService;
                    smsmatch.DeviceType = pDeviceType;


                    // Add only stages the row; nothing is written to the database until
                    // SaveChanges on the next line.
                    entity.SMSMatches.Add(smsmatch);
                    entity.SaveChanges();
                    // The ID is read after SaveChanges because that is when Entity Framework fills
                    // in a store-generated key on the tracked entity.
                    result = smsmatch.ID;
                }
                finally
                {
                    if (entity != null)
                        entity.Dispose();
                }
                
                return result;
        }
        #endregion

        #region Update SMSMatch
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Boolean UpdateSmsMatch(Int32 pSmsMatchId,
            Byte pType,
            String pQuestion,
            String pStartDate,
            String pEndDate,
            Byte pLotteryTime,
            Byte pLotteryMode,
            Byte pLotteryType,
            Int32 pPercent,
            Int32 pNumberOfWinner,
            String pTextForWinner,
            String pAnswerText,
            Boolean pRepeatPoll,
            Boolean pOnlineService,
            String pDeviceType)
        {
            // Remains false when no match has pSmsMatchId, and in that case no fields are written.
            bool result = false;
                CalbevanEntities entity = new CalbevanEntities(Settings.Default.CurrentConnectionString);
                try
                {
                    SMSMatch smsmatch = (from p in entity.SMSMatches
                                         where p.ID == pSmsMatchId
                                         select p).FirstOrDefault();

                    // Every column below is overwritten, so a caller changing one field must still
                    // pass the current values of all the others.
                    if (smsmatch != null)
                    {
                        result = true;
                        smsmatch.Type = pType;
                        smsmatch.Question = pQuestion;
                        smsmatch.StartDate = pStartDate;
                        smsmatch.EndDate = pEndDate;
                        smsmatch.LotteryTime = pLotteryTime;
                        smsmatch.LotteryMode = pLotteryMode;
                        smsmatch.LotteryType = pLotteryType;
                        smsmatch.Precent = pPercent;
                        smsmatch.NumberOfWinner = pNumberOfWinner;
                        smsmatch.SMSTextForWinner = pTextForWinner;
                        smsmatch.AnswerSMSText = pAnswerText;
                        smsmatch.RepeatPoll = pRepeatPoll;
                        smsmatch.OnlineService = pOnlineService;
                        smsmatch.DeviceType = pDeviceType;

                        // A single SaveChanges writes all the assigned fields together for the
                        // tracked match.
                        entity.SaveChanges();
                    }
                }
                finally
                {
                    if (entity != null)
                        entity.Dispose();

                }
                
                return result;
        }
        #endregion

        #region AddNew SMS Match List MobileList

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InsertSmsMatchMobileList(Int32 pSmsMatchId, Byte pType, String pMobile, Int32 pPersonId)
        {
            // Replaced by the new list row's ID after a successful save.
            int result = -1;
                CalbevanEntities entity = new CalbevanEntities(Settings.Default.CurrentConnectionString);
                try
                {
                    SMSMatchList SMSMatchList = new SMSMatchList();
                    SMSMatchList.MatchID = pSmsMatchId;
                    SMSMatchList.Type = pType;
                    SMSMatchList.MobileNumber = pMobile;
                    // PersonID is assigned only for a positive pPersonId; with zero or a negative
                    // value it is left as the entity created it, so only the mobile number
                    // identifies the entry.
                    if (pPersonId >0)
                    SMSMatchList.PersonID = pPersonId;

                    entity.SMSMatchLists.Add(SMSMatchList);
                    entity.SaveChanges();
                    // The generated ID becomes available only after SaveChanges, as with the match
                    // insert.
                    result = SMSMatchList.ID;
                }
                finally
                {
                    if (entity != null)
                        entity.Dispose();
                }
                
                return result;
        }
        #endregion
        
        #region AddNew SMS Match Answer SelectionMatch
        /// <param name="pTitle">عنوان</param>
        /// <param name="pNumber">شماره پاسخ</param>
        /// <returns>-1 درج ناموفق
        /// 0&lt; ID موفق</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InsertSmsMatchAnswerList(Int32 pSmsMatchId,String pTitle, String pNumber,bool pCorrect)
        {
            // Replaced by the new answer option's ID after a successful save.
            int result = -1;
                CalbevanEntities entity = new CalbevanEntities(Settings.Default.CurrentConnectionString);
                try
                {
                    SMSSelectionMatch selectMatch = new SMSSelectionMatch();
                    selectMatch.MatchID = pSmsMatchId;
                    selectMatch.Title = pTitle;
                    // pNumber, the answer number, is stored in the Text column, while pTitle goes
                    // into Title.
                    selectMatch.Text = pNumber;
                    // Correct is taken as given; nothing here limits how many options of one match
                    // are marked correct.
                    selectMatch.Correct = pCorrect;
                    entity.SMSSelectionMatches.Add(selectMatch);
                    entity.SaveChanges();
                    result = selectMatch.ID;
                }
                finally
                {
                    if (entity != null)
                        entity.Dispose();
                }

                return result;
        }
        #endregion
        
        #region Delete New SMS Match Answer SelectionMatch
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeleteMatchAnswer(Int32 pSmsMatchId)
        {
            bool result = false;

                CalbevanEntities entity = new CalbevanEntities(Settings.Default.CurrentConnectionString);
                try
                {
                    // ToList loads all of the match's answer options into memory before any
                    // removal, so the loop does not change a live query while enumerating it.
                    var SMSSelectionMatches =
                        (from c in entity.SMSSelectionMatches

                         where c.MatchID == pSmsMatchId
                         select c).ToList();

                    // ToList returns a list rather than null, so this branch runs even with no
                    // matching rows, and the method then returns true after a SaveChanges with
                    // nothing to delete.
                    if (SMSSelectionMatches != null)
                    {
                        foreach (SMSSelectionMatch pSMSSelectionMatch in SMSSelectionMatches)
                        {
                            entity.SMSSelectionMatches.Remove(pSMSSelectionMatch);
                        }
                        // One SaveChanges issues all of the staged deletions for the match
                        // together after the loop has marked each row.
                        entity.SaveChanges();
                        result = true;

                    }
                }
                finally
                {
                    if (entity != null)
                        entity.Dispose();
                }
                return result;
        }
        #endregion

        #region Delete New SMSMatch List MobileList

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeleteMatchMobileList(Int32 pSmsMatchId)
        {
            // Becomes true once the delete branch has run, including when the match had no list
            // entries.
            bool result = false;

                CalbevanEntities entity = new CalbevanEntities(Settings.Default.CurrentConnectionString);
                try
                {
                    // Every mobile-list row for the match is loaded first so each can be marked
                    // for removal individually.
                    var SMSMatchLists =
                        (from c in entity.SMSMatchLists

                         where c.MatchID == pSmsMatchId
                         select c).ToList();

                    if (SMSMatchLists != null)
                    {
                        foreach (SMSMatchList pSMSMatchList in SMSMatchLists)
                        {
                            entity.SMSMatchLists.Remove(pSMSMatchList);
                        }
                        // The staged removals are written in one SaveChanges call; an error here
                        // propagates to the caller after the finally block disposes the context.
                        entity.SaveChanges();
                        result = true;

                    }
                }
                finally
                {
                    if (entity != null)
                        entity.Dispose();
                }
                return result;
        }
        #endregion
    }
}
