/*
 * Reads and writes the SMS module's configuration and its secretary records through the entity
 * context, one short-lived context per call. LoadSmsSetting copies every SMSSettings row into the
 * shared Settings.Default object, picking each row by the integer value of an enumSmsSettings
 * member, while GetSmsSettingValue and SaveSmsSettingValue read or overwrite a single row by the
 * same key. The secretary methods list, check, insert and delete SMSSecretary rows; the two Check
 * methods compare a candidate against the other active secretaries by id, and DeleteSMSSecretary
 * clears the secretary's mobile list before removing the secretary row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calbevan.Tray.Sms.Common;
using Calbevan.Tray.Sms.DAL;
using System.Configuration;
using Calbevan.Loger;
using System.Globalization;
using System.Security;

namespace Calbevan.Tray.Sms.DAL
{
    public partial class DataAccess
    {
        /// <summary>
        /// Rebuilds the in-memory settings from the database: each enumSmsSettings key is cast to
        /// int, the row whose id equals it is found, and its text value is converted to the
        /// property's type and assigned.
        /// </summary>
        public static void LoadSmsSetting(string CurrentConnectionString)
        {
            // Reused for every lookup below, so it only ever holds the row for the current key.
            SMSSetting par = null;

            using (var context = new CalbevanEntities(CurrentConnectionString))
            {
                // The whole table is read with a single query and ToList, so every lookup after
                // this runs in memory against that list. The query is outside the try, so a
                // connection or query failure reaches the caller instead of the log.
                var setting = (from m in context.SMSSettings select m).ToList();

                try
                {
                    // Reset runs first so any key with no row keeps the value Reset gives it
                    // instead of whatever an earlier load left behind.
                    Calbevan.Tray.Sms.Common.Settings.Default.Reset();



                    // Every pair follows the same rule: a missing row skips the assignment, a
                    // present row overwrites the property. If two rows shared an id,
                    // FirstOrDefault would take the first one in list order.
                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.FASMSCost)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.FASMSCost = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.ENSMSCost)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.ENSMSCost = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.BirthDayBit)).FirstOrDefault();
                    // Convert.ToBoolean on a string accepts "True" or "false" in any letter case
                    // and gives false for a null value; any other text such as "1" throws
                    // FormatException, which jumps to the catch and leaves every later setting at
                    // its reset value.
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.BirthDayBit = Convert.ToBoolean(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.BirthDayText)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.BirthDayText = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.BirthDayDays)).FirstOrDefault();
                    // Convert.ToInt32 parses the stored text, so "7" gives 7 and a null value
                    // gives 0; text like "7 days" throws and ends the load at this point.
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.BirthDayDays = Convert.ToInt32(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.BirthDaySendDevice)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.BirthDaySendDevice = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.FactorReciveBit)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.FactorReciveBit = Convert.ToBoolean(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.FactorReciveText)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.FactorReciveText = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.FactorReciveDays)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.FactorReciveDays = Convert.ToInt32(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.FactorSendDevice)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.FactorSendDevice = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.LoanBit)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.LoanBit = Convert.ToBoolean(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.LoanText)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.LoanText = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.LoanDays)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.LoanDays = Convert.ToInt32(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.LoanSendDevice)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.LoanSendDevice = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.ChequeBit)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.ChequeBit = Convert.ToBoolean(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.ChequeText)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.ChequeText = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.ChequeDays)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.ChequeDays = Convert.ToInt32(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.ChequeSendDevice)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.ChequeSendDevice = par.value;


                    // The following rows hold the web-service account and its options, copied the
                    // same way as the message settings above.
                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.User)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.User = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.Pass)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.Pass = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.RememberMe)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.RememberMe = Convert.ToBoolean(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.https)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.https = Convert.ToBoolean(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.ServiceProviderName)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.ServiceProviderName = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.IsActiveWebServiceSms)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.IsActiveWebServiceSms = Convert.ToBoolean(par.value);




                    // Modem settings: BaudRate must parse as an integer, for example "9600" gives
                    // 9600.
                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.ComPort)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.ComPort = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.BaudRate)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.BaudRate = Convert.ToInt32(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.ModemDevice)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.ModemDevice = Convert.ToBoolean(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.DefaultSendDevice)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.DefaultSendDevice = par.value;




                    // Mail settings; EmailPort must be numeric text and EmailSSL boolean text, or
                    // the load stops at that row.
                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.EmailAddress)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.EmailAddress = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.OutGoingServer)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.OutGoingServer = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.EmailPass)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.EmailPass = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.EmailSubject)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.EmailSubject = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.EmailDisplayName)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.EmailDisplayName = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.EmailPort)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.EmailPort = Convert.ToInt32(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.EmailSSL)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.EmailSSL = Convert.ToBoolean(par.value);


                    // Voice-service settings, read in the same pattern as the SMS account above.
                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.UserVoice)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.UserVoice = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.PassVoice)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.PassVoice = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.RememberMe)).FirstOrDefault();
                    // RememberMeVoice is assigned from the row found under the
                    // enumSmsSettings.RememberMe key.
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.RememberMeVoice = Convert.ToBoolean(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.httpsVoice)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.httpsVoice = Convert.ToBoolean(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.VoiceServiceProviderName)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.VoiceServiceProviderName = par.value;


                    // The remaining rows hold the forwarding targets and the keywords and format
                    // used for orders sent by SMS.
                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.DivToEmail)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.DivToEmail = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.DivToMobile)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.DivToMobile = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.OrderKey)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.OrderKey = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.RemainKey)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.RemainKey = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.PeriodKey)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.PeriodKey = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.LastFactKey)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.LastFactKey = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.PassKey)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.PassKey = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.PriceKey)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.PriceKey = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.FormatOrderSms)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.FormatOrderSms = par.value;

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.ValidationOrderSms)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.ValidationOrderSms = Convert.ToInt32(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.DelimiterOrderSms)).FirstOrDefault();
                    // Convert.ToChar on a string needs exactly one character: "," gives ',', while
                    // an empty string, "ab" or a null value throws and leaves this and the
                    // following setting at their reset values.
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.DelimiterOrderSms = Convert.ToChar(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.FactorPrint)).FirstOrDefault();
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.FactorPrint = Convert.ToBoolean(par.value);

                    par = setting.Where(w => w.id.Equals((int)enumSmsSettings.CurrentTelegramSession)).FirstOrDefault();
                    // Last assignment; when no conversion has failed, every key with a row has
                    // been copied by this point.
                    if (par != null) Calbevan.Tray.Sms.Common.Settings.Default.CurrentTelegramSession = Convert.ToString(par.value);

                }
                catch (Exception ex)
                {
                    // A conversion failure is logged and not rethrown, so the caller cannot tell a
                    // partial load from a full one; properties assigned before the failing row
                    // keep their new values.
                    Log.Instance.WriteNew(ex);
                }
            }
        }

        /// <summary>
        /// Returns the raw stored text for one key, with no type conversion. The row must exist:
        /// when none matches, Setting is null and reading value throws NullReferenceException.
        /// </summary>
        public static string GetSmsSettingValue(string CurrentConnectionString, enumSmsSettings Key)
        {
            SMSSetting Setting = null;
            using (var context = new CalbevanEntities(CurrentConnectionString))
            {
                // Filtering happens in the database here, unlike LoadSmsSetting, so only the
                // single matching row is read.
                Setting = context.SMSSettings.Where(s => s.id.Equals((int)Key)).FirstOrDefault();
                return Setting.value;
            }
        }
        /// <summary>
        /// Overwrites the text of an existing setting row; it never inserts one, so a key with no
        /// row makes Setting null and the assignment throws before anything is saved.
        /// Settings.Default is not touched, so LoadSmsSetting must run again for the new value to
        /// show there.
        /// </summary>
        public static void SaveSmsSettingValue(string CurrentConnectionString, enumSmsSettings Key, string Value)
        {
            SMSSetting Setting = null;
            using (var context = new CalbevanEntities(CurrentConnectionString))
            {
                Setting = context.SMSSettings.Where(s => s.id.Equals((int)Key)).FirstOrDefault();
                // The context tracks the loaded entity, so changing value and calling SaveChanges
                // writes an update for this row.
                Setting.value = Value;
                context.SaveChanges();

            }
        }

        /// <summary>
        /// Returns an unexecuted query for the secretaries whose Active flag is true; the database
        /// is read only when the caller enumerates it, through the context created here, which is
        /// not disposed in this method.
        /// </summary>
        public static IEnumerable<DAL.SMSSecretary> GetActiveSMSSecretary(string CurrentConnectionString)//اکتیو ها
        {
            CalbevanEntities context = new CalbevanEntities(CurrentConnectionString);
            var items = (from mp in context.SMSSecretaries
                         where mp.Active.Equals(true)
                         select mp);
            // Each enumeration of the returned query runs it again, so callers that need a stable
            // list should materialize it once.
            return items;
        }
        //SMSSECRETARY--------------------------------
        public static IEnumerable<DAL.SMSSecretary> GetSMSSecretary(string CurrentConnectionString)//همه
        {
            // Same deferred query as above but without the Active filter, so inactive secretaries
            // are included.
            CalbevanEntities context = new CalbevanEntities(CurrentConnectionString);
            var items = (from mp in context.SMSSecretaries
                         select mp);
            return items;
        }
        /// <summary>
        /// Returns true only when a secretary with this ID existed and was removed; an unknown ID
        /// changes nothing and returns false.
        /// </summary>
        public static bool DeleteSMSSecretary(string CurrentConnectionString, int SMSSecretaryID)
        {
            bool BitAns = false;

            using (var context = new CalbevanEntities(CurrentConnectionString))
            {
                var SMSSecretary = (from mp in context.SMSSecretaries
                                    where mp.ID.Equals(SMSSecretaryID)
                                    select mp).FirstOrDefault();

                if (SMSSecretary != null)
                {
                    // DeleteSecretaryMobileList is called with the same connection string and ID
                    // before the secretary row is removed and saved, so the mobile list is handled
                    // first, through its own call rather than this context.
                    DataAccess.DeleteSecretaryMobileList(CurrentConnectionString, SMSSecretaryID);
                    context.SMSSecretaries.Remove(SMSSecretary);
                    context.SaveChanges();
                    BitAns = true;
                }
            }
            return BitAns;
        }
        //SMSSECRETARYMOBILELIST-----------------------------
        public static IEnumerable<DAL.SmsSecretaryMobileList> GetSMSSecretaryMobileList(string CurrentConnectionString, int SMSSecretaryID)
        {
            PersianCalendar pc = new System.Globalization.PersianCalendar();
            // Deferred query over the mobile-list rows whose SecretaryID matches; it runs when the
            // caller enumerates it and stays tied to this context.
            var context = new CalbevanEntities(CurrentConnectionString);
            var items = (from mp in context.SmsSecretaryMobileLists
                         where mp.SecretaryID.Equals(SMSSecretaryID)
                         select mp);
            return items;
        }


        /// <summary>
        /// Answers whether some other active secretary has neither key set. The passed ID is
        /// excluded, so a record being edited is not compared with itself, and an ID that matches
        /// no row compares against every active secretary.
        /// </summary>
        public static bool CheckExistActiveSecretaryWithoutKey(string CurrentConnectionString, int pSmsSecretaryId)
        {
            using (var context = new CalbevanEntities(CurrentConnectionString))
            {
                // A key counts as missing when it is null or the empty string; both KeyPersian and
                // KeyEnglish must be missing for the row to match.
                var existSecretary = from mp in context.SMSSecretaries
                                     where
                                         !mp.ID.Equals(pSmsSecretaryId) &&
                                         mp.Active.Equals(true) &&
                                         (mp.KeyPersian == null || mp.KeyPersian == "") &&
                                         (mp.KeyEnglish == null || mp.KeyEnglish == "")
                                     select mp;
                // The query is only a definition, never null; Any() is what sends it to the
                // database and asks whether at least one row matches.
                if (existSecretary != null && existSecretary.Any())
                    return true;

                return false;
            }
        }
        /// <summary>
        /// Answers whether another active secretary already uses pkey as either of its keys. For
        /// example, pkey "hello" matches a secretary whose KeyEnglish or KeyPersian is "hello", so
        /// the same word cannot be reused across the two languages.
        /// </summary>
        public static bool CheckExistKey(string CurrentConnectionString, int pSmsSecretaryId, string pkey)
        {
            using (var context = new CalbevanEntities(CurrentConnectionString))
            {
                // The null and empty checks on pkey sit inside the where clause, so an empty or
                // null key matches no row and the method returns false.
                var existSecretary = from mp in context.SMSSecretaries
                                     where
                                         !mp.ID.Equals(pSmsSecretaryId) &&
                                         mp.Active.Equals(true) &&
                                         pkey != "" && pkey != null && (mp.KeyPersian == pkey || mp.KeyEnglish == pkey)
                                     select mp;
                if (existSecretary != null && existSecretary.Any())
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Creates one secretary row from the given fields and returns its ID as read after saving.
        /// </summary>
        public static int InsertSMSSecretary(string CurrentConnectionString, string pName, string pKeyPersian, string pKeyEnglish, string pText, string pTextForPerson, string pRandomText, bool pActive, byte pContain, string pDivToMail, string pDivToMob, bool pOnlineService, byte pPhoneListType, byte pMessageType)
        {
            // Starts at -1, but any failure in SaveChanges throws out of the method, so the value
            // is replaced whenever the method returns normally.
            int RESULT = -1;


            using (var context = new CalbevanEntities(CurrentConnectionString))
            {
                var SMSSecretary = new SMSSecretary();
                SMSSecretary.Name = pName;

                // Optional text fields are only set when not null, so a null argument leaves the
                // property at the value the new entity starts with, while an empty string is
                // stored as given.
                if (pKeyPersian != null) { SMSSecretary.KeyPersian = pKeyPersian; }
                if (pKeyEnglish != null) { SMSSecretary.KeyEnglish = pKeyEnglish; }
                SMSSecretary.Text = pText;
                if (pTextForPerson != null) { SMSSecretary.TextForPerson = pTextForPerson; }

                // pRandomText is stored in the Parameter property of the entity.
                if (pRandomText != null) { SMSSecretary.Parameter = pRandomText; }

                SMSSecretary.Active = pActive;
                SMSSecretary.Contain = pContain;
                if (pDivToMail != null) { SMSSecretary.DivToMail = pDivToMail; }
                if (pDivToMob != null) { SMSSecretary.DivToMob = pDivToMob; }
                SMSSecretary.OnlineService = pOnlineService;
                SMSSecretary.PhoneListType = pPhoneListType;
                SMSSecretary.MessageType = pMessageType;

                // Add marks the entity for insertion and SaveChanges writes it; nothing is stored
                // before SaveChanges runs.
                context.SMSSecretaries.Add(SMSSecretary);
                context.SaveChanges();

                // ID is read only after SaveChanges, when the entity framework has written the
                // stored key back to the entity.
                RESULT = SMSSecretary.ID;

            }
            return RESULT;

        }


    }

}
