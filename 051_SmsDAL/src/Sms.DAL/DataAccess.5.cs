/*
 * Static data-access methods over SmsContext. They read the settings record, maintain secretary
 * rules with their mobile lists, matches with their participants and mobile lists, selection
 * matches, and scheduled messages with their recipient lists. They also read and update the
 * outgoing queue through a stored procedure and store sent-message records. Each method opens its
 * own short-lived context, so no state is shared between calls and every returned entity comes
 * from a context that is already disposed. Most methods catch any exception, log it through
 * Logger.Log and return a default (null, an empty list, 0 or false). GetADSecretaries,
 * GetSchedulingSMSBySearch, AddSchedulingSms and EditSchedulingSms have no catch and let
 * exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sms.Common;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using Calbevan.Loger;
using System.Linq.Expressions;
using System.Threading;
using System.Data.Entity;
using Calbevan.Communication;
using Calbevan.Communication.ProcessResult.Model;
using Calbevan.Communication.SendingItem.Model;
using Calbevan.Communication.Common.RequestItemParameters;

namespace Sms.DAL
{
    public partial class DataAccess
    {
        // SMS
        public static Settings GetSettings()
        {
            // Stays null when the settings table has no row, because FirstOrDefault yields null,
            // and also when the query throws. Callers must be ready for a null result.
            Settings objSettings = null;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    // Only the first row of SMSSettings is read, so settings are handled as one
                    // record. Text columns used as flags are compared with the literal "True" to
                    // produce booleans, and a null column gives false. The projection builds a new
                    // Settings object rather than returning the entity itself.
                    objSettings = (from setting in db.SMSSettings
                                   select new Settings()
                                   {
                                       ChequeSendDevice = setting.ChequeSendDevice,
                                       User = setting.SmsUserName,
                                       Pass = setting.SmsPassword,
                                       RememberMe = (setting.SmsRememberMe == "True") ? true : false,
                                       https = (setting.SmsHttps == "True") ? true : false,
                                       ServiceProviderName = setting.SmsServiceProviderName,
                                       IsActiveWebServiceSms = (setting.IsActiveWebServiceSms == "True") ? true : false,
                                       ComPort = setting.ComPort,
                                       BaudRate = Convert.ToInt32(setting.BaudRate),
                                       ModemDevice = (setting.ModemDevice == "True") ? true : false,
                                       DefaultSendDevice = setting.DefaultSendDevice,
                                       EmailAddress = setting.EmailAddress,
                                       OutGoingServer = setting.OutGoingServer,
                                       EmailPass = setting.EmailAddressPassword,
                                       EmailSubject = setting.EmailSubject,
                                       EmailDisplayName = setting.EmailDisplayName,
                                       EmailPort = Convert.ToInt32(setting.EmailPort),
                                       EmailSSL = (setting.EmailSSL == "True") ? true : false,
                                       UserVoice = setting.VoiceUserName,
                                       PassVoice = setting.VoicePassword,
                                       RememberMeVoice = (setting.VoiceRememberMe == "True") ? true : false,
                                       httpsVoice = (setting.VoiceHttps == "True") ? true : false,
                                       VoiceServiceProviderName = setting.VoiceServiceProviderName,
                                       DivToEmail = setting.DivToEmail,
                                       DivToMobile = setting.DivToMobile,
                                       OrderKey = setting.OrderKey,
                                       RemainKey = setting.RemainKey,
                                       PeriodKey = setting.PeriodKey,
                                       LastFactKey = setting.LastTFactKey,
                                       PassKey = setting.PassKey,
                                       PriceKey = setting.PriceKey,
                                       FormatOrderSms = setting.FormatOrderSms,
                                       ValidationOrderSms = Convert.ToInt32(setting.ValidationOrderSms),
                                       DelimiterOrderSms = Convert.ToChar(setting.DelimiterOrderSms),
                                       FactorPrint = (setting.FactorPrint == "True") ? true : false,
                                       CurrentTelegramSession = Convert.ToString(setting.CurrentTelegramSession),
                                   }).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed. The detail text prefixes "System.Data."
                // to the name returned by GetBaseMethodInfo and appends the exception message,
                // while the exception's type name goes in as the first argument. Every catch block
                // below repeats this same pattern.
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return objSettings;
        }

        /// <summary>
        /// Clears the whole mobile list of one secretary, with the parameter compared against
        /// SecretaryID. A secretary with no list rows is not an error; SaveChanges then simply has
        /// nothing to write.
        /// </summary>
        public static bool DeleteSecretaryMobileList(int pSmsSecretaryId)
        {
            bool flag = false;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    // RemoveRange enumerates the query, so the matching rows are loaded and marked
                    // deleted in this context. Nothing reaches the database until SaveChanges on
                    // the next line.
                    db.SmsSecretaryMobileLists.RemoveRange(db.SmsSecretaryMobileLists.Where(i => i.SecretaryID == pSmsSecretaryId));
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return flag;
        }


        #region SMSSecretary
        /// <summary>
        /// Searches secretaries with a test on one property, chosen by name from the ScopeSearch
        /// value. The result holds copies of the rows, or an empty list when nothing matches or the
        /// search fails.
        /// </summary>
        public static List<SMSSecretary> GetSecretaries(ScopeSearch scope, string strSearch)
        {
            List<SMSSecretary> lstSmsSecretary = new List<SMSSecretary>();
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    // Builds the predicate name => name.<scope> == strSearch at run time so EF can
                    // translate it to SQL. If SMSSecretary has no property named like the enum
                    // value, GetProperty returns null and Expression.Property throws; the catch
                    // logs this and an empty list is returned. The property must also be of type
                    // string, because Expression.Equal is given a string constant.
                    ParameterExpression pe = Expression.Parameter(typeof(SMSSecretary), "name");
                    Expression left = Expression.Property(pe, typeof(SMSSecretary).GetProperty(scope.ToString()));
                    Expression right = Expression.Constant(strSearch);
                    Expression e1 = Expression.Equal(left, right);

                    Expression pe1 = e1;

                    if (scope == ScopeSearch.All)
                    {
                        pe1 = Expression.Not(e1);
                    }

                    // For NotLike, e1 is replaced by an inequality on the same property and
                    // constant. The lambda below is therefore built with != instead of ==.
                    if (scope == ScopeSearch.NotLike)
                    {
                        e1 = Expression.NotEqual(left, right);
                    }

                    // The lambda is formed from e1 and the original parameter pe, which must be
                    // the same ParameterExpression instance used inside e1. ToList runs the query
                    // while the context is still open.
                    var results = db.SMSSecretaries.Where(Expression.Lambda<Func<SMSSecretary, bool>>(e1, new ParameterExpression[] { pe })).ToList();

                    // Each row is copied into a new SMSSecretary carrying the listed fields, so
                    // the caller never gets the instances the context loaded. Fields not copied
                    // here keep their default values.
                    foreach (SMSSecretary item in results)
                    {
                        SMSSecretary objSMSSecretary = new SMSSecretary();
                        objSMSSecretary.ID = item.ID;
                        objSMSSecretary.Name = item.Name;
                        objSMSSecretary.KeyPersian = item.KeyPersian;
                        objSMSSecretary.KeyEnglish = item.KeyEnglish;
                        objSMSSecretary.Text = item.Text;
                        objSMSSecretary.Parameter = item.Parameter;
                        objSMSSecretary.Active = item.Active;
                        objSMSSecretary.Contain = item.Contain;
                        objSMSSecretary.DivToMail = item.DivToMail;
                        objSMSSecretary.DivToMob = item.DivToMob;
                        objSMSSecretary.OnlineService = item.OnlineService;
                        lstSmsSecretary.Add(objSMSSecretary);
                    }
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return lstSmsSecretary;
        }

        /// <summary>
        /// Returns the secretaries other than the preparation entry, as copies. Unlike the other
        /// readers it has no try/catch, so database errors reach the caller.
        /// </summary>
        public static List<SMSSecretary> GetADSecretaries()
        {
            List<SMSSecretary> lstSmsSecretary = new List<SMSSecretary>();

            using (SmsContext db = new SmsContext())
            {
                // Because the two conditions are joined with &&, a row is left out when either key
                // matches. That means KeyPersian equal to the fixed Persian text, or KeyEnglish
                // equal to "PrepareSms".
                var results = (from item in db.SMSSecretaries
                               where item.KeyPersian != "آماده سازی متن پیام" && item.KeyEnglish != "PrepareSms"
                               select item).ToList();

                // Copies the same fields as GetSecretaries, for the same reason: the returned
                // objects are separate from the loaded ones.
                foreach (SMSSecretary item in results)
                {
                    SMSSecretary objSMSSecretary = new SMSSecretary();
                    objSMSSecretary.ID = item.ID;
                    objSMSSecretary.Name = item.Name;
                    objSMSSecretary.KeyPersian = item.KeyPersian;
                    objSMSSecretary.KeyEnglish = item.KeyEnglish;
                    objSMSSecretary.Text = item.Text;
                    objSMSSecretary.Parameter = item.Parameter;
                    objSMSSecretary.Active = item.Active;
                    objSMSSecretary.Contain = item.Contain;
                    objSMSSecretary.DivToMail = item.DivToMail;
                    objSMSSecretary.DivToMob = item.DivToMob;
                    objSMSSecretary.OnlineService = item.OnlineService;
                    lstSmsSecretary.Add(objSMSSecretary);
                }
            }

            return lstSmsSecretary;
        }

        /// <summary>
        /// Inserts a copy of the given secretary and returns the ID the new entity holds after
        /// SaveChanges. It returns 0 when saving fails.
        /// </summary>
        public static int AddSecretary(SMSSecretary objSecretary)
        {
            int smsSecretaryId = 0;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    SMSSecretary objNewSecretary = new SMSSecretary();
                    // The input's ID is copied as well. The value returned is whatever the
                    // entity's ID is once SaveChanges has finished.
                    objNewSecretary.ID = objSecretary.ID;
                    objNewSecretary.Name = objSecretary.Name;
                    objNewSecretary.KeyPersian = objSecretary.KeyPersian;
                    objNewSecretary.KeyEnglish = objSecretary.KeyEnglish;
                    objNewSecretary.Text = objSecretary.Text;
                    objNewSecretary.Parameter = objSecretary.Parameter;
                    objNewSecretary.Active = objSecretary.Active;
                    objNewSecretary.Contain = objSecretary.Contain;
                    objNewSecretary.DivToMail = objSecretary.DivToMail;
                    objNewSecretary.DivToMob = objSecretary.DivToMob;
                    objNewSecretary.OnlineService = objSecretary.OnlineService;


                    db.SMSSecretaries.Add(objNewSecretary);
                    db.SaveChanges();
                    smsSecretaryId = objNewSecretary.ID;
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return smsSecretaryId;
        }

        /// <summary>
        /// Updates an existing secretary found by ID. It returns that ID, or 0 when no row has the
        /// ID or when saving fails.
        /// </summary>
        public static int EditSecretary(SMSSecretary objSecretary)
        {
            int smsSecretaryId = 0;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    SMSSecretary objNewSecretary = new SMSSecretary();
                    objNewSecretary.ID = objSecretary.ID;
                    // Existence is checked in memory: ToList loads every secretary row and
                    // List.Find scans it for the ID. objOldSecretary serves only as this existence
                    // test.
                    SMSSecretary objOldSecretary = db.SMSSecretaries.ToList().Find(i => i.ID == objNewSecretary.ID);

                    if (objOldSecretary != null)
                    {
                        // The stub holds only the ID when it is handed to db.Attach; the other
                        // fields are assigned afterwards and then SaveChanges is called. Each
                        // listed field is taken from the input as is, with no merging against the
                        // stored row, so callers should pass the complete record.
                        db.Attach(objNewSecretary);
                        objNewSecretary.ID = objSecretary.ID;
                        objNewSecretary.Name = objSecretary.Name;
                        objNewSecretary.KeyPersian = objSecretary.KeyPersian;
                        objNewSecretary.KeyEnglish = objSecretary.KeyEnglish;
                        objNewSecretary.Text = objSecretary.Text;
                        objNewSecretary.Parameter = objSecretary.Parameter;
                        objNewSecretary.Active = objSecretary.Active;
                        objNewSecretary.Contain = objSecretary.Contain;
                        objNewSecretary.DivToMail = objSecretary.DivToMail;
                        objNewSecretary.DivToMob = objSecretary.DivToMob;
                        objNewSecretary.OnlineService = objSecretary.OnlineService;

                        db.SaveChanges();
                        // On success this is simply the ID the caller passed in.
                        smsSecretaryId = objNewSecretary.ID;
                    }
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return smsSecretaryId;
        }

        /// <summary>
        /// Bool type for output delete ADConfig databyId
        /// </summary>
        public static bool DeleteADConfig(int id)
        {
            // Works on SMSSecretaries. The result is true only after SaveChanges succeeds; a
            // missing ID returns false without saving, and an exception is logged and also leaves
            // false.
            bool flag = false;

            try
            {
                using (SmsContext db = new SmsContext())
                {
                    var result = (from x in db.SMSSecretaries where x.ID == id select x).FirstOrDefault();

                    if (result != null)
                    {
                        db.SMSSecretaries.Remove(result);
                    }
                    else
                    {
                        // Returning inside the using block still disposes the context.
                        return false;
                    }

                    db.SaveChanges();
                    flag = true;
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return flag;
        }
        #endregion
        #region SMSSecretaryMobileList

        /// <summary>
        /// Returns the mobile numbers attached to one secretary, sorted by MobileNumber, with the
        /// parameter compared against SecretaryID. The list is empty when there are no rows or when
        /// the query fails.
        /// </summary>
        public static List<SmsSecretaryMobileList> GetSecretaryMobileList(int pSecretaryIndex)
        {
            List<SmsSecretaryMobileList> lstMobileNumbers = new List<SmsSecretaryMobileList>();
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    lstMobileNumbers = (from MobileList in db.SmsSecretaryMobileLists
                                        where MobileList.SecretaryID == pSecretaryIndex
                                        orderby MobileList.MobileNumber
                                        select MobileList).ToList();
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return lstMobileNumbers;
        }

        /// <summary>
        /// Adds the caller's own list items, not copies. Anything SaveChanges writes back, such as
        /// generated keys, therefore appears on the caller's objects. Returns the first item's ID,
        /// or 0 for an empty list or a failure.
        /// </summary>
        public static int AddSecretaryMobileList(List<SmsSecretaryMobileList> lstSmsMobileNumbers)
        {
            int id = 0;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    // Items must already carry their SecretaryID, because nothing here sets it. A
                    // null list makes AddRange throw; the exception is caught and the method
                    // returns 0.
                    db.SmsSecretaryMobileLists.AddRange(lstSmsMobileNumbers);

                    db.SaveChanges();

                    if (lstSmsMobileNumbers.Count > 0)
                    {
                        id = lstSmsMobileNumbers[0].ID;
                    }
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return id;
        }

        /// <summary>
        /// Replaces a secretary's whole mobile list. The existing rows for pSmsSecretaryId are
        /// marked deleted and the new items are added, and then one SaveChanges commits both.
        /// </summary>
        public static int ModifySecretaryMobileList(List<SmsSecretaryMobileList> lstSmsMobileNumbers, int pSmsSecretaryId)
        {
            int id = 0;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    // Removal is only staged here. Because deletions and insertions go through a
                    // single SaveChanges, EF runs them in one transaction, so if saving fails the
                    // old list stays in place.
                    db.SmsSecretaryMobileLists.RemoveRange(db.SmsSecretaryMobileLists.Where(i => i.SecretaryID == pSmsSecretaryId));

                    // The new items are not checked against pSmsSecretaryId; their SecretaryID
                    // values are saved as given. For example, replacing secretary 5's list with
                    // three items that each have SecretaryID 5 deletes the old rows of 5 and
                    // inserts the three new ones.
                    db.SmsSecretaryMobileLists.AddRange(lstSmsMobileNumbers);

                    db.SaveChanges();

                    if (lstSmsMobileNumbers.Count > 0)
                    {
                        id = lstSmsMobileNumbers[0].ID;
                    }
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return id;
        }



        /// <summary>
        /// Deletes one mobile-list row only when both its ID and its SecretaryID match, with the ID
        /// read from the passed item. When no row matches, nothing is saved.
        /// </summary>
        public static bool DeleteSecretaryMobileList(SmsSecretaryMobileList item, int pSmsSecretaryId)
        {
            bool flag = false;

            try
            {
                using (SmsContext db = new SmsContext())
                {
                    SmsSecretaryMobileList SmsSecretaryMobileList = db.SmsSecretaryMobileLists.Where(i => i.ID == item.ID && i.SecretaryID == pSmsSecretaryId).FirstOrDefault();
                    if (SmsSecretaryMobileList != null)
                    {
                        db.SmsSecretaryMobileLists.Remove(SmsSecretaryMobileList);
                        db.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return flag;
        }
        #endregion

        #region SMSMatch

        /// <summary>
        /// Returns all matches in ascending ID order, or an empty list on error.
        /// </summary>
        public static List<SMSMatch> GetMatches()
        {
            List<SMSMatch> lstSmsMatch = new List<SMSMatch>();
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    lstSmsMatch = (from item in db.SMSMatches
                                   orderby item.ID
                                   select item).ToList();
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return lstSmsMatch;
        }

        /// <summary>
        /// Inserts a copy of the match with its ID, type, question, dates, lottery settings, winner
        /// count, texts, online-service flag and device type. Returns the ID after SaveChanges, or
        /// 0 on failure.
        /// </summary>
        public static int AddMatch(SMSMatch objMatch)
        {
            int matchId = 0;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    SMSMatch objNewMatch = new SMSMatch();
                    objNewMatch.ID = objMatch.ID;
                    objNewMatch.Type = objMatch.Type;
                    objNewMatch.Question = objMatch.Question;
                    objNewMatch.StartDate = objMatch.StartDate;
                    objNewMatch.EndDate = objMatch.EndDate;
                    objNewMatch.LotteryTime = objMatch.LotteryTime;
                    objNewMatch.LotteryType = objMatch.LotteryType;
                    objNewMatch.NumberOfWinner = objMatch.NumberOfWinner;
                    objNewMatch.SMSTextForWinner = objMatch.SMSTextForWinner;
                    objNewMatch.AnswerSMSText = objMatch.AnswerSMSText;
                    objNewMatch.OnlineService = objMatch.OnlineService;
                    objNewMatch.DeviceType = objMatch.DeviceType;

                    db.SMSMatches.Add(objNewMatch);
                    db.SaveChanges();
                    matchId = objNewMatch.ID;
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return matchId;
        }

        /// <summary>
        /// Updates a match found by ID and returns that ID. It returns 0 when no match has the ID
        /// or when saving fails.
        /// </summary>
        public static int EditMatch(SMSMatch objMatch)
        {
            int matchId = 0;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    SMSMatch objNewMatch = new SMSMatch();
                    objNewMatch.ID = objMatch.ID;
                    // The existence check loads all matches with ToList and scans them with
                    // List.Find.
                    SMSMatch objOldMatch = db.SMSMatches.ToList().Find(i => i.ID == objNewMatch.ID);

                    if (objOldMatch != null)
                    {
                        // As in EditSecretary, the stub carries only the ID when passed to
                        // db.Attach, and every field is then set from the input without merging.
                        db.Attach(objNewMatch);
                        objNewMatch.ID = objMatch.ID;
                        objNewMatch.Type = objMatch.Type;
                        objNewMatch.Question = objMatch.Question;
                        objNewMatch.StartDate = objMatch.StartDate;
                        objNewMatch.EndDate = objMatch.EndDate;
                        objNewMatch.LotteryTime = objMatch.LotteryTime;
                        objNewMatch.LotteryType = objMatch.LotteryType;
                        objNewMatch.NumberOfWinner = objMatch.NumberOfWinner;
                        objNewMatch.SMSTextForWinner = objMatch.SMSTextForWinner;
                        objNewMatch.AnswerSMSText = objMatch.AnswerSMSText;
                        objNewMatch.OnlineService = objMatch.OnlineService;
                        objNewMatch.DeviceType = objMatch.DeviceType;

                        db.SaveChanges();
                        matchId = objNewMatch.ID;
                    }
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return matchId;
        }

        /// <summary>
        /// Deletes a match together with its participants and its mobile list. Returns true after
        /// the match's SaveChanges succeeds, and false for a missing ID or an error.
        /// </summary>
        public static bool DeleteMatch(int id)
        {
            bool flag = false;

            try
            {
                using (SmsContext db = new SmsContext())
                {
                    var result = (from x in db.SMSMatches where x.ID == id select x).FirstOrDefault();

                    if (result != null)
                    {
                        // Order matters. The match is only marked for deletion here, while
                        // DeleteMatchAnswer and DeleteMatchMobileList each open their own context
                        // and commit at once. The child rows are therefore gone before this
                        // context's SaveChanges removes the match, and they stay deleted even if
                        // that save fails. The boolean results of both calls are ignored.
                        db.SMSMatches.Remove(result);
                        DeleteMatchAnswer(id);
                        DeleteMatchMobileList(id);
                    }
                    else
                    {
                        return false;
                    }

                    db.SaveChanges();
                    flag = true;
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return flag;
        }

        #endregion
        #region SMSAnswerList

        /// <summary>
        /// Returns all participants of one match, earliest Date first, or an empty list on error.
        /// </summary>
        public static List<SMSMatchParticipant> GetMatchAnsweres(int pSmsMatchId)
        {
            List<SMSMatchParticipant> lstMatchAnswers = new List<SMSMatchParticipant>();
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    lstMatchAnswers = (from MatchAnwer in db.SMSMatchParticipants
                                       where MatchAnwer.MatchID == pSmsMatchId
                                       orderby MatchAnwer.Date
                                       select MatchAnwer).ToList();
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return lstMatchAnswers;
        }

        /// <summary>
        /// Runs the same query but keeps only the first pResult participants by Date; pResult is a
        /// row count, not an ID. For example, pResult 3 with five answers returns the three
        /// earliest, and pResult 0 returns an empty list.
        /// </summary>
        public static List<SMSMatchParticipant> GetMatchAnsweresWithId(int pSmsMatchId, int pResult)
        {
            List<SMSMatchParticipant> lstMatchAnswers = new List<SMSMatchParticipant>();
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    lstMatchAnswers = (from MatchAnwer in db.SMSMatchParticipants
                                       where MatchAnwer.MatchID == pSmsMatchId
                                       orderby MatchAnwer.Date
                                       select MatchAnwer).Take(pResult).ToList();
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return lstMatchAnswers;
        }

        /// <summary>
        /// Only MatchID, MobileNumber, Date and Text are copied. Unlike AddMatch, the ID is not
        /// copied, and the value the entity holds after SaveChanges is returned; on failure the
        /// result is 0.
        /// </summary>
        public static int AddMatchAnswers(SMSMatchParticipant objMatchAnswer)
        {
            int MatchAnswerID = 0;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    SMSMatchParticipant objNewMatchAnswer = new SMSMatchParticipant();
                    objNewMatchAnswer.MatchID = objMatchAnswer.MatchID;
                    objNewMatchAnswer.MobileNumber = objMatchAnswer.MobileNumber;
                    objNewMatchAnswer.Date = objMatchAnswer.Date;
                    objNewMatchAnswer.Text = objMatchAnswer.Text;

                    db.SMSMatchParticipants.Add(objNewMatchAnswer);
                    db.SaveChanges();
                    MatchAnswerID = objNewMatchAnswer.ID;
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return MatchAnswerID;
        }

        /// <summary>
        /// Updates a participant found by ID. The existence check loads the whole participants
        /// table into memory, and the stub is attached before its fields are set.
        /// </summary>
        public static int EditMatchAnswers(SMSMatchParticipant MatchAnswer)
        {
            int MatchAnswerID = 0;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    SMSMatchParticipant objNewMatchAnswer = new SMSMatchParticipant();
                    objNewMatchAnswer.ID = MatchAnswer.ID;
                    SMSMatchParticipant objOldMatchAnswer = db.SMSMatchParticipants.ToList().Find(i => i.ID == objNewMatchAnswer.ID);

                    if (objOldMatchAnswer != null)
                    {
                        db.Attach(objNewMatchAnswer);
                        objNewMatchAnswer.MatchID = MatchAnswer.MatchID;
                        objNewMatchAnswer.MobileNumber = MatchAnswer.MobileNumber;
                        objNewMatchAnswer.Date = MatchAnswer.Date;
                        objNewMatchAnswer.Text = MatchAnswer.Text;

                        db.SaveChanges();
                        MatchAnswerID = objNewMatchAnswer.ID;
                    }
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return MatchAnswerID;
        }

        /// <summary>
        /// The parameter is a match ID, not a participant ID, so every participant row of that
        /// match is removed. DeleteMatch calls this method, and it commits in its own context.
        /// </summary>
        public static bool DeleteMatchAnswer(int id)
        {
            bool flag = false;

            try
            {
                using (SmsContext db = new SmsContext())
                {
                    db.SMSMatchParticipants.RemoveRange(db.SMSMatchParticipants.Where(i => i.MatchID == id));
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return flag;
        }
        #endregion
        #region SMSMatchList

        /// <summary>
        /// Returns the mobile numbers attached to one match, sorted by MobileNumber.
        /// </summary>
        public static List<SMSMatchList> GetMatchMobileList(int pSmsMatchId)
        {
            List<SMSMatchList> lstMatchCondition = new List<SMSMatchList>();
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    lstMatchCondition = (from item in db.SMSMatchLists
                                         where item.MatchID == pSmsMatchId
                                         orderby item.MobileNumber
                                         select item).ToList();
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return lstMatchCondition;
        }

        /// <summary>
        /// Adds the caller's items themselves, so values written back by SaveChanges show on them.
        /// Returns the first item's ID, or 0 for an empty list or a failure. Each item's MatchID
        /// must be set by the caller.
        /// </summary>
        public static int AddMatchMobileList(List<SMSMatchList> lstSmsMobileNumbers)
        {
            int id = 0;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    db.SMSMatchLists.AddRange(lstSmsMobileNumbers);

                    db.SaveChanges();

                    if (lstSmsMobileNumbers.Count > 0)
                    {
                        id = lstSmsMobileNumbers[0].ID;
                    }
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return id;
        }

        /// <summary>
        /// Replaces a match's mobile list. Old rows of pSmsMatchId are marked deleted and the new
        /// items added, then one SaveChanges commits both in a single transaction.
        /// </summary>
        public static int ModifyMatchMobileList(List<SMSMatchList> lstSmsMobileNumbers, int pSmsMatchId)
        {
            int id = 0;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    db.SMSMatchLists.RemoveRange(db.SMSMatchLists.Where(i => i.MatchID == pSmsMatchId));

                    db.SMSMatchLists.AddRange(lstSmsMobileNumbers);

                    db.SaveChanges();

                    if (lstSmsMobileNumbers.Count > 0)
                    {
                        id = lstSmsMobileNumbers[0].ID;
                    }
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return id;
        }



        /// <summary>
        /// The parameter is a match ID, and every list row of that match is removed. DeleteMatch
        /// calls this method, and it commits in its own context.
        /// </summary>
        public static bool DeleteMatchMobileList(int id)
        {
            bool flag = false;

            try
            {
                using (SmsContext db = new SmsContext())
                {
                    db.SMSMatchLists.RemoveRange(db.SMSMatchLists.Where(i => i.MatchID == id));
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return flag;
        }
        #endregion
        #region SMSSelectionMatch

        /// <summary>
        /// Returns all selection matches in ascending ID order, or an empty list on error.
        /// </summary>
        public static List<SMSSelectionMatch> GetSelectionMatches()
        {
            List<SMSSelectionMatch> lstSmsMatch = new List<SMSSelectionMatch>();
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    lstSmsMatch = (from item in db.SMSSelectionMatches
                                   orderby item.ID
                                   select item).ToList();
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return lstSmsMatch;
        }

        /// <summary>
        /// Inserts a copy holding ID, MatchID, Title and Text. Returns the ID after SaveChanges, or
        /// 0 on failure.
        /// </summary>
        public static int AddSelectionMatch(SMSSelectionMatch objMatch)
        {
            int matchId = 0;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    SMSSelectionMatch objNewMatch = new SMSSelectionMatch();
                    objNewMatch.ID = objMatch.ID;
                    objNewMatch.MatchID = objMatch.MatchID;
                    objNewMatch.Title = objMatch.Title;
                    objNewMatch.Text = objMatch.Text;

                    db.SMSSelectionMatches.Add(objNewMatch);
                    db.SaveChanges();
                    matchId = objNewMatch.ID;
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return matchId;
        }

        /// <summary>
        /// Updates a selection match found by ID. The existence check loads the whole table into
        /// memory, and the stub is attached before its fields are set. Returns the ID, or 0 when
        /// not found or on failure.
        /// </summary>
        public static int EditSelectionMatch(SMSSelectionMatch objMatch)
        {
            int matchId = 0;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    SMSSelectionMatch objNewMatch = new SMSSelectionMatch();
                    objNewMatch.ID = objMatch.ID;
                    SMSSelectionMatch objOldMatch = db.SMSSelectionMatches.ToList().Find(i => i.ID == objNewMatch.ID);

                    if (objOldMatch != null)
                    {
                        db.Attach(objNewMatch);
                        objNewMatch.ID = objMatch.ID;
                        objNewMatch.MatchID = objMatch.MatchID;
                        objNewMatch.Title = objMatch.Title;
                        objNewMatch.Text = objMatch.Text;

                        db.SaveChanges();
                        matchId = objNewMatch.ID;
                    }
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return matchId;
        }

        /// <summary>
        /// Removes one selection match by ID. A missing ID returns false early without saving, and
        /// an exception is logged.
        /// </summary>
        public static bool DeleteSelectionMatch(int id)
        {
            bool flag = false;

            try
            {
                using (SmsContext db = new SmsContext())
                {
                    var result = (from x in db.SMSSelectionMatches where x.ID == id select x).FirstOrDefault();

                    if (result != null)
                    {
                        db.SMSSelectionMatches.Remove(result);
                    }
                    else
                    {
                        return false;
                    }

                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return flag;
        }

        #endregion
        #region SchedulingSms

        /// <summary>
        /// Asks the stored procedure rpGetSchedulingSmsRecordCountOfSearch for the number of
        /// scheduled messages matching device type, active flag and text, and reports whether that
        /// count is above zero.
        /// </summary>
        public static bool AnySchedulingSMSBySearch(SearchType objSearchCriteria)
        {
            bool blnAny = false;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    SqlParameter pmDeviceType = new SqlParameter("@DeviceType", objSearchCriteria.DeviceType);
                    SqlParameter pmIsActive = new SqlParameter("@IsActive", objSearchCriteria.Active);
                    SqlParameter pmSearchText = new SqlParameter("@SearchText", objSearchCriteria.Text);

                    // Single requires exactly one result row. An empty or multi-row result throws,
                    // is logged and leaves false, as does any database error.
                    int rcount = db.Database.SqlQuery<int>("rpGetSchedulingSmsRecordCountOfSearch @DeviceType, @IsActive, @SearchText", pmDeviceType, pmIsActive, pmSearchText).Single();
                    if (rcount > 0)
                    {
                        blnAny = true;
                    }
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return blnAny;
        }

        /// <summary>
        /// Returns one page of scheduled messages matching the criteria, newest ID first. It has no
        /// try/catch, so errors propagate to the caller.
        /// </summary>
        public static List<SMSScheduling> GetSchedulingSMSBySearch(SearchType objSearchCriteria)
        {
            List<SMSScheduling> lstSmsScheduling = new List<SMSScheduling>();
            using (SmsContext db = new SmsContext())
            {
                // Device types are compared by their enum names. Email and VoiceSMS form one
                // group, so searching for either returns rows of both, while any other type
                // matches only itself.
                string emailDevice = DeviceType.Email.ToString();
                string voiceDevice = DeviceType.VoiceSMS.ToString();

                // Text.Contains becomes a substring match in SQL, and Active must equal the
                // criteria's flag exactly. Offset is the number of rows to skip and Limit is an
                // end position, so Take gets Limit minus Offset. For example, Offset 20 with Limit
                // 30 skips the 20 newest rows and returns the next 10.
                lstSmsScheduling = (from item in db.SMSSchedulings
                                    where (item.DeviceType == objSearchCriteria.DeviceType ||
                                    (objSearchCriteria.DeviceType == emailDevice && item.DeviceType == voiceDevice) ||
                                    (objSearchCriteria.DeviceType == voiceDevice && item.DeviceType == emailDevice))
                                    && item.Active == objSearchCriteria.Active
                                    && item.Text.Contains(objSearchCriteria.Text)
                                    orderby item.ID descending
                                    select item).Skip(objSearchCriteria.Offset).Take(objSearchCriteria.Limit - objSearchCriteria.Offset).ToList();
            }

            return lstSmsScheduling;
        }

        /// <summary>
        /// Inserts a scheduled message without a try/catch, so failures reach the caller. The ID is
        /// not copied, and the value the entity holds after SaveChanges is returned.
        /// </summary>
        public static int AddSchedulingSms(SMSScheduling objSchedulingSms)
        {
            int pSchedulingSmsId = 0;

            using (SmsContext db = new SmsContext())
            {
                SMSScheduling objNewSchedulingSms = new SMSScheduling();
                objNewSchedulingSms.Text = objSchedulingSms.Text;
                objNewSchedulingSms.Active = objSchedulingSms.Active;
                objNewSchedulingSms.ActiveWebService = objSchedulingSms.ActiveWebService;
                objNewSchedulingSms.DeviceType = objSchedulingSms.DeviceType;
                objNewSchedulingSms.Duration = objSchedulingSms.Duration;

                db.SMSSchedulings.Add(objNewSchedulingSms);
                db.SaveChanges();
                pSchedulingSmsId = objNewSchedulingSms.ID;
            }

            return pSchedulingSmsId;
        }

        /// <summary>
        /// Updates a scheduled message found by ID and returns that ID, or 0 when none matches.
        /// There is no try/catch, so database errors propagate.
        /// </summary>
        public static int EditSchedulingSms(SMSScheduling objSchedulingSms)
        {
            int pSchedulingSmsId = 0;

            using (SmsContext db = new SmsContext())
            {
                // The lookup loads every scheduled message with ToList before Find scans for the
                // ID.
                SMSScheduling objOldSchedulingSms = db.SMSSchedulings.ToList().Find(i => i.ID == objSchedulingSms.ID);
                SMSScheduling objNewSchedulingSms = new SMSScheduling();
                objNewSchedulingSms.ID = objSchedulingSms.ID;

                if (objOldSchedulingSms != null)
                {
                    // The stub holds only the ID when attached. Text, Active, ActiveWebService,
                    // DeviceType and Duration are then set from the input without merging with the
                    // stored row.
                    db.Attach(objNewSchedulingSms);

                    objNewSchedulingSms.ID = objSchedulingSms.ID;
                    objNewSchedulingSms.Text = objSchedulingSms.Text;
                    objNewSchedulingSms.Active = objSchedulingSms.Active;
                    objNewSchedulingSms.ActiveWebService = objSchedulingSms.ActiveWebService;
                    objNewSchedulingSms.DeviceType = objSchedulingSms.DeviceType;
                    objNewSchedulingSms.Duration = objSchedulingSms.Duration;

                    db.SaveChanges();

                    pSchedulingSmsId = objNewSchedulingSms.ID;
                }
            }

            return pSchedulingSmsId;
        }

        /// <summary>
        /// Deletes a scheduled message and its recipient list. Returns true after SaveChanges, and
        /// false for a missing ID or an error.
        /// </summary>
        public static bool DeleteSchedulingSms(int id)
        {
            bool flag = false;

            try
            {
                using (SmsContext db = new SmsContext())
                {
                    var result = (from x in db.SMSSchedulings where x.ID == id select x).FirstOrDefault();

                    if (result != null)
                    {
                        db.SMSSchedulings.Remove(result);
                        // DeleteSchedulingMobileList commits in its own context right away. The
                        // recipient rows are therefore deleted before this context's SaveChanges,
                        // and they stay deleted even if removing the message then fails.
                        DeleteSchedulingMobileList(id);
                    }
                    else
                    {
                        return false;
                    }

                    db.SaveChanges();
                    flag = true;
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return flag;
        }

        #endregion
        #region SchedulingSmsDetail

        /// <summary>
        /// Returns the recipients of one scheduled message sorted by MobileNumber, with the
        /// parameter compared against SchedulingID.
        /// </summary>
        public static List<SMSSchedulingList> GetSchedulingMobileList(int pSmsSchedulingId)
        {
            List<SMSSchedulingList> lstScheduleList = new List<SMSSchedulingList>();
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    lstScheduleList = (from item in db.SMSSchedulingLists
                                       where item.SchedulingID == pSmsSchedulingId
                                       orderby item.MobileNumber
                                       select item).ToList();
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return lstScheduleList;
        }

        /// <summary>
        /// Adds the caller's items themselves and returns the first item's ID after SaveChanges, or
        /// 0 for an empty list or a failure. SchedulingID must already be set on each item.
        /// </summary>
        public static int AddSchedulingMobileList(List<SMSSchedulingList> lstSmsSchedulingList)
        {
            int id = 0;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    db.SMSSchedulingLists.AddRange(lstSmsSchedulingList);

                    db.SaveChanges();

                    if (lstSmsSchedulingList.Count > 0)
                    {
                        id = lstSmsSchedulingList[0].ID;
                    }
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return id;
        }

        /// <summary>
        /// Replaces a scheduled message's recipient list. Old rows of pSmsSchedulingId are marked
        /// deleted and the new items added in one SaveChanges, so a failed save keeps the old list.
        /// </summary>
        public static int ModifySchedulingMobileList(List<SMSSchedulingList> lstSmsSchedulingList, int pSmsSchedulingId)
        {
            int id = 0;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    db.SMSSchedulingLists.RemoveRange(db.SMSSchedulingLists.Where(i => i.SchedulingID == pSmsSchedulingId));

                    db.SMSSchedulingLists.AddRange(lstSmsSchedulingList);

                    db.SaveChanges();

                    if (lstSmsSchedulingList.Count > 0)
                    {
                        id = lstSmsSchedulingList[0].ID;
                    }
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return id;
        }

        /// <summary>
        /// Removes every recipient row whose SchedulingID matches. DeleteSchedulingSms calls this
        /// method before saving its own removal.
        /// </summary>
        public static bool DeleteSchedulingMobileList(int SchedulingID)
        {
            bool flag = false;

            try
            {
                using (SmsContext db = new SmsContext())
                {
                    db.SMSSchedulingLists.RemoveRange(db.SMSSchedulingLists.Where(i => i.SchedulingID == SchedulingID));
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return flag;
        }
        #endregion

        /// <summary>
        /// Reads the queued messages by calling sms_rpSendSMSInQueue with ActionNumber.Read.
        /// SqlQuery maps the result columns to SMSQueue properties by name, and on error an empty
        /// list is returned.
        /// </summary>
        public static List<SMSQueue> GetSMSQueue()
        {
            List<SMSQueue> lstSmsQueue = new List<SMSQueue>();
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    SqlParameter pmActionNumber = new SqlParameter("@ActionNumber", (int)ActionNumber.Read);
                    SqlParameter pmIsVoice;
                    // @IsVoice is 0 when AppTools.TypingAlgorithm is UserLevel and -1 otherwise;
                    // the procedure receives the value unchanged.
                    if (AppTools.TypingAlgorithm == TypingAlgorithm.UserLevel)
                    {
                        pmIsVoice = new SqlParameter("@IsVoice", 0);
                    }
                    else
                    {
                        pmIsVoice = new SqlParameter("@IsVoice", -1);
                    }
                    // The value is passed as short, so SqlParameter infers the SmallInt type for
                    // @fldSetting.
                    SqlParameter pmSmsSetting = new SqlParameter("@fldSetting", (short)1);

                    lstSmsQueue = db.Database.SqlQuery<SMSQueue>("sms_rpSendSMSInQueue @ActionNumber, @IsVoice, @fldSetting", pmActionNumber, pmIsVoice, pmSmsSetting).ToList();
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }

            return lstSmsQueue;
        }

        public static void UpdateSMSQueue(List<SMSQueue> lstSmsQueue)
        {
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    // One command runs per item, and each ExecuteSqlCommand takes effect
                    // immediately. If one throws, the loop stops: earlier items stay updated,
                    // later ones are not sent, and the failure is logged once. A null list throws
                    // at ForEach and is logged the same way.
                    lstSmsQueue.ForEach(item =>
                    {
                        SqlParameter pmActionNumber = new SqlParameter("@ActionNumber", (int)ActionNumber.Update);
                        SqlParameter pmId = new SqlParameter("@fldID", item.ID);
                        SqlParameter pmLock = new SqlParameter("@fldLock", item.Lock);
                        SqlParameter pmSendStatus = new SqlParameter("@fldSendStatus", item.SendStatus);

                        db.Database.ExecuteSqlCommand("sms_rpSendSMSInQueue @ActionNumber, @fldID, @fldLock, @fldSendStatus", pmActionNumber, pmId, pmLock, pmSendStatus);
                    });
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }
        }

        /// <summary>
        /// Stores a sent-message record copying RecivedSMSID, Senttime, Typerequest and Response
        /// from the input.
        /// </summary>
        public static int AddSentSm(SentSM objSentSm)
        {
            int id = 0;
            try
            {
                using (SmsContext db = new SmsContext())
                {
                    SentSM SentSMNew = new SentSM();
                    SentSMNew.RecivedSMSID = objSentSm.RecivedSMSID;
                    SentSMNew.Senttime = objSentSm.Senttime;
                    SentSMNew.Typerequest = objSentSm.Typerequest;
                    SentSMNew.Response = objSentSm.Response;
                    db.SentSMs.Add(SentSMNew);
                    db.SaveChanges();
                    // The returned value is the RecivedSMSID copied from the input, not a key
                    // produced by the insert. Success returns the caller's own value, and failure
                    // returns 0.
                    id = SentSMNew.RecivedSMSID;
                }
            }
            catch (Exception ex)
            {
                string detail = "System.Data." + DataAccess.GetBaseMethodInfo().Name.ToString() + ":" + ex.Message.ToString();
                Logger.Log(ex.GetType().ToString(), ex.Message, Logger.LogType.Error, detail);
            }
            return id;
        }
    }
}
