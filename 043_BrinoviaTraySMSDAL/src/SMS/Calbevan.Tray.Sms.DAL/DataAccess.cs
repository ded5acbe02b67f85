/*
 * Static data-access methods on a partial DataAccess class read and write SMS secretary records,
 * SMS match records (answer choices, target mobile lists, participants and winners) and scheduled
 * messages through the Entity Framework context CalbevanEntities. Each call builds its own context
 * from the connection string it is given, so calls share no state. Writers open the context in a
 * using block and commit with SaveChanges. Most list readers return a deferred IQueryable from a
 * context they leave open, so the query runs only when the caller enumerates it. Some methods
 * build on others: DeleteSMSMatch clears a match's answers and mobile list before removing the
 * match, and InsertScheduling reuses or creates the message text row before saving the schedule
 * and its mobile rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Calbevan.Tray.Sms.Common;
using Calbevan.Loger;
using System.Globalization;

namespace Calbevan.Tray.Sms.DAL
{
    public partial class DataAccess
    {
        #region SMS Secretary Record

        /// <summary>
        /// Name, Active, Contain, OnlineService, PhoneListType and MessageType are always
        /// overwritten. Each string field except Name is written only when its argument is
        /// non-null, so passing null keeps the stored value. pRandomText is stored in the Parameter
        /// column. The method returns true once SaveChanges completes.
        /// </summary>
        public static bool UpdateSMSSecretary(string CurrentConnectionString, int pSMSSecretaryId, string pName, string pKeyPersian, string pKeyEnglish, string pText, string pTextForPerson, string pRandomText, bool pActive, byte pContain, string pDivToMail, string pDivToMob, bool pOnlineService, byte pPhoneListType, byte pMessageType)
        {
            bool flag = false;
            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                SMSSecretary lstRecord = conn.SMSSecretaries.Where(t => t.ID.Equals(pSMSSecretaryId)).FirstOrDefault();

                lstRecord.Name = pName;
                if (pKeyPersian != null)
                    lstRecord.KeyPersian = pKeyPersian;
                if (pKeyEnglish != null)
                    lstRecord.KeyEnglish = pKeyEnglish;
                if (pText != null)
                    lstRecord.Text = pText;
                if (pTextForPerson != null)
                    lstRecord.TextForPerson = pTextForPerson;
                if (pRandomText != null)
                    lstRecord.Parameter = pRandomText;
                lstRecord.Active = pActive;
                lstRecord.Contain = pContain;
                if (pDivToMail != null)
                    lstRecord.DivToMail = pDivToMail;
                if (pDivToMob != null)
                    lstRecord.DivToMob = pDivToMob;
                lstRecord.OnlineService = pOnlineService;
                lstRecord.PhoneListType = pPhoneListType;
                lstRecord.MessageType = pMessageType;
                conn.SaveChanges();

                flag = true;
            }
            return flag;
        }

        #region SMSSecretaryList
        /// <summary>
        /// Adds one mobile number to a secretary's list and returns the ID the database generated.
        /// Entity Framework fills lstRecord.ID during SaveChanges, so the ID is read only after the
        /// save.
        /// </summary>
        public static int InsertSMSSecretaryList(string CurrentConnectionString, int pSmssecretaryId, string pMobile, int pPersonId)
        {
            int Identity = -1;
            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                SmsSecretaryMobileList lstRecord = new SmsSecretaryMobileList();
                lstRecord.SecretaryID = pSmssecretaryId;
                lstRecord.MobileNumber = pMobile;
                // PersonID is set only for a positive pPersonId, so zero or a negative value
                // leaves the row without a person link.
                if (pPersonId > 0)
                    lstRecord.PersonID = pPersonId;
                conn.SmsSecretaryMobileLists.Add(lstRecord);
                conn.SaveChanges();

                Identity = lstRecord.ID;
            }

            return Identity;
        }

        /// <summary>
        /// Removes every mobile row of the given secretary in one SaveChanges. The Where query is
        /// never null, so the method returns true even when no rows matched.
        /// </summary>
        public static bool DeleteSecretaryMobileList(string CurrentConnectionString, int pSmsSecretaryId)
        {
            bool flag = false;

            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                IQueryable<SmsSecretaryMobileList> lstRecord = conn.SmsSecretaryMobileLists.Where(t => t.SecretaryID.Equals(pSmsSecretaryId));
                if (lstRecord != null)
                {
                    foreach (SmsSecretaryMobileList item in lstRecord)
                    {
                        conn.SmsSecretaryMobileLists.Remove(item);
                    }
                    conn.SaveChanges();
                    flag = true;
                }
            }
            return flag;
        }
        /// <summary>
        /// Returns mobile rows whose parent SMSSecretary is active; the filter goes through the
        /// navigation property, so it becomes a join in SQL. The context is not disposed, so the
        /// returned query stays bound to it and runs when enumerated.
        /// </summary>
        public static IEnumerable<SmsSecretaryMobileList> GetActiveSMSSecretaryMobileList(string CurrentConnectionString)
        {
            PersianCalendar pc = new PersianCalendar();
            CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString);
            IQueryable<SmsSecretaryMobileList> lstRecord = conn.SmsSecretaryMobileLists.Where(t => t.SMSSecretary.Active.Equals(true));

            return lstRecord;
        }
        #endregion

        #endregion

        #region SmsMatch
        /// <summary>
        /// Returns every SMSMatch row as a deferred query on a context that stays open for the
        /// caller's enumeration.
        /// </summary>
        public static IEnumerable<SMSMatch> GetSMSMatch(string CurrentConnectionString)
        {
            PersianCalendar pc = new PersianCalendar();
            CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString);
            IQueryable<SMSMatch> lstMatch = conn.SMSMatches.Select(t => t);

            return lstMatch;
        }

        /// <summary>
        /// Deferred query for the target mobile rows (SMSMatchLists) of one match.
        /// </summary>
        public static IEnumerable<SMSMatchList> GetSMSMatchSendList(string CurrentConnectionString , int SMSMatchID)
        {
            PersianCalendar pc = new PersianCalendar();
            CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString);
            IQueryable<SMSMatchList> lstMatchList = conn.SMSMatchLists.Where(t => t.MatchID.Equals(SMSMatchID));

            return lstMatchList;
        }

        /// <summary>
        /// Deferred query for every participant message recorded for one match, winners included.
        /// </summary>
        public static IEnumerable<SMSMatchParticipant> GetSMSMatchParticipantList(string CurrentConnectionString , int SMSMatchID)
        {
            PersianCalendar pc = new PersianCalendar();
            CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString);
            IQueryable<SMSMatchParticipant> lstMatchParticipant = conn.SMSMatchParticipants.Where(t => t.MatchID.Equals(SMSMatchID));

            return lstMatchParticipant;
        }

        /// <summary>
        /// Deferred query for the participants of one match already flagged as winners by
        /// UpdateWinnerOfMatch.
        /// </summary>
        public static IEnumerable<SMSMatchParticipant> GetMatchWinner(string CurrentConnectionString, int pSmsMatchId)
        {
            CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString);
            IQueryable<SMSMatchParticipant> lstWinner = conn.SMSMatchParticipants.Where(mp => mp.MatchID.Equals(pSmsMatchId) 
                                                                                            && mp.Winner == true);

            return lstWinner;
        }

        /// <summary>
        /// Deferred query for the answer choices of one match as stored by
        /// InsertSmsMatchAnswerList.
        /// </summary>
        public static IEnumerable<SMSSelectionMatch> GetSMSMatchAnswers(string CurrentConnectionString, int SMSMatchID)
        {
            PersianCalendar pc = new PersianCalendar();
            CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString);
            IQueryable<SMSSelectionMatch> lstMatchAnswer = conn.SMSSelectionMatches.Where(t => t.MatchID.Equals(SMSMatchID));

            return lstMatchAnswer;
        }

        /// <summary>
        /// Returns false when no match has this ID. Otherwise the answers and mobile list are
        /// removed first, each by a helper that opens and commits its own context, and only then is
        /// the match row removed and saved here.
        /// </summary>
        public static bool DeleteSMSMatch(string CurrentConnectionString, int SMSMatchID)
        {
            bool flag = false;
            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                SMSMatch lstMatch = conn.SMSMatches.Where(t => t.ID.Equals(SMSMatchID)).FirstOrDefault();
                if (lstMatch != null)
                {
                    DeleteMatchAnswer(CurrentConnectionString, SMSMatchID);
                    DeleteMatchMobileList(CurrentConnectionString, SMSMatchID);

                    conn.SMSMatches.Remove(lstMatch);
                    conn.SaveChanges();
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// Despite its name, the query excludes pSmsMatchId. It looks for an answer choice with the
        /// same Text in any other match and takes that choice's parent SMSMatch. The result is true
        /// only when such a match has not yet ended.
        /// </summary>
        public static bool CheckExistAnswerOfMatch(string CurrentConnectionString, int pSmsMatchId, string TextNumber)
        {
            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                var lstMatch = conn.SMSSelectionMatches.Where(mp => !mp.MatchID.Equals(pSmsMatchId)
                                                                    && mp.Text.Equals(TextNumber))
                                                                    .Select(mp => mp.SMSMatch);
                
                if (!lstMatch.Any())
                    return false;

                PersianCalendar pc = new PersianCalendar();
                // The date filter runs in memory after AsEnumerable because it calls Int32.Parse
                // and PersianCalendar, which LINQ to Entities cannot translate. EndDate is read as
                // a Persian date with the year at characters 0-3, the month at 5-6 and the day at
                // 8-9; the separators at indexes 4 and 7 are skipped. A shorter string throws
                // ArgumentOutOfRangeException and non-digits throw FormatException. The end date
                // counts as open through the whole of that day because it is compared with today
                // at midnight.
                lstMatch = lstMatch.AsEnumerable().Where(s => pc.ToDateTime(Int32.Parse(s.EndDate.Substring(0, 4)),
                                                                    Int32.Parse(s.EndDate.Substring(5, 2)),
                                                                    Int32.Parse(s.EndDate.Substring(8, 2)),
                                                                    0,
                                                                    0,
                                                                    0,
                                                                    0) >= DateTime.Now.Date).AsQueryable();
                
                if (!lstMatch.Any())
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Passes the received text, today's date converted by CommonFunc.MiladiToShamsi and the
        /// sender's mobile to the CompareSMSTextWithMatch function import. FirstOrDefault reads the
        /// first result row, or null when there is none, inside the using block before the context
        /// is disposed.
        /// </summary>
        public static CompareSMSTextWithMatch_Result ExistTrueMatch(string CurrentConnectionString, string pReceiveMessage, string pMobile)
        {
            string nowDate = CommonFunc.MiladiToShamsi(DateTime.Now.Date);
            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                return conn.CompareSMSTextWithMatch(pReceiveMessage, nowDate, pMobile).FirstOrDefault();
            }
        }

        /// <summary>
        /// Records one received SMS as a participant of a match. Winner always starts false and is
        /// set later by UpdateWinnerOfMatch. The generated ID is returned after the save.
        /// </summary>
        public static int InsertSMSMatchParticipant(string CurrentConnectionString, int pSmsMatchId, string pMobileNum, string pReceiveDate, string pReceiveMessage)
        {
            int Identity = -1;
            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                SMSMatchParticipant lstRecord = new SMSMatchParticipant();
                lstRecord.MatchID = pSmsMatchId;
                lstRecord.MobileNumber = pMobileNum;
                lstRecord.Date = pReceiveDate;
                lstRecord.Text = pReceiveMessage;
                lstRecord.Winner = false;
                conn.SMSMatchParticipants.Add(lstRecord);
                conn.SaveChanges();

                Identity = lstRecord.ID;
            }

            return Identity;
        }

        /// <summary>
        /// Counts the participants of the match whose Winner flag is set. The count runs as SQL
        /// COUNT, so no rows are loaded.
        /// </summary>
        public static int GetCountOfMatchWinner(string CurrentConnectionString, int pSmsMatchId)
        {
            int CountWinner = 0;
            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                int Count = conn.SMSMatchParticipants
                                .Where(mp => mp.MatchID.Equals(pSmsMatchId) && mp.Winner == true)
                                .Count();

                CountWinner = Count;
            }

            return CountWinner;
        }

        /// <summary>
        /// Returns the Text of the first answer choice marked Correct for the match. When no choice
        /// is marked, FirstOrDefault yields null, which replaces the empty-string initial value, so
        /// callers receive null rather than "".
        /// </summary>
        public static string GetCorrectAnswerOfMatch(string CurrentConnectionString,int pSmsMatchId)
        {
            string CorrectAnswerText = "";
            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                var firstOrDefault = conn.SMSSelectionMatches
                                            .Where(mp => mp.Correct == true && mp.MatchID.Equals(pSmsMatchId))
                                            .Select(mp => mp.Text)
                                            .FirstOrDefault();

                CorrectAnswerText = firstOrDefault;
            }
            return CorrectAnswerText;
        }

        /// <summary>
        /// Finds the most frequent participant message for the match. Participants are grouped by
        /// Text and each group is counted; the groups are ordered by count, highest first, and the
        /// top text is taken. For example, texts "1", "2", "1" give groups 1:2 and 2:1, so "1" is
        /// returned. Ties come back in whatever order the database returns them, and a match with
        /// no participants gives null.
        /// </summary>
        public static string GetAboveAnswerOfMatch(string CurrentConnectionString, int pSmsMatchId)
        {
            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                var gp = conn.SMSMatchParticipants
                                .Where(sp => sp.MatchID.Equals(pSmsMatchId))
                                .GroupBy(sp => sp.Text);

                var linqr = gp.Select(g => new { Text = g.Key, Count = g.Count() }).OrderByDescending(o => o.Count);

                return linqr.Select(o => o.Text).FirstOrDefault();
            }
        }

        /// <summary>
        /// Sets Winner on a single participant row. Returns false when the ID is not found, and the
        /// flag is never cleared here.
        /// </summary>
        public static bool UpdateWinnerOfMatch(string CurrentConnectionString, int pSMSMatchParticipantId)
        {
            bool flag = false;

            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                SMSMatchParticipant lstRecord = conn.SMSMatchParticipants
                                                    .Where(sp => sp.ID.Equals(pSMSMatchParticipantId))
                                                    .FirstOrDefault();
                if (lstRecord != null)
                {
                    lstRecord.Winner = true;
                    conn.SaveChanges();
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// Creates a match from the given settings and returns its generated ID. pPercent is
        /// written to the Precent property.
        /// </summary>
        public static int InsertSmsMatch(string CurrentConnectionString, byte pType, string pQuestion, string pStartDate, string pEndDate, byte pLotteryTime, byte pLotteryMode
                                        , byte pLotteryType, int pPercent, int pNumberOfWinner, string pTextForWinner, string pAnswerText
                                        , bool pRepeatPoll, bool pOnlineService, string pDeviceType)
        {
            int Identity = -1;
            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                SMSMatch lstRecord = new SMSMatch();

                lstRecord.Type = pType;
                lstRecord.Question = pQuestion;
                lstRecord.StartDate = pStartDate;
                lstRecord.EndDate = pEndDate;
                lstRecord.LotteryTime = pLotteryTime;
                lstRecord.LotteryMode = pLotteryMode;
                lstRecord.LotteryType = pLotteryType;
                lstRecord.Precent = pPercent;
                lstRecord.NumberOfWinner = pNumberOfWinner;
                lstRecord.SMSTextForWinner = pTextForWinner;
                lstRecord.AnswerSMSText = pAnswerText;
                lstRecord.RepeatPoll = pRepeatPoll;
                lstRecord.OnlineService = pOnlineService;
                lstRecord.DeviceType = pDeviceType;
                conn.SMSMatches.Add(lstRecord);
                conn.SaveChanges();

                Identity = lstRecord.ID;
            }

            return Identity;
        }

        /// <summary>
        /// Unlike UpdateSMSSecretary, every field is overwritten, including with null strings.
        /// Returns false when no match has pSmsMatchId.
        /// </summary>
        public static bool UpdateSmsMatch(string CurrentConnectionString , int pSmsMatchId, byte pType, string pQuestion, string pStartDate, string pEndDate, byte pLotteryTime, byte pLotteryMode
                                        , byte pLotteryType, int pPercent, int pNumberOfWinner, string pTextForWinner, string pAnswerText
                                        , bool pRepeatPoll, bool pOnlineService, string pDeviceType)
        {
            bool flag = false;
            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                SMSMatch lstRecord = conn.SMSMatches.Where(t => t.ID.Equals(pSmsMatchId)).FirstOrDefault();
                if (lstRecord != null)
                {
                    lstRecord.Type = pType;
                    lstRecord.Question = pQuestion;
                    lstRecord.StartDate = pStartDate;
                    lstRecord.EndDate = pEndDate;
                    lstRecord.LotteryTime = pLotteryTime;
                    lstRecord.LotteryMode = pLotteryMode;
                    lstRecord.LotteryType = pLotteryType;
                    lstRecord.Precent = pPercent;
                    lstRecord.NumberOfWinner = pNumberOfWinner;
                    lstRecord.SMSTextForWinner = pTextForWinner;
                    lstRecord.AnswerSMSText = pAnswerText;
                    lstRecord.RepeatPoll = pRepeatPoll;
                    lstRecord.OnlineService = pOnlineService;
                    lstRecord.DeviceType = pDeviceType;
                    conn.SaveChanges();

                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// Adds one target mobile row to a match with its type byte and returns the new ID.
        /// PersonID is set only for a positive pPersonId.
        /// </summary>
        public static int InsertSmsMatchMobileList(string CurrentConnectionString, int pSmsMatchId, byte pType, string pMobile, int pPersonId)
        {
            int Identity = -1;

            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                SMSMatchList lstRecord = new SMSMatchList();

                lstRecord.MatchID = pSmsMatchId;
                lstRecord.Type = pType;
                lstRecord.MobileNumber = pMobile;
                if (pPersonId > 0)
                    lstRecord.PersonID = pPersonId;

                conn.SMSMatchLists.Add(lstRecord);
                conn.SaveChanges();

                Identity = lstRecord.ID;
            }
            return Identity;
        }

        /// <summary>
        /// pNumber is stored in the Text column. That column is what CheckExistAnswerOfMatch
        /// compares against other matches and what GetCorrectAnswerOfMatch returns for the Correct
        /// choice.
        /// </summary>
        public static int InsertSmsMatchAnswerList(string CurrentConnectionString, int pSmsMatchId, string pTitle, string pNumber, bool pCorrect)
        {
            int Identity = -1;

            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                SMSSelectionMatch lstRecord = new SMSSelectionMatch();

                lstRecord.MatchID = pSmsMatchId;
                lstRecord.Title = pTitle;
                lstRecord.Text = pNumber;
                lstRecord.Correct = pCorrect;

                conn.SMSSelectionMatches.Add(lstRecord);
                conn.SaveChanges();

                Identity = lstRecord.ID;
            }


            return Identity;
        }

        /// <summary>
        /// Removes all answer choices of the match and commits in this method's own context. The
        /// query is never null, so the method returns true even when the match had no choices.
        /// </summary>
        public static bool DeleteMatchAnswer(string CurrentConnectionString, int pSmsMatchId)
        {
            bool flag = false;

            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                var lstRecord = conn.SMSSelectionMatches.Where(t => t.MatchID.Equals(pSmsMatchId));
                if (lstRecord != null)
                {
                    foreach (SMSSelectionMatch item in lstRecord)
                    {
                        conn.SMSSelectionMatches.Remove(item);
                    }
                    conn.SaveChanges();
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// Removes all target mobile rows of the match in its own context. Like DeleteMatchAnswer,
        /// it returns true whether or not any rows existed.
        /// </summary>
        public static bool DeleteMatchMobileList(string CurrentConnectionString, int pSmsMatchId)
        {
            bool flag = false;

            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                var lstRecord = conn.SMSMatchLists.Where(t => t.MatchID.Equals(pSmsMatchId));
                if (lstRecord != null)
                {
                    foreach (SMSMatchList item in lstRecord)
                    {
                        conn.SMSMatchLists.Remove(item);
                    }
                    conn.SaveChanges();
                    flag = true;
                }
            }
            return flag;
        }
        #endregion

        #region Scheduling
        /// <summary>
        /// Saves a schedule and its recipient numbers. The message text is looked up by
        /// GetSmsTextId and inserted by InsertSmsText when the returned ID is not positive; both
        /// run in their own contexts. The caller's pSMSScheduling object is changed in place: it
        /// gets TextID, DeviceType and InsertDate, and after the first save it also holds its
        /// generated Schedule_ID.
        /// </summary>
        public static bool InsertScheduling(string CurrentConnectionString, string pMessageText
                                            , List<SmsNumber> pNumberList, SMSScheduling pSMSScheduling, enumSendMessageDeviceType pDeviceType)
        {
            bool flag = false;
            string DeviceTypeValue = "";

            // ApplicationPC maps to "W"; every other device type maps to "M".
            DeviceTypeValue = pDeviceType == enumSendMessageDeviceType.ApplicationPC ? "W" : "M";

            try
            {
                using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
                {
                    int Id = GetSmsTextId(CurrentConnectionString, pMessageText);
                    if (Id <= 0)
                        Id = InsertSmsText(CurrentConnectionString, pMessageText);


                    pSMSScheduling.TextID = Id;
                    pSMSScheduling.DeviceType = DeviceTypeValue;
                    pSMSScheduling.InsertDate = DateTime.Now;
                    conn.SMSSchedulings.Add(pSMSScheduling);
                    // This first save is needed because the mobile rows below take the schedule's
                    // generated Schedule_ID as their ScheduleID.
                    conn.SaveChanges();

                    SMSSchedulingMobileList MoblieRow;
                    // All mobile rows are added first and committed together by the second
                    // SaveChanges. PersonID is set only for a positive PersonId.
                    for (int i = 0; i < pNumberList.Count; i++)
                    {
                        MoblieRow = new SMSSchedulingMobileList();
                        MoblieRow.ScheduleID = pSMSScheduling.Schedule_ID;
                        if (pNumberList[i].PersonId > 0)
                            MoblieRow.PersonID = pNumberList[i].PersonId;
                        MoblieRow.MobileNumber = pNumberList[i].Number;
                        conn.SMSSchedulingMobileLists.Add(MoblieRow);
                    }
                    conn.SaveChanges();
                    flag = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and the method returns false instead of throwing. When
                // Schedule_ID is positive, the schedule row was already saved, so DeleteScheduling
                // is called to remove it. A null pNumberList ends up here too, after the schedule
                // has been saved.
                Log.Instance.WriteNew(ex, new object[0]);
                if (pSMSScheduling.Schedule_ID > 0)
                    DeleteScheduling(CurrentConnectionString, pSMSScheduling.Schedule_ID);
            }
            return flag;
        }
        /// <summary>
        /// Runs the sms.GetCorrectScheduling stored procedure as raw SQL and maps its columns to
        /// SchedulingMessage by name. The context stays open and the query runs only when the
        /// caller enumerates the result.
        /// </summary>
        public static IEnumerable<SchedulingMessage> GetCorrectScheduling(string CurrentConnectionString)
        {
            CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString);
            string sp = "Exec sms.GetCorrectScheduling";
            return conn.Database.SqlQuery<SchedulingMessage>(sp);
        }
        /// <summary>
        /// Called for a schedule that has just been sent: it always stamps LastSendDateTime with
        /// the current time. A schedule whose Type equals enumSchedulingType.Once is disabled. Any
        /// other schedule is disabled when its ExpirationDate falls on today.
        /// </summary>
        public static bool UpdateStatusOfScheduling(string CurrentConnectionString, int pSMSSchedulingId)
        {
            bool flag = false;
            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                SMSScheduling lstRecord = conn.SMSSchedulings
                                                .Where(sp => sp.Schedule_ID.Equals(pSMSSchedulingId))
                                                .FirstOrDefault();
                if (lstRecord != null)
                {
                    byte? Type = lstRecord.Type;
                    // The nullable byte Type is widened to int? so it can be compared with the
                    // enum value. A null Type fails that comparison and falls through to the
                    // expiration check.
                    int? SchedulingTypeId = Type;
                    if (SchedulingTypeId == (int)enumSchedulingType.Once)
                        lstRecord.Enabled = false;
                    else if (Convert.ToDateTime(lstRecord.ExpirationDate).Date == DateTime.Now.Date)
                        lstRecord.Enabled = false;


                    lstRecord.LastSendDateTime = DateTime.Now;
                    conn.SaveChanges();
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// This overload sets Enabled directly to pStatus and leaves LastSendDateTime untouched. It
        /// returns false when the schedule ID is not found.
        /// </summary>
        public static bool UpdateStatusOfScheduling(string CurrentConnectionString, int pSMSSchedulingId, bool pStatus)
        {
            bool flag = false;
            using (CalbevanEntities conn = new CalbevanEntities(CurrentConnectionString))
            {
                SMSScheduling lstRecord = conn.SMSSchedulings
                                                .Where(sp => sp.Schedule_ID.Equals(pSMSSchedulingId))
                                                .FirstOrDefault();
                if (lstRecord != null)
                {
                    lstRecord.Enabled = pStatus;
                    conn.SaveChanges();
                    flag = true;
                }
            }
            return flag;
        }
        #endregion
    }
}
