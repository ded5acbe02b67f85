/*
 * Static helpers that read and write the SMS tables through one shared Entity Framework context,
 * Database: FreeSM, SMSTemplateGroup, SMSTemplate, SMSText, SMSQueue, SMSService, RecivedSM,
 * Settings and SMSLog. Most methods fetch a row with SingleOrDefault, change or remove the tracked
 * entity and call SaveChanges, while bulk deletes send raw SQL through ExecuteSql. Since every
 * method shares the same context, each SaveChanges also writes any other changes still pending on
 * it. Most methods catch their own errors and turn them into false, 0 or nothing, but ExecuteSql
 * and EditSettings let exceptions reach the caller. Queuing methods insert an SMSQueue row first
 * and then run ObserverSMS.SMSQueueObserve so the new row is picked up.
 */
using Sms.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Windows.Forms;
using Telegram.Td.Api;

namespace Sms.DAL
{
    public partial class DataAccess
    {
        /// <summary>
        /// Runs raw SQL on the shared context's connection and returns the number of affected rows.
        /// Values in pars are bound as command parameters, so callers should pass values there
        /// instead of building them into sql. It has no catch, so every Remove*Sent/NotSent wrapper
        /// depends on its own try block to turn a database error into false.
        /// </summary>
        public static int ExecuteSql(string sql, params object[] pars)
            {
                return Database.Database.ExecuteSqlCommand(sql, pars);
            }

            public static int GetMaxIdSmsServiece()
            {
                // The query reads the largest MessageID straight from the SmsService table, not
                // through an entity set.
                try
                {
                    return Database.Database.SqlQuery<int>("select max(MessageID)  from [SmsService]").FirstOrDefault();
                }
                catch
                {
                    // Any failure of the query ends here, so a caller can't tell an error from a
                    // table whose largest MessageID really is 0.
                    return 0;
                }
            }

            /// <summary>
            /// Records one outgoing message as a FreeSM row. The MessageID argument is stored in
            /// SMSServiceID, which ties the row to the service message it came from. All field
            /// values are stored as given, with dates and times kept as strings.
            /// </summary>
            public static void Add(int MessageID, string MobileNum, string Part, string SMSNumber, string SentDate, string SentTime, string DeviceType)
            {
                try
                {
                    FreeSM freeSM = new FreeSM()
                    {
                        SMSServiceID = MessageID,
                        MobileNum = MobileNum,
                        Part = Part,
                        SMSNumber = SMSNumber,
                        SentDate = SentDate,
                        SentTime = SentTime,
                        DeviceType = DeviceType,
                    };

                    // Add only marks the entity for insertion; the row reaches the database on
                    // SaveChanges, which also assigns its key.
                    Database.FreeSM.Add(freeSM);
                    Database.SaveChanges();
                }
                catch (Exception exp)
                {
                }
            }

            /// <summary>
            /// Sets the DeliveryTime of the FreeSM row whose id matches, keeping the string exactly
            /// as passed. Nothing is returned, and the catch hides every failure from the caller.
            /// </summary>
            public static void Update(int id, string Deliverytime)
            {
                try
                {
                    // SingleOrDefault throws if more than one row has this id, and that exception
                    // lands in the empty catch.
                    FreeSM freeSM = Database.FreeSM.SingleOrDefault(p => p.id == id);
                    freeSM.DeliveryTime = Deliverytime;
                    Database.SaveChanges();
                }
                catch (Exception exp)
                {
                }
            }

