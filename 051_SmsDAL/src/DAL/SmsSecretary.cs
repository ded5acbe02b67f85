/*
 * Reads and writes SMS secretary records, the mobile numbers attached to them, and SMS match data
 * through an Entity Framework context. Every method opens its own CalbevanEntities context on
 * Settings.Default.CurrentConnectionString and disposes it before returning, so calls share no
 * state and need no particular order. Queries are turned into lists with ToList inside the using
 * block, so callers receive loaded rows rather than queries tied to a disposed context. Each write
 * happens through SaveChanges on that same short-lived context.
 */
namespace Sms.DAL
{
    using Sms.Common;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Data.SqlClient;
    using System.Linq;

    public partial class DataAccess
    {
        /// <summary>
        /// Partially updates one secretary row. A null string argument keeps the stored value, but
        /// the bool and byte arguments are always written, so a caller cannot leave Active,
        /// Contain, OnlineService, PhoneListType or MessageType unchanged. For example, passing
        /// null for pName and false for pActive keeps the name but deactivates the secretary.
        /// NoInlining keeps this method, like each method here, as its own stack frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool UpdateSMSSecretary(int pSMSSecretaryId, string pName, string pKeyPersian, string pKeyEnglish, string pText, string pTextForPerson, string pRandomText, bool pActive, byte pContain, string pDivToMail, string pDivToMob, bool pOnlineService, byte pPhoneListType, byte pMessageType)
        {
            bool flag;
            CalbevanEntities entities;
            flag = false;
            using (entities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                SMSSecretary secretarySms = entities.SMSSecretaries.Where(s => s.ID.Equals(pSMSSecretaryId)).FirstOrDefault();
                // No row has this ID, so the method returns false before anything is saved.
                if (secretarySms == null) return flag;
                if (pName != null) secretarySms.Name = pName;
                if (pKeyPersian != null) secretarySms.KeyPersian = pKeyPersian;
                if (pKeyEnglish != null) secretarySms.KeyEnglish = pKeyEnglish;
                if (pText != null) secretarySms.Text = pText;
                if (pTextForPerson != null) secretarySms.TextForPerson = pTextForPerson;
                // pRandomText is stored in the Parameter column.
                if (pRandomText != null) secretarySms.Parameter = pRandomText;
                secretarySms.Active = pActive;
                secretarySms.Contain = pContain;
                if (pDivToMail != null) secretarySms.DivToMail = pDivToMail;
                if (pDivToMob != null) secretarySms.DivToMob = pDivToMob;
                secretarySms.OnlineService = pOnlineService;
                secretarySms.PhoneListType = pPhoneListType;
                secretarySms.MessageType = pMessageType;
                entities.SaveChanges();
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// Adds one mobile number to a secretary's list. The returned ID is read only after
        /// SaveChanges has written the row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InsertSMSSecretaryList(int pSmssecretaryId, string pMobile, int pPersonId)
        {
            int id;

            using (CalbevanEntities entities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                SmsSecretaryMobileList secretarySmsList = new SmsSecretaryMobileList();
                secretarySmsList.MobileNumber = pMobile;
                // PersonID is assigned only for a positive ID, so 0 or a negative value leaves the
                // entity's default in place.
                if (pPersonId > 0)
                {
                    secretarySmsList.PersonID = pPersonId;
                }
                secretarySmsList.SecretaryID = pSmssecretaryId;

                entities.SmsSecretaryMobileLists.Add(secretarySmsList);
                entities.SaveChanges();
                id = secretarySmsList.ID;

            }
            return id;
        }
        /// <summary>
        /// Removes every mobile-list row that has this SecretaryID and commits all the removals in
        /// one SaveChanges.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeleteSecretaryMobileList(int pSmsSecretaryId)
        {
            bool flag = false;
            using (CalbevanEntities entities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                var SecretaryMobileList = entities.SmsSecretaryMobileLists.Where(s => s.SecretaryID.Equals(pSmsSecretaryId)).ToList();
                // ToList yields an empty list rather than null when nothing matches. This branch
                // therefore runs, and the method returns true, even when no row was deleted.
                if (SecretaryMobileList != null)
                {
                    foreach (SmsSecretaryMobileList item in SecretaryMobileList)
                    {
                        entities.SmsSecretaryMobileLists.Remove(item);
                    }
                    entities.SaveChanges();
                    flag = true;
                }
            }
            return flag;
        }
        /// <summary>
        /// Returns the mobile-list rows whose parent secretary is active. The filter goes through
        /// the SMSSecretary navigation property inside the LINQ query, so it is part of the
        /// database query rather than applied to rows already loaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SmsSecretaryMobileList> GetActiveSMSSecretaryMobileList()
        {
            System.Globalization.PersianCalendar pc = new System.Globalization.PersianCalendar();

            using (CalbevanEntities entities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                return entities.SmsSecretaryMobileLists.Where(s => s.SMSSecretary.Active.Equals(true)).ToList();

            }

        }

        /// <summary>
        /// Returns every SMSMatch row, unfiltered.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SMSMatch> GetSMSMatch()
        {
            System.Globalization.PersianCalendar pc = new System.Globalization.PersianCalendar();

            using (CalbevanEntities entities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                return entities.SMSMatches.Select(p => p).ToList();

            }
        }

        /// <summary>
        /// Returns the send-list rows whose MatchID equals the given match ID, or an empty list if
        /// there are none.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SMSMatchList> GetSMSMatchSendList(int SMSMatchID)
        {
            System.Globalization.PersianCalendar pc = new System.Globalization.PersianCalendar();

            using (CalbevanEntities entities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                return entities.SMSMatchLists.Where(p => p.MatchID.Equals(SMSMatchID)).ToList();

            }
        }

        /// <summary>
        /// Returns every participant row of one match, winners and others alike.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SMSMatchParticipant> GetSMSMatchParticipantList(int SMSMatchID)
        {
            System.Globalization.PersianCalendar pc = new System.Globalization.PersianCalendar();

            using (CalbevanEntities entities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                return entities.SMSMatchParticipants.Where(p => p.MatchID.Equals(SMSMatchID)).ToList();

            }
        }

        /// <summary>
        /// Returns only the participants of the match whose Winner equals true. Any other value
        /// excludes the row, so a match with no winner marked yields an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SMSMatchParticipant> GetMatchWinner(int pSmsMatchId)
        {
            using (CalbevanEntities entities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                return entities.SMSMatchParticipants.Where(p => p.MatchID.Equals(pSmsMatchId) && p.Winner==true).ToList();
            }
        }

        /// <summary>
        /// Returns the SMSSelectionMatches rows recorded for one match, selected by MatchID.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SMSSelectionMatch> GetSMSMatchAnswers(int SMSMatchID)
        {
            System.Globalization.PersianCalendar pc = new System.Globalization.PersianCalendar();

            using (CalbevanEntities entities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                return entities.SMSSelectionMatches.Where(p => p.MatchID.Equals(SMSMatchID)).ToList();

            }
        }

        /// <summary>
        /// Deletes one match by ID and returns false when no such match exists. Only the SMSMatch
        /// row itself is removed by this code. Rows in the match lists, participants and selections
        /// that carry the same MatchID are not touched here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeleteSMSMatch(int SMSMatchID)
        {
            bool flag = false;


            using (CalbevanEntities entities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                SMSMatch pSMSMatch = entities.SMSMatches.Where(p => p.ID.Equals(SMSMatchID)).FirstOrDefault();
                if (pSMSMatch != null)
                {
                    entities.SMSMatches.Remove(pSMSMatch);
                    entities.SaveChanges();
                    flag = true;
                }

            }
            return flag;
        }
    }
}