            /// <summary>
            /// Inserts the given group and returns true once SaveChanges succeeds; a database error
            /// returns false and the group stays attached to the context.
            /// </summary>
            public static bool AddTemplateGroup(SMSTemplateGroup smsTemplateGroup)
            {
                try
                {
                    Database.SMSTemplateGroup.Add(smsTemplateGroup);
                    Database.SaveChanges();
                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            /// <summary>
            /// Only Name is copied from the argument onto the stored group; its other properties
            /// are not written.
            /// </summary>
            public static bool EditTemplateGroup(SMSTemplateGroup smsTemplateGroup)
            {
                try
                {
                    SMSTemplateGroup Updatetemp = Database.SMSTemplateGroup.SingleOrDefault(a => a.ID == smsTemplateGroup.ID);
                    if (Updatetemp != null)
                        Updatetemp.Name = smsTemplateGroup.Name;
                    // SaveChanges runs even when no group matched, so a missing ID still returns
                    // true without changing anything.
                    Database.SaveChanges();

                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            /// <summary>
            /// Deletes the group with this ID. When none matches, Remove receives null and throws,
            /// so the method returns false instead of true.
            /// </summary>
            public static bool RemoveTemplateGroup(int id)
            {
                try
                {
                    SMSTemplateGroup removeTempGroup = Database.SMSTemplateGroup.SingleOrDefault(a => a.ID == id);
                    Database.SMSTemplateGroup.Remove(removeTempGroup);
                    Database.SaveChanges();
                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            /// <summary>
            /// Moves a template to another group and renames it. GroupID and Title are copied onto
            /// the tracked template; body is not written to it. Returns false when no template has
            /// this id or when saving fails.
            /// </summary>
            public static bool MoveTemplatGroup(int id, int groupid, string title, string body)
            {
                try
                {
                    SMSTemplate moveTemplate = Database.SMSTemplate.SingleOrDefault(a => a.ID == id);
                    if (moveTemplate != null)
                    {
                        moveTemplate.GroupID = groupid;
                        moveTemplate.Title = title;
                        Database.SaveChanges();
                        return true;
                    }
                    else
                        return false;
                }
                catch
                {
                    return false;
                }
            }

            /// <summary>
            /// Resolves which group a template should use. When id matches a group, id comes back
            /// unchanged. When it matches none and groups exist, the ID of the first group read is
            /// returned instead: with id 7 and groups 3 and 5 stored, the result is the ID of
            /// whichever of 3 and 5 the query yields first. When the table is empty, id comes back
            /// as passed, even if that is null.
            /// </summary>
            public static int? GetTemlateGroupForTemplates(int? id)
            {
                try
                {
                    SMSTemplateGroup retGroup = Database.SMSTemplateGroup.SingleOrDefault(p => p.ID == id);
                    // ToList loads the whole table into memory both times. With no ORDER BY, the
                    // group counted as first depends on the order the database returns rows in.
                    if (retGroup == null && Database.SMSTemplateGroup.ToList().Count > 0)

                        return Database.SMSTemplateGroup.ToList().FirstOrDefault().ID;

                    return id;

                }
                catch (Exception exp)
                {
                    // An error returns 0, which callers may confuse with a real group ID of 0.
                    return 0;
                }
            }

            /// <summary>
            /// Always inserts a new SMSTemplate built from groupid, title and body; id is not read,
            /// and the new row's key is left for the database to assign.
            /// </summary>
            public static bool CopyTemplate(int? id, int? groupid, string title, string body)
            {
                try
                {
                    SMSTemplate Template = new SMSTemplate();

                    Template.GroupID = groupid;
                    Template.Title = title;
                    Template.Text = body;
                    Database.SMSTemplate.Add(Template);
                    Database.SaveChanges();
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            /// <summary>
            /// Deletes one SMSText row by id. A missing id makes Remove throw, which returns false.
            /// </summary>
            public static bool RemoveSmsText(int id)
            {
                try
                {
                    SMSText RemoveSmsText = Database.SMSText.SingleOrDefault(a => a.id == id);
                    Database.SMSText.Remove(RemoveSmsText);
                    Database.SaveChanges();
                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            /// <summary>
            /// Each id is deleted and saved on its own, and RemoveSmsText catches its own errors,
            /// so a failed id does not stop the loop and the method still returns true. Only a null
            /// ids array, which makes the foreach throw, returns false.
            /// </summary>
            public static bool RemoveSmsTexts(int[] ids)
            {
                try
                {
                    foreach (int id in ids)
                        DataAccess.RemoveSmsText(id);

                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            public static bool RemoveSmsTextsNotSent()
            {
                try
                {
                    // Deletes, in a single statement, every SMSText row whose delete_bit is 0,
                    // bypassing entities the context may already be tracking.
                    DataAccess.ExecuteSql("DELETE FROM SMSText WHERE delete_bit=0");

                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            public static bool RemoveSmsTextsSent()
            {
                try
                {
                    // Same as RemoveSmsTextsNotSent, but for rows with delete_bit 1.
                    DataAccess.ExecuteSql("DELETE FROM SMSText WHERE delete_bit=1");

                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            /// <summary>
            /// Queues a message, using the Reaminning value supplied by the caller, unlike SendSms,
            /// which works it out. DeviceType defaults to "P". The observer runs on the calling
            /// thread, and any error is logged, not returned.
            /// </summary>
            public static void Add(string MobileNum, string Reaminning, string SendDate, string SendTime, string Message, string DeviceType = "P")
            {
                try
                {
                    SMSQueue smsqueue = new SMSQueue();
                    smsqueue.MobileNum = MobileNum;
                    smsqueue.Reaminning = Reaminning;
                    // SendTime joins the date and time strings with one space, so "D" and "10:30"
                    // are stored as "D 10:30".
                    smsqueue.SendTime = SendDate + " " + SendTime;
                    // InsertDate uses DateTime's default ToString, so its format follows the
                    // current culture of the machine.
                    smsqueue.InsertDate = DateTime.Now.ToString();
                    smsqueue.Message = Message;
                    smsqueue.DeviceType = DeviceType;
                    Database.SMSQueue.Add(smsqueue);


                    Database.SaveChanges();

                    // The observer starts only after SaveChanges succeeds, so the new row is
                    // already in the table when the queue is read.
                    ObserverSMS obs = new ObserverSMS();
                    obs.SMSQueueObserve();
                }
                catch (Exception ex)
                {
                    // The log label reads AddSMSQueue here and in SendSms, so the log alone
                    // doesn't show which method failed.
                    Calbevan.Loger.Loger.WriteError(ex, "Error In DataAccess.AddSMSQueue");
                }
            }

            /// <summary>
            /// Deletes one queue row by id; a missing id makes Remove throw and return false.
            /// </summary>
            public static bool RemoveSmsQueue(int id)
            {
                try
                {
                    SMSQueue sms = Database.SMSQueue.SingleOrDefault(a => a.id == id);
                    Database.SMSQueue.Remove(sms);

                    Database.SaveChanges();
                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            /// <summary>
            /// Same loop pattern as RemoveSmsTexts: every id is tried and saved on its own, and
            /// only a null array returns false.
            /// </summary>
            public static bool RemoveSmsQueue(int[] ids)
            {
                try
                {
                    foreach (int id in ids)
                        DataAccess.RemoveSmsQueue(id);

                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            public static bool RemoveSmsQueueNotSent()
            {
                try
                {
                    // Deletes, in a single statement, every SMSQueue row whose Send_bit is 0.
                    DataAccess.ExecuteSql("DELETE FROM SMSQueue WHERE Send_bit=0");

                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            public static bool RemoveSmsQueueSent()
            {
                try
                {
                    // Deletes, in a single statement, every SMSQueue row whose Send_bit is 1.
                    DataAccess.ExecuteSql("DELETE FROM SMSQueue WHERE Send_bit=1");

                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            /// <summary>
            /// Unlike the other single-row removers, a missing ID is checked first, so it returns
            /// true without calling SaveChanges.
            /// </summary>
            public static bool RemoveSmsService(int id)
            {
                try
                {
                    var removesms = Database.SMSService.SingleOrDefault(I => I.ID == id);
                    if (removesms != null)
                    {
                        Database.SMSService.Remove(removesms);
                        Database.SaveChanges();
                    }
                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            /// <summary>
            /// Loops over the ids as the other batch removers do; ids with no row just pass
            /// through, and only a null array returns false.
            /// </summary>
            public static bool RemoveSmsService(int[] ids)
            {
                try
                {
                    foreach (int id in ids)
                        DataAccess.RemoveSmsService(id);

                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            public static bool RemoveSmsServiceNotSent()
            {
                try
                {
                    // Selects the SMSService rows to delete by their Receivedemail column (0
                    // here), not by a send flag.
                    DataAccess.ExecuteSql("DELETE FROM SMSService WHERE Receivedemail =0 ");

                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            public static bool RemoveSmsServiceSent()
            {
                try
                {
                    // Deletes every SMSService row whose Receivedemail is 1.
                    DataAccess.ExecuteSql("DELETE FROM SMSService WHERE Receivedemail =1 ");

                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            /// <summary>
            /// Deletes one received message by ID; a missing ID makes Remove throw, which returns
            /// false.
            /// </summary>
            public static bool RemoveRecivedSMS(int id)
            {
                try
                {
                    RecivedSM removeSMS = Database.RecivedSM.SingleOrDefault(a => a.ID == id);
                    Database.RecivedSM.Remove(removeSMS);

                    Database.SaveChanges();
                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            /// <summary>
            /// Batch form of RemoveRecivedSMS(int). Each ID is saved separately, so earlier
            /// deletions stay if a later one fails.
            /// </summary>
            public static bool RemoveRecivedSMS(int[] ids)
            {
                try
                {
                    foreach (int id in ids)
                        DataAccess.RemoveRecivedSMS(id);

                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            /// <summary>
            /// Copies the five message fields from the FreeReciveSM argument into a new RecivedSM
            /// row; other members of the argument are not read. Failures are swallowed.
            /// </summary>
            public static void AddSms(FreeReciveSM settings)
            {
                try
                {
                    RecivedSM recivedsms = new RecivedSM();
                    recivedsms.Mobilenum = settings.Mobilenum;
                    recivedsms.Reciveddate = settings.Reciveddate;
                    recivedsms.Recivedtime = settings.Recivedtime;
                    recivedsms.Textmessage = settings.Textmessage;
                    recivedsms.DeviceType = settings.DeviceType;
                    Database.RecivedSM.Add(recivedsms);
                    Database.SaveChanges();
                }
                catch (Exception exp)
                {
                }
            }

            /// <summary>
            /// The overload with no arguments empties the whole RecivedSM table in one statement.
            /// </summary>
            public static bool RemoveRecivedSMS()
            {
                try
                {
                    DataAccess.ExecuteSql("DELETE FROM RecivedSM ");

                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }


            /// <summary>
            /// Inserts the given Settings object as a new row; errors are swallowed, so the caller
            /// gets no sign the row was not saved.
            /// </summary>
            public static void AddSettings(Common.Settings settings)
            {
                try
                {
                    Database.Settings.Add(settings);
                    Database.SaveChanges();
                }
                catch (Exception exp)
                {
                }
            }

            /// <summary>
            /// Writes the in-memory singleton Common.Settings.GetInstance to the Settings row with
            /// ID 1, inserting a new row if none exists. There is no try/catch, so database errors
            /// propagate to the caller and true is returned only after a successful save. Both
            /// branches copy the same list of properties, so a new setting must be added to both or
            /// it will be saved in only one case.
            /// </summary>
            public static bool EditSettings()
            {
                Settings editsettings = Database.Settings.SingleOrDefault(p => p.ID == 1);
                if (editsettings == null)
                {
                    // The key of this new row isn't set here, so whatever ID it gets comes from
                    // the entity's defaults or the database.
                    Common.Settings settings = new Common.Settings();

                    settings.FASMSCost = Common.Settings.GetInstance.FASMSCost;
                    settings.ENSMSCost = Common.Settings.GetInstance.ENSMSCost;

                    settings.BirthDayBit = Common.Settings.GetInstance.BirthDayBit;
                    settings.BirthDayText = Common.Settings.GetInstance.BirthDayText;
                    settings.BirthDayDays = Common.Settings.GetInstance.BirthDayDays;
                    settings.BirthDaySendDevice = Common.Settings.GetInstance.BirthDaySendDevice;


                    settings.FactorReciveBit = Common.Settings.GetInstance.FactorReciveBit;
                    settings.FactorReciveText = Common.Settings.GetInstance.FactorReciveText;
                    settings.FactorReciveDays = Common.Settings.GetInstance.FactorReciveDays;
                    settings.FactorSendDevice = Common.Settings.GetInstance.FactorSendDevice;

                    settings.LoanBit = Common.Settings.GetInstance.LoanBit;
                    settings.LoanText = Common.Settings.GetInstance.LoanText;
                    settings.LoanDays = Common.Settings.GetInstance.LoanDays;
                    settings.LoanSendDevice = Common.Settings.GetInstance.LoanSendDevice;

                    settings.ChequeBit = Common.Settings.GetInstance.ChequeBit;
                    settings.ChequeText = Common.Settings.GetInstance.ChequeText;
                    settings.ChequeDays = Common.Settings.GetInstance.ChequeDays;
                    settings.ChequeSendDevice = Common.Settings.GetInstance.ChequeSendDevice;

                    settings.User = Common.Settings.GetInstance.User;
                    settings.Pass = Common.Settings.GetInstance.Pass;
                    settings.RememberMe = Common.Settings.GetInstance.RememberMe;
                    settings.https = Common.Settings.GetInstance.https;
                    settings.ServiceProviderName = Common.Settings.GetInstance.ServiceProviderName;
                    settings.IsActiveWebServiceSms = Common.Settings.GetInstance.IsActiveWebServiceSms;

                    settings.ComPort = Common.Settings.GetInstance.ComPort;
                    settings.BaudRate = Common.Settings.GetInstance.BaudRate;
                    settings.ModemDevice = Common.Settings.GetInstance.ModemDevice;
                    settings.ModemDevice = Common.Settings.GetInstance.ModemDevice;
                    settings.DefaultSendDevice = Common.Settings.GetInstance.DefaultSendDevice;


                    settings.DefaultSendDevice = Common.Settings.GetInstance.DefaultSendDevice;
                    settings.EmailAddress = Common.Settings.GetInstance.EmailAddress;
                    settings.OutGoingServer = Common.Settings.GetInstance.OutGoingServer;
                    settings.EmailPass = Common.Settings.GetInstance.EmailPass;
                    settings.EmailSubject = Common.Settings.GetInstance.EmailSubject;
                    settings.EmailDisplayName = Common.Settings.GetInstance.EmailDisplayName;

                    settings.EmailPort = Common.Settings.GetInstance.EmailPort;
                    settings.EmailSSL = Common.Settings.GetInstance.EmailSSL;

                    settings.UserVoice = Common.Settings.GetInstance.UserVoice;
                    settings.PassVoice = Common.Settings.GetInstance.PassVoice;
                    settings.httpsVoice = Common.Settings.GetInstance.httpsVoice;
                    settings.VoiceServiceProviderName = Common.Settings.GetInstance.VoiceServiceProviderName;


                    settings.DivToEmail = Common.Settings.GetInstance.DivToEmail;
                    settings.DivToMobile = Common.Settings.GetInstance.DivToMobile;
                    settings.OrderKey = Common.Settings.GetInstance.OrderKey;
                    settings.RemainKey = Common.Settings.GetInstance.RemainKey;
                    settings.PeriodKey = Common.Settings.GetInstance.PeriodKey;
                    settings.LastFactKey = Common.Settings.GetInstance.LastFactKey;
                    settings.PassKey = Common.Settings.GetInstance.PassKey;
                    settings.PriceKey = Common.Settings.GetInstance.PriceKey;
                    settings.FormatOrderSms = Common.Settings.GetInstance.FormatOrderSms;
                    settings.ValidationOrderSms = Common.Settings.GetInstance.ValidationOrderSms;
                    settings.DelimiterOrderSms = Common.Settings.GetInstance.DelimiterOrderSms;
                    settings.FactorPrint = Common.Settings.GetInstance.FactorPrint;

                    settings.CurrentTelegramSession = Common.Settings.GetInstance.CurrentTelegramSession;



                    // The row is added and saved only in this branch; the else branch changes the
                    // tracked entity in place and saves it.
                    Database.Settings.Add(settings);
                    Database.SaveChanges();
                }
                else
                {
                    // Each property is overwritten from the singleton, so every stored value is
                    // replaced, including values the singleton never loaded.
                    editsettings.FASMSCost = Common.Settings.GetInstance.FASMSCost;
                    editsettings.ENSMSCost = Common.Settings.GetInstance.ENSMSCost;

                    editsettings.BirthDayBit = Common.Settings.GetInstance.BirthDayBit;
                    editsettings.BirthDayText = Common.Settings.GetInstance.BirthDayText;
                    editsettings.BirthDayDays = Common.Settings.GetInstance.BirthDayDays;
                    editsettings.BirthDaySendDevice = Common.Settings.GetInstance.BirthDaySendDevice;

                    editsettings.FactorReciveBit = Common.Settings.GetInstance.FactorReciveBit;
                    editsettings.FactorReciveText = Common.Settings.GetInstance.FactorReciveText;
                    editsettings.FactorReciveDays = Common.Settings.GetInstance.FactorReciveDays;
                    editsettings.FactorSendDevice = Common.Settings.GetInstance.FactorSendDevice;

                    editsettings.LoanBit = Common.Settings.GetInstance.LoanBit;
                    editsettings.LoanText = Common.Settings.GetInstance.LoanText;
                    editsettings.LoanDays = Common.Settings.GetInstance.LoanDays;
                    editsettings.LoanSendDevice = Common.Settings.GetInstance.LoanSendDevice;

                    editsettings.ChequeBit = Common.Settings.GetInstance.ChequeBit;
                    editsettings.ChequeText = Common.Settings.GetInstance.ChequeText;
                    editsettings.ChequeDays = Common.Settings.GetInstance.ChequeDays;
                    editsettings.ChequeSendDevice = Common.Settings.GetInstance.ChequeSendDevice;

                    editsettings.User = Common.Settings.GetInstance.User;
                    editsettings.Pass = Common.Settings.GetInstance.Pass;
                    editsettings.RememberMe = Common.Settings.GetInstance.RememberMe;
                    editsettings.https = Common.Settings.GetInstance.https;
                    editsettings.ServiceProviderName = Common.Settings.GetInstance.ServiceProviderName;
                    editsettings.IsActiveWebServiceSms = Common.Settings.GetInstance.IsActiveWebServiceSms;

                    editsettings.ComPort = Common.Settings.GetInstance.ComPort;
                    editsettings.BaudRate = Common.Settings.GetInstance.BaudRate;
                    editsettings.ModemDevice = Common.Settings.GetInstance.ModemDevice;
                    editsettings.DefaultSendDevice = Common.Settings.GetInstance.DefaultSendDevice;

                    editsettings.EmailAddress = Common.Settings.GetInstance.EmailAddress;
                    editsettings.OutGoingServer = Common.Settings.GetInstance.OutGoingServer;
                    editsettings.EmailPass = Common.Settings.GetInstance.EmailPass;
                    editsettings.EmailSubject = Common.Settings.GetInstance.EmailSubject;
                    editsettings.EmailDisplayName = Common.Settings.GetInstance.EmailDisplayName;
                    editsettings.EmailPort = Common.Settings.GetInstance.EmailPort;
                    editsettings.EmailSSL = Common.Settings.GetInstance.EmailSSL;

                    editsettings.UserVoice = Common.Settings.GetInstance.UserVoice;
                    editsettings.PassVoice = Common.Settings.GetInstance.PassVoice;
                    editsettings.httpsVoice = Common.Settings.GetInstance.httpsVoice;
                    editsettings.VoiceServiceProviderName = Common.Settings.GetInstance.VoiceServiceProviderName;

                    editsettings.DivToEmail = Common.Settings.GetInstance.DivToEmail;
                    editsettings.DivToMobile = Common.Settings.GetInstance.DivToMobile;
                    editsettings.OrderKey = Common.Settings.GetInstance.OrderKey;
                    editsettings.RemainKey = Common.Settings.GetInstance.RemainKey;
                    editsettings.PeriodKey = Common.Settings.GetInstance.PeriodKey;
                    editsettings.LastFactKey = Common.Settings.GetInstance.LastFactKey;
                    editsettings.PassKey = Common.Settings.GetInstance.PassKey;
                    editsettings.PriceKey = Common.Settings.GetInstance.PriceKey;
                    editsettings.FormatOrderSms = Common.Settings.GetInstance.FormatOrderSms;
                    editsettings.ValidationOrderSms = Common.Settings.GetInstance.ValidationOrderSms;
                    editsettings.DelimiterOrderSms = Common.Settings.GetInstance.DelimiterOrderSms;
                    editsettings.FactorPrint = Common.Settings.GetInstance.FactorPrint;

                    editsettings.CurrentTelegramSession = Common.Settings.GetInstance.CurrentTelegramSession;
                    // SaveChanges sends only the properties whose values changed since the row was
                    // loaded.
                    Database.SaveChanges();
                }
                return true;
            }

            /// <summary>
            /// Deletes the Settings row with the given ID; a missing ID makes Remove throw, which
            /// returns false.
            /// </summary>
            public static bool RomeveSettings(int id)
            {
                try
                {
                    Common.Settings removeSetting = Database.Settings.SingleOrDefault(a => a.ID == id);
                    Database.Settings.Remove(removeSetting);
                    Database.SaveChanges();
                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            /// <summary>
            /// Deletes the single SMSLog row whose Type equals smslog.Type and whose DateTime
            /// string equals a key built from the current date; no other member of the argument is
            /// used. When GetDayNumber(Day) minus one is positive, the key is the previous day of
            /// the month as plain digits, so Day 15 gives "14"; otherwise it is the year followed
            /// by m - 1 twice, joined by slashes.
            /// </summary>
            public static bool RemoveSMSLog(SMSLog smslog)
            {
                try
                {

                    DateTime t = DateTime.Now;
                    int y = t.Year;
                    int m = DataAccess.GetMonthNumber(t.Month);
                    int s = DataAccess.GetDayNumber(t.DayOfWeek.ToString());
                    int d = t.Day;
                    string mounth = (m - 1).ToString();
                    string day = DataAccess.GetDayNumber(d) - 1 > 0 ? (d - 1).ToString() : y + "/" + mounth + "/" + mounth;


                    // The match is on exact text, so the stored DateTime must be written in the
                    // same form as the key. No match, or more than one, throws and returns false.
                    SMSLog logsms = Database.SMSLog.SingleOrDefault(a => a.Type == smslog.Type && a.DateTime == day);
                    Database.SMSLog.Remove(logsms);

                    Database.SaveChanges();
                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            public static bool RemoveSMSLogsNot()
            {
                try
                {
                    // Empties the whole Sms_Log table in a single statement.
                    DataAccess.ExecuteSql("DELETE FROM Sms_Log ");

                    return true;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            /// <summary>
            /// Inserts the log entry as given; failures are swallowed, so logging can never stop
            /// the caller.
            /// </summary>
            public static void AddSMSLog(SMSLog log)
            {
                try
                {
                    Database.SMSLog.Add(log);
                    Database.SaveChanges();
                }
                catch (Exception exp)
                { }
            }

            /// <summary>
            /// Queues a message and starts the queue observer, returning true when the row is saved
            /// and the observer is started, and false after logging any error. A null MobileNum
            /// throws at the Length read, before anything is added, so it returns false.
            /// </summary>
            public static bool SendSms(string MobileNum, string Message, string SendDate, string SendTime, string DeviceType = "P")
            {
                try
                {
                    SMSQueue smsqueue = new SMSQueue();
                    smsqueue.MobileNum = MobileNum;
                    // Reaminning holds the number of characters past 11 in MobileNum, as text: an
                    // 11-character number gives "0" and a 23-character one gives "12".
                    smsqueue.Reaminning = (MobileNum.Length - 11).ToString();
                    smsqueue.SendTime = SendDate + " " + SendTime;
                    smsqueue.InsertDate = DateTime.Now.ToString();
                    smsqueue.Message = Message;
                    smsqueue.DeviceType = DeviceType;

                    Database.SMSQueue.Add(smsqueue);
                    Database.SaveChanges();

                    // Wrapping the observer call in a delegate lets the same code run either on
                    // this thread or in the background.
                    System.Windows.Forms.MethodInvoker addSMSQueue = delegate
                    {
                        ObserverSMS obs = new ObserverSMS();
                        obs.SMSQueueObserve();
                    };

                    // Both branches dispatch the same way, so ModemDevice does not change the
                    // outcome.
                    if (Common.Settings.GetInstance.ModemDevice)
                    {
                        // For "M" the observer runs on the calling thread and finishes before true
                        // is returned. Any other type starts it with BeginInvoke and returns at
                        // once; EndInvoke is never called, so errors inside that background run
                        // don't reach this catch.
                        if (DeviceType == "M")
                            addSMSQueue.Invoke();
                        else
                            addSMSQueue.BeginInvoke(null, null);
                        return true;
                    }
                    else
                    {
                        if (DeviceType == "M")
                            addSMSQueue.Invoke();
                        else
                            addSMSQueue.BeginInvoke(null, null);
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Calbevan.Loger.Loger.WriteError(ex, "Error In DataAccess.AddSMSQueue");
                    return false;
                }
            }
    }
}
