/*
 * Provides asynchronous data access for an SMS queue service against SQL Server. It uses an Entity
 * Framework context (SmsEntities), raw stored procedure and function calls through
 * Database.ExecuteSqlCommand and SqlQuery, and a few plain ADO.NET connections. Each call builds
 * its own context or connection from the shared Program.ConnectionString, so no context or
 * transaction spans two calls. Queue rows move through statuses: InsertSMSQueue adds them as
 * NotSend, GetSMSQueueForSend claims a batch, and UpdateMessageStatus or ChangeMessageStatus later
 * records the outcome. UpdateConfigStatus can rewrite Program.ConnectionString and
 * Program.DataBaseName, which changes the database that every later call reaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Data.SqlClient;
using System.Data;

namespace Sms.DAL
{
    public partial class DataAccess
    {
        #region shared

        #region SmsSetting

        /// <summary>
        /// Reads the whole SMSSetting table. AsEnumerable switches to in-memory evaluation so the
        /// SerializableSmsSetting constructor runs on the client rather than being translated to
        /// SQL. An empty table yields an empty array.
        /// </summary>
        public async Task<SerializableSmsSetting[]> GetAllSetting()
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    return dm.SMSSetting
                        .AsEnumerable()
                        .Select(x => new SerializableSmsSetting(x))
                        .ToArray();
                }
            });
        }

        /// <summary>
        /// بر می گرداند false اگر خروجی
        /// </summary>
        public async Task<bool> InsertSMSSetting(SerializableSmsSetting[] SerializableSms, string pConfigStatus)
        {
            // Every setting is applied through dbo.ConfigSMS with the same pConfigStatus. An empty
            // array commits nothing and still returns true.
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // The Serializable transaction makes the per-item procedure calls commit or
                    // roll back as one unit. If item three of five fails, the first two are undone
                    // as well.
                    using (var tran = dm.Database.BeginTransaction(System.Data.IsolationLevel.Serializable))
                    {
                        try
                        {
                            // A null array throws inside the try block, so it ends in the catch
                            // and yields false like any other failure.
                            foreach (var item in SerializableSms)
                                dm.Database.ExecuteSqlCommand("EXEC dbo.ConfigSMS @pname,@pvalue,@pConfigStatus",
                                    new SqlParameter("pname", item.Name),
                                    new SqlParameter("pvalue", item.Value),
                                    new SqlParameter("pConfigStatus", pConfigStatus));

                            tran.Commit();

                            return true;
                        }
                        catch (Exception)
                        {
                            // The exception is discarded after rollback. The caller only learns
                            // success or failure, not the reason.
                            tran.Rollback();
                            return false;
                        }

                    }
                }
            });
        }

        #endregion SmsSetting

        public async Task<decimal> GetPersonCreditByID(int pPersonId)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // FirstOrDefault gives null both when the function returns no row and when it
                    // returns a NULL credit. The ?? 0 maps both cases to 0, so a missing person
                    // and a zero credit look the same to callers.
                    return dm.GetPersonCreditByID(pPersonId).FirstOrDefault() ?? 0;
                }
            });

        }

        public async Task<int> UpdatePendingSMS()
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // Returns whatever integer the UpdatePendingSMS function import yields. The
                    // filtering and updating logic lives entirely in the database.
                    return dm.UpdatePendingSMS();
                }
            });

        }

        public async Task<int> UpdateShowType(Guid pId, byte pShowType)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // Passes the message id and show type straight to the database import and
                    // returns its integer result unchanged.
                    return dm.UpdateShowType(pId, pShowType);
                }
            });

        }

        public async Task<decimal> GetBalanceUser(int pUserId)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // Takes the first value of the last-balance query for the user. No row or a
                    // NULL value comes back as 0.
                    return dm.GetLastBalanceByUserId(pUserId).FirstOrDefault() ?? 0;
                }
            });

        }

        public async Task<UserForShowTelegram> GetUser(string pUserName)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // Projects only the ID into UserForShowTelegram, so no other user column is
                    // loaded. Returns null when no username matches, and the first row the
                    // database yields when several do.
                    return dm.User_Person
                        .Where(w => w.Username == pUserName)
                        .Select(s => new UserForShowTelegram() { ID = s.ID })
                        .FirstOrDefault();
                }
            });
        }

        /// <summary>
        /// بر می گرداند false اگر خروجی تلگرام
        /// </summary>
        public async Task<bool> ChangedStatusExportData(Guid pId)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // Find looks in the context's tracked entities first and then queries by
                    // primary key. Since the context is new here, it always goes to the database.
                    var message = dm.Message.Find(pId);

                    if (message == null) return false;

                    // Once this flag is saved, LoadUnsentMessages stops returning the message,
                    // because that query only selects rows with IsAddedToExport false.
                    message.IsAddedToExport = true;
                    dm.SaveChanges();

                    return true;
                }
            });
        }

        public async Task<bool> GetStatusPerson(string pMobile)
        {

            return await Task.Run(() =>
              {
                  using (var dm = new SmsEntities(Program.ConnectionString))
                  {
                      // True when at least one person with this mobile number is active. A NULL
                      // IsActive counts as inactive, and no matching persons gives false.
                      return dm.GetPersonsByMobile(pMobile)
                          .Any(n => n.IsActive ?? false);


                  }
              });

        }

        public async Task<TextAndVoiceMessage[]> GetSMSQueueForSend()
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    SMSQueue[] smsQueue;

                    // Settings are loaded before the transaction starts. They supply the batch
                    // size and the sending mode used below.
                    var settings = dm.SMSSetting.ToArray();

                    try
                    {
                        // ReadCommitted covers the select, the status change and the timestamp
                        // write, so a claimed batch and its timestamp commit together.
                        using (var tran = dm.Database.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
                        {

                            // Selects outgoing rows whose status is NotSend, NULL,
                            // NotSendSmsServer or SuccessSmsServer, highest id first. The batch
                            // size comes from settings.SmsCount(19).
                            smsQueue = dm.SMSQueue
                               .Where(x => x.SendType == (byte)enuOperationType.Send && ((x.SMSStatus == (byte)enuSMSStatus.NotSend || x.SMSStatus == null) || x.SMSStatus == (byte)enuSMSStatus.NotSendSmsServer || x.SMSStatus == (byte)enuSMSStatus.SuccessSmsServer))
                               .OrderByDescending(x => x.id)
                               .Take(settings.SmsCount(19))
                               .ToArray();

                            // When setting 104 holds 0, claimed rows become Sending; otherwise
                            // they become WaitingForArrival. The status change is what keeps the
                            // next poll from selecting the same rows again.
                            if (settings.IntValue(104) == 0) // حالت همزمان
                            {
                                smsQueue.ForEach(x => x.SMSStatus = (byte)enuSMSStatus.Sending);
                            }
                            else
                            {
                                smsQueue.ForEach(x => x.SMSStatus = (byte)enuSMSStatus.WaitingForArrival);
                            }

                            // Stores the database's GetGregorianDate result in the setting row
                            // with id 5. If that row is missing, FirstOrDefault returns null and
                            // the assignment throws, which leads to the catch block.
                            dm.SMSSetting.Where(w => w.id == 5).FirstOrDefault().StringValue = dm.GetGregorianDate();

                            // SaveChanges writes the new statuses and the timestamp inside the
                            // open transaction. Nothing becomes visible to other readers until the
                            // commit on the next step.
                            dm.SaveChanges();

                            tran.Commit();


                            // The projection runs after the commit but still inside the context.
                            // This lets it look up each row's SMSPattern by PatternType and pass
                            // pattern 40 or 105 rows, together with the context, to
                            // ProcedureForMediOld or ProcedureForMediNew.
                            return smsQueue.Select(sp =>
                            {
                                SMSPattern sMSPattern = dm.SMSPattern.Where(w => w.id == sp.PatternType).FirstOrDefault();
                                if (sMSPattern?.id == 40)
                                {
                                    ProcedureForMediOld(dm, sMSPattern, sp);
                                }
                                if (sMSPattern?.id == 105)
                                {
                                    ProcedureForMediNew(dm, sMSPattern, sp);
                                }

                                // Copies queue fields into the transfer object. A NULL PatternType
                                // becomes 0.
                                return new TextAndVoiceMessage()
                                {
                                    ID = sp.id,
                                    MobileNum = sp.MobileNum,
                                    MessageText = sp.Message,
                                    SendDeviceType = sp.DeviceType,
                                    SendOrRecieveTime = sp.SendTime,
                                    Type = sp.RemType,
                                    PatternType = sp.PatternType ?? 0,
                                    RefrenceID = sp.ReferenceID,
                                    SMSTextID = sp.SMSTextID,
                                    PersonID = sp.PersonID,
                                    ScheduleID = sp.ScheduleID,
                                    VoiceID = sp.VoiceID
                                };
                            }).ToArray();
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure is logged under SendingQueue with Program.Source, and the
                        // error text comes from e.ToString().
                        new Calbevan.Loger.Loger("SendingQueue").Error(0, e.ToString(), source: Program.Source);

                        // A separate raw connection is used for the reset so it does not depend on
                        // the failed context or transaction.
                        using (SqlConnection sqlCon = new SqlConnection(Program.ConnectionString))
                        {
                            sqlCon.Open();
                            // Puts rows with SMSStatus 4 and SendType 1 back to status 0, so they
                            // are eligible for selection again on the next poll.
                            new SqlCommand("UPDATE dbo.SMSQueue SET SMSQueue.SMSStatus = 0 WHERE SMSQueue.SMSStatus = 4 AND SMSQueue.SendType = 1", sqlCon).ExecuteNonQuery();
                        }


                        // An empty array tells the caller there is nothing to send this round. The
                        // exception itself is not rethrown.
                        return new TextAndVoiceMessage[] { };
                    }
                }
            });
        }

        /// <summary>
        /// اصلاح کاراکتر های معادل عربی و فارسی
        /// </summary>
        /// <param name="pStr"></param>
        /// <returns></returns>
        public async Task<string> SetPersianCharacterToConfigStatus(string pStr)
        {
            // The context is created outside Task.Run and disposed only after the awaited work
            // finishes.
            using (var dm = new SmsEntities(Program.ConnectionString))
            {
                return await Task.Run(() =>
                {
                    try
                    {
                        // Runs the stored procedure on the given string. The result is reported as
                        // text: an empty string means success, and any other value is an error
                        // message the caller can show.
                        dm.Database.ExecuteSqlCommand("EXEC dbo.SetPersianCharacterToConfigSMSStatus @pStr",
                            new SqlParameter("pStr", pStr));

                        return ""; //موفقیت آمیز
                    }
                    catch (SqlException x)
                    {
                        return x.Message; // خطا
                    }
                    catch (Exception ex)
                    {
                        return ex.Message; // خطا
                    }
                });
            }
        }

        public async Task<string> PersianCharApply(string pStr)
        {
            using (SqlConnection connection = new SqlConnection(Program.ConnectionString))
            {


                return await Task.Run(() =>
               {
                   try
                   {
                       connection.Open();

                       // SET TEXTSIZE is raised to the int maximum, 2147483647, so a large text
                       // result of dbo.PersianCharApply is not cut off by the session's text size
                       // limit.
                       SqlCommand command = new SqlCommand("SET TEXTSIZE 2147483647; SELECT dbo.PersianCharApply(@pStr)", connection);

                       command.Parameters.Add("pStr", pStr);

                       // A NULL function result arrives as DBNull, whose ToString is an empty
                       // string. A missing result set gives null through the ?. operator.
                       return command.ExecuteScalar()?.ToString();
                   }
                   catch (Exception)
                   {
                       throw; // خطا
                   }
               });
            }
        }

        public async Task<SerializableSmsSetting[]> UpdateConfigStatus(SerializableSmsSetting[] SerializableSms, string pConfigStatus)
        {
            using (var dm = new SmsEntities(Program.ConnectionString))
            {
                return await Task.Run(() =>
                {
                    // Before the items are applied, ConfigSMS is called once with name
                    // ConfigSmsStatus, value 128 and status 0.
                    dm.Database.ExecuteSqlCommand("EXEC dbo.ConfigSMS @pname,@pvalue,@pConfigStatus",
                        new SqlParameter("pname", "ConfigSmsStatus"),
                        new SqlParameter("pvalue", 128),
                        new SqlParameter("pConfigStatus", (object)0));

                    // There is no transaction here. A failure partway leaves earlier procedure
                    // calls applied, and the exception reaches the caller.
                    List<SMSSetting> configSms = new List<SMSSetting>();

                    foreach (var item in SerializableSms)
                    {
                        // SqlQuery reads the setting row that ConfigSMS returns for each item.
                        // FirstOrDefault keeps only its first row, or null when none comes back.
                        var query = dm.Database.SqlQuery<SMSSetting>("EXEC dbo.ConfigSMS @pname,@pvalue,@pConfigStatus",
                        new SqlParameter("pname", item.Name),
                        new SqlParameter("pvalue", item.Value),
                        new SqlParameter("pConfigStatus", pConfigStatus));

                        configSms.Add(query.FirstOrDefault());
                    }

                    // Settings 170, 171, 172 and 166 are excluded from the status 2 re-apply
                    // below.
                    var idsNotAllow = new int[] { 170, 171, 172, 166 };

                    foreach (var sSetting in configSms)
                    {
                        // Rows still reporting ConfigStatus 0 are sent through ConfigSMS again
                        // with status 2. The objects collected in configSms are not refreshed, so
                        // the returned array still shows the status from the first call.
                        if (sSetting.ConfigStatus == 0 && !idsNotAllow.Contains(sSetting.id))
                        {
                            dm.Database.ExecuteSqlCommand("EXEC dbo.ConfigSMS @pname,@pvalue,@pConfigStatus",
                                new SqlParameter("pname", sSetting.Name),
                                new SqlParameter("pvalue", sSetting.Value),
                                new SqlParameter("pConfigStatus", 2));
                        }

                        if (sSetting.id == 38)
                        {
                            // Setting 38's StringValue is merged into the process-wide connection
                            // string via SqlConnectionBuilder.SetConnectionString. Every
                            // DataAccess call made afterwards connects with the new string.
                            Program.ConnectionString = SqlConnectionBuilder
                                .SetConnectionString(
                                    Program.ConnectionString,
                                    sSetting.StringValue,
                                    false,
                                    false
                                );
                        }

                        if (sSetting.id == 37)
                        {
                            // Setting 37's StringValue replaces Program.DataBaseName for the rest
                            // of the process.
                            Program.DataBaseName = sSetting.StringValue;
                        }
                    }

                    return configSms.Select(x => new SerializableSmsSetting(x)).ToArray();
                });
            }
        }


        /// <summary>
        /// بر می گرداند True  اگر ثبت بدرستی انجام بگیرد
        /// </summary>
        public async Task<bool> InsertSMSQueue([Optional] Guid pId,
                [Optional] Guid pScheduledMessageId,
                [Optional] int pSmsConfigrationId,
                [Optional] byte pFormType,
                [Optional] byte pSMSType,
                [Optional] string pContactName,
                [Optional] string pMobileNum,
                [Optional] string pMessage, [Optional] string pReferenceID,
                [Optional] int? pSMSTextID,
                [Optional] int? pPersonID,
                [Optional] byte? pSMSStatus,
                [Optional] string pSendDevice,
                [Optional] byte pSendType,
                [Optional] string pExpDate,
                [Optional] long? pScheduleID,
                [Optional] bool pIsScheduled,
                [Optional] DateTime? pScheduleDate,
                [Optional] bool pIsWeeklyScheduled,
                [Optional] byte? pWeeklyPeriodDay,
                [Optional] bool pIsMonthlyScheduled,
                [Optional] int? pMonthlyDaysCount,
                [Optional] int? pReserveNumber,
                [Optional] bool pInsertWithTransaction,
                [Optional] long? pVoiceID,
                [Optional] bool pIsFa,
                [Optional] int? pPatternType,
                [Optional] string pPatternValue)
        {
            // Because of the Optional attribute, C# callers may omit any argument and receive the
            // type default. For example, pId becomes Guid.Empty and nullable ints become null. The
            // new row always starts as NotSend with SendCount 0.
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    using (var tran = dm.Database.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
                    {
                        // TimeOfDay formatted as text starts with hh:mm:ss, so the first eight
                        // characters keep whole seconds: 14:05:09.1234567 becomes 14:05:09.
                        DateTime now = DateTime.Now;
                        string date = now.TimeOfDay.ToString().Substring(0, 8);
                        // InsertDate holds the text form of CommonFunc.MiladiToShamsi applied to
                        // today's date, not a DateTime value.
                        string insrtDate = Sms.Common.CommonFunc.MiladiToShamsi(now.Date).ToString();


                        // For device type 16, SendTime takes pExpDate instead of the current time.
                        // IsVoice is true only for a non-null, non-zero pVoiceID.
                        var SmsRow = new SMSQueue()
                        {
                            id = pId,
                            ScheduledMessageId = pScheduledMessageId,
                            SMSConfigMsgId = pSmsConfigrationId,
                            SMSFormType = pFormType,
                            SendType = pSendType,
                            RemType = pSMSType,
                            ContactName = pContactName,
                            MobileNum = pMobileNum,
                            Message = pMessage,
                            ReferenceID = pReferenceID,
                            SMSTextID = pSMSTextID,
                            PersonID = pPersonID,
                            SMSStatus = (byte)enuSMSStatus.NotSend,
                            DeviceType = pSendDevice,
                            SendTime = pSendDevice == "16" ? pExpDate : date,//شرط در خواست های دستگاه های حضور
                            InsertDate = insrtDate,
                            ExpirationDate = pExpDate,
                            ScheduleID = pScheduleID,
                            IsScheduled = pIsScheduled,
                            ScheduleDate = pScheduleDate,
                            IsWeeklyScheduled = pIsWeeklyScheduled,
                            WeeklyPeriodDay = pWeeklyPeriodDay,
                            IsMonthlyScheduled = pIsMonthlyScheduled,
                            MonthlyDaysCount = pMonthlyDaysCount,
                            ReserveNumbers = pReserveNumber,
                            VoiceID = pVoiceID,
                            IsVoice = (pVoiceID == null || pVoiceID == 0) ? false : true,
                            IsFa = pIsFa,
                            PatternType = pPatternType,
                            PatternValues = pPatternValue,
                            SendCount = 0
                        };

                        dm.SMSQueue.Add(SmsRow);

                        // Save and commit happen together inside the try. On failure, the
                        // transaction is disposed without a commit, so it rolls back and the
                        // method returns false without the exception detail.
                        try
                        {
                            dm.SaveChanges();
                            tran.Commit();
                            return true;
                        }
                        catch (Exception ex)
                        {
                            return false;
                        }
                    }
                }
            });
        }

        public async Task<TextAndVoiceMessage[]> LoadUnsentMessages(int pDelayTime)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // Example: with pDelayTime 10 at 12:00, a Pending message qualifies only if
                    // its SystemDate is before 11:50. Non-pending messages not yet exported
                    // qualify at any age.
                    var delay = DateTime.Now.AddMinutes(-pDelayTime);
                    // AsEnumerable moves the TextAndVoiceMessage construction to the client, after
                    // SQL has applied the filter.
                    return dm.Message.Where(w => w.IsAddedToExport == false && (w.LetterStatus != (byte)enuLetterStatus.Pending || w.SystemDate < delay))
                       .AsEnumerable()
                       .Select(n => new TextAndVoiceMessage(n))
                       .ToArray();
                }
            });
        }


        public async Task<SMSSetting> GetSetting(string pPropName)
        {
            // The name AccountNo is an alias. It is rewritten to SMSRegisterNumber before the
            // lookup.
            if (pPropName == "AccountNo")
            {
                pPropName = "SMSRegisterNumber";
            }

            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // dbo.GetSetting's first row is mapped onto SMSSetting. The result is null
                    // when the procedure returns no row.
                    var query = dm.Database.SqlQuery<SMSSetting>("EXEC dbo.GetSetting @pPropName",
                        new SqlParameter("pPropName", pPropName));
                    SMSSetting enumSetting = query.FirstOrDefault();

                    return enumSetting;
                }
            });
        }

        public async Task<int> GetLanguage(string pPropName)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    var query = dm.Database.SqlQuery<int?>("EXEC dbo.GetLanguage @pPropName",
                        new SqlParameter("pPropName", pPropName));

                    // A missing row or a NULL value from dbo.GetLanguage comes back as 0.
                    return query.FirstOrDefault() ?? 0;
                }
            });
        }


        /// <summary>
        /// اگر درج فاکتور است خارج شدن از برنامه مربوط به اینجا
        /// در صورت موفقیت ترو و در غیر اینصورت فالس
        /// دوباره به کنسول فرم می رود و اینبار خود این دیتابیس رخورد می کند
        /// f.UpDateListFactorSmsRow => DataAccess.EditLinkFactorAndTaskEnd
        /// </summary>
        /// <param name="pMessage"></param>
        /// <returns></returns>
        public async Task<bool> UpdateMessageStatus(TextAndVoiceMessage pMessage)
        {

            // Outgoing messages flagged IsReflectChangeMessageIfStatus are written only when their
            // status is DependentUpdate. Other directions skip the write when the status is
            // SuccessSmsServer. Both shortcuts return true without touching the database.
            if (pMessage.RemType == (byte)enuOperationType.Send)
            {
                if (pMessage.IsReflectChangeMessageIfStatus && !pMessage.Status.Equals(enuSMSStatus.DependentUpdate))
                    return true;
            }
            else
            {
                if (pMessage.Status.Equals(enuSMSStatus.SuccessSmsServer))
                    return true;
            }

            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // Returns false when no queue row has the message ID, and nothing else is
                    // changed.
                    var queue = dm.SMSQueue.Find(pMessage.ID);

                    if (queue == null) return false;

                    queue.SMSStatus = (byte)pMessage.Status;
                    queue.ReasonMessageStatus = pMessage.StackTrace;

                    bool isChangedAd = false;

                    //برای کد شخصی سازی کانال آگهی ها
                    if (queue.ClicklinkType != null && pMessage.Status == enuSMSStatus.Failed)
                    {
                        queue.ClicklinkType = null;
                        isChangedAd = true;
                        queue.Message = queue.EvenMessage;
                        queue.SMSFormType = queue.EvenSMSFormType;
                    }

                    queue.SMSStatus = (byte)pMessage.Status;
                    queue.ReasonMessageStatus = pMessage.StackTrace;
                    // Copies delivery details onto the row: send or receive time, line number,
                    // part count, multipart key and date, and credit cost.
                    queue.SendOrRecieveTime = pMessage.SendOrRecieveTime;
                    queue.SenderOrReceiverLine = pMessage.CellNumber;
                    queue.MessageCount = pMessage.CountMessage;
                    queue.Multipartkey = pMessage.Multipartkey;
                    queue.MultipartSendOrResetDate = pMessage.MultipartSendOrResetDate;
                    queue.CreditCost = pMessage.CreditCost;

                    // For received messages, the row's text is replaced with the text that
                    // actually arrived.
                    if (queue.SendType == (byte)enuOperationType.Recieve)
                    {
                        queue.Message = pMessage.MessageText;
                    }

                    // These procedures run immediately, before SaveChanges, so the weekly or
                    // monthly schedule is deactivated even if the later save fails.
                    if (queue.IsWeeklyScheduled == true)
                    {
                        dm.Database.ExecuteSqlCommand("EXEC dbo.DeactiveWeeklyScheduledMessage @pScheduledMessageId", new SqlParameter("pScheduledMessageId", queue.ScheduledMessageId));
                    }
                    if (queue.IsMonthlyScheduled == true)
                    {
                        dm.Database.ExecuteSqlCommand("EXEC dbo.DeactiveMonthlyScheduledMessage @pScheduledMessageId", new SqlParameter("pScheduledMessageId", queue.ScheduledMessageId));
                    }


                    // SetBalancePhase4 is run on every status update that gets past the early
                    // returns.
                    dm.Database.ExecuteSqlCommand("EXEC dbo.SetBalancePhase4");

                    // SqlQuery is deferred. The SELECT only executes when FirstOrDefault
                    // enumerates it after SaveChanges, so dbo.EditLinkFactorAndTaskEnd sees the
                    // saved row. Null form type and reference both become 0.
                    var query = dm.Database.SqlQuery<int?>("SELECT dbo.EditLinkFactorAndTaskEnd (@pEditPlanStatus, @pEditDocToLink, @pSMSFormType, @pRefrenceFactor, @pSMSQueueID)",
                        new SqlParameter("pEditPlanStatus", queue.IsScheduled ? 1 : 0),
                        new SqlParameter("pEditDocToLink", queue.SMSConfigMessages?.EditDocToLink == true ? 1 : 0),
                        new SqlParameter("pSMSFormType", queue.SMSFormType ?? 0),
                        new SqlParameter("pRefrenceFactor", queue.ReferenceID is null ? (object)0 : queue.ReferenceID),
                        new SqlParameter("pSMSQueueID", queue.id));

                    dm.SaveChanges();

                    if (isChangedAd)
                    {
                        // This runs only after the save, so the restored ordinary message is
                        // already stored before the advertising message is inserted.
                        new MessageManager().InserAdvertisingMessageWithPriorityHigh();
                    }

                    // The function's int? is boxed for Convert.ToBoolean. NULL gives false, 0
                    // gives false, and 1 gives true.
                    return Convert.ToBoolean(query.FirstOrDefault());
                }
            });
        }


        public async Task<(SMSRAF_usp_GetAllMessages_Result[] lst, int res)> GetAllMessages(int? pSelGroup)
        {
            // pWithMobile is fixed to false. The user and person ids come from oo.UserId and
            // oo.PersonId as they stand.
            bool pWithMobile = false;
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    System.Nullable<int> ReturnValue = new System.Nullable<int>();
                    var query = dm.Database.SqlQuery<SMSRAF_usp_GetAllMessages_Result>("EXEC dbo.SpGA2402GetAllMessages @pUserId, @pPersonId, @pWithMobile, @pSelGroup, @Result",
                        new System.Data.SqlClient.SqlParameter("pUserId", oo.UserId),
                        new System.Data.SqlClient.SqlParameter("pPersonId", oo.PersonId),
                        new System.Data.SqlClient.SqlParameter("pWithMobile", pWithMobile),
                        new System.Data.SqlClient.SqlParameter("pSelGroup", pSelGroup == null ? DBNull.Value : (object)pSelGroup),
                        new System.Data.SqlClient.SqlParameter("Result", ReturnValue) { Direction = System.Data.ParameterDirection.Output });
                    // While ReturnValue is null, a single placeholder row is returned, with fixed
                    // display text in its Email, Message, NationalCode, Title and MobileNumber
                    // fields. The result code is 0, and the query is not enumerated.
                    if (ReturnValue == null)
                    {
                        List<SMSRAF_usp_GetAllMessages_Result> list = new List<SMSRAF_usp_GetAllMessages_Result>() {
                        new SMSRAF_usp_GetAllMessages_Result {
Email = "قالب پیامک شما تمام شده است",
Message = "مربوط به ",
NationalCode = "برچسب پیامک شما تمام شده است",
Title = "لطفا با شماره ",
MobileNumber = "021-55500",
                    }
                        };
                        return (list.ToArray(), ReturnValue ?? 0);
                    }
                    // Otherwise, the procedure's rows are returned together with ReturnValue, or
                    // -2 if it is null.
                    return (query.ToArray(), ReturnValue ?? -2);
                }
            });
        }

        public async Task<SMSRAF_usp_GetSendLettersQueueToSend_Result[]> SendPendingMessage()
        {
            using (var dm = new SmsEntities(Program.ConnectionString))
            {
                // The context is opened outside Task.Run. It stays alive until the awaited ToArray
                // has materialised all rows.
                return await Task.Run(() =>
                {
                    var query = dm.Database.SqlQuery<SMSRAF_usp_GetSendLettersQueueToSend_Result>("EXEC SpGA2401SendPendingMessage @pagegheAmoozeshi, @modatAmoozeshi");
                    return query.ToArray();
                });
            }

        }

        public async Task<bool> UpdateLetterStatus(int pSentCount, int pFailedCount)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {

                    try
                    {
                        // pAgregateReport is always sent as NULL. Any exception is swallowed and
                        // reported only as false.
                        dm.Database.ExecuteSqlCommand("EXEC dbo.UpdateLetterStatus @pSentCount,@pFailedCount,@pAgregateReport",
                            new System.Data.SqlClient.SqlParameter("pSentCount", pSentCount),
                            new System.Data.SqlClient.SqlParameter("pFailedCount", pFailedCount),
                            new System.Data.SqlClient.SqlParameter("pAgregateReport", DBNull.Value));
                        return true;
                    }
                    catch (Exception ex)
                    {
                        return false;
                    }
                }
            });
        }

        public async Task InsertFileLog(string pFileName, bool pIsSend)
        {
            await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // Nothing is returned. Exceptions from dbo.InsertFileLog propagate through the
                    // awaited task.
                    dm.Database.ExecuteSqlCommand("EXEC dbo.InsertFileLog @pFileName,@pIsSend",
                        new SqlParameter("pFileName", pFileName),
                        new SqlParameter("pIsSend", pIsSend));
                }
            });
        }

        public async Task<int> DeleteUnusedMessage(int pHourFrom)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // The cutoff is now minus pHourFrom hours: pHourFrom 24 at 10:00 gives 10:00
                    // the previous day. The DeleteUnusedMessage import receives that cutoff and
                    // returns its integer result.
                    var DateFrom = DateTime.Now.AddHours(-pHourFrom);
                    return dm.DeleteUnusedMessage(DateFrom);
                }
            });

        }

        public async Task<int> DeleteOldMessage(DateTime DateFrom, DateTime DateTo)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    var datefrom = new SqlParameter("@DateFrom", DateFrom);
                    var dateto = new SqlParameter("@DateTo", DateTo);
                    // Reads the procedure's first result value as int?. No row or NULL gives 0.
                    return dm.Database.SqlQuery<int?>("exec DeleteOldMessage @DateFrom,@DateTo", datefrom, dateto).FirstOrDefault() ?? 0;
                }
            });

        }

        public async Task ChangeMessageStatus(Guid pId, enuMessageStatus pStatus, string pRepeatError)
        {
            // There is no await in this method, so all of its work runs on the caller's thread.
            // The returned task is already complete by the time it is handed back.
            using (var dm = new SmsEntities(Program.ConnectionString))
            {
                string repeatCount = "";
                // The row must exist. A missing id leaves SMSQueuAction null, and the next lines
                // throw NullReferenceException.
                SMSQueue SMSQueuAction = dm.SMSQueue.Where(w => w.id == pId).FirstOrDefault();

                if (pRepeatError != null)
                {
                    // With an error text, the count is incremented and the text appended:
                    // RepeatCount 2 and pRepeatError timeout give 3-timeout, and a NULL count
                    // gives 1-timeout.
                    repeatCount = ((SMSQueuAction.RepeatCount ?? 0) + 1).ToString() + "-" + pRepeatError;
                }
                else
                {
                    // Without an error text, the stored count is used unchanged. A NULL count
                    // becomes an empty string.
                    repeatCount = SMSQueuAction.RepeatCount.ToString();
                }

                // pSMSConfigMsgID becomes DBNull when the row has no config id, and pResetReturn
                // is sent as false.
                var query = dm.Database.SqlQuery<SMSRAF_SpGA2403ChangeMessageStatus_Result>("EXEC dbo.SpGA2403ChangeMessageStatus @pSMSQueueID, @pSMSConfigMsgID, @pSMSStatus, @pResetReturn, @pRepeatCount",
                   new System.Data.SqlClient.SqlParameter("pSMSQueueID", SMSQueuAction.id)
                   ,
                   new System.Data.SqlClient.SqlParameter("pSMSConfigMsgID", SMSQueuAction.SMSConfigMsgId == null ? DBNull.Value : (object)SMSQueuAction.SMSConfigMsgId)
                   ,
                   new System.Data.SqlClient.SqlParameter("pSMSStatus", pStatus)
                   ,
                   new System.Data.SqlClient.SqlParameter("pResetReturn", false)
                   ,
                   new System.Data.SqlClient.SqlParameter("pRepeatCount", repeatCount)
                   );

                try
                {
                    // Failures of SetBalancePhase4 are ignored so that dbo.ExceptionHandelling
                    // below still runs.
                    dm.Database.ExecuteSqlCommand("EXEC dbo.SetBalancePhase4");
                }
                catch (Exception)
                {

                }

                // The status is passed as its integer value, and a NULL form type or reference is
                // sent as 0. Errors from this call propagate to the caller.
                dm.Database.ExecuteSqlCommand("EXEC dbo.ExceptionHandelling @pSMSQueueID, @pSMSStatus, @pSMSFormType, @pRefrenceCode",
                    new SqlParameter("pSMSQueueID", SMSQueuAction.id),
                    new SqlParameter("pSMSStatus", (int)pStatus),
                    new SqlParameter("pSMSFormType", SMSQueuAction.SMSFormType ?? 0),
                    new SqlParameter("pRefrenceCode", SMSQueuAction.ReferenceID == null ? (object)0 : SMSQueuAction.ReferenceID));
            }
        }

        public async Task<string> GetDeviceName()
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // Returns the scalar dbo.GetDeviceName result, or null when no row comes back.
                    return dm.Database.SqlQuery<string>("SELECT dbo.GetDeviceName()").FirstOrDefault();
                }
            });
        }

        public async Task<int> GetMessageCount(string pSerialNo)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // The message count for the serial number, with 0 for no row or a NULL value.
                    return dm.GetMessageCount(pSerialNo).FirstOrDefault() ?? 0;
                }
            });
        }

        public async Task<SMSPattern[]> GetPatterns()
        {
            using (var dm = new SmsEntities(Program.ConnectionString))
            {
                // Runs dbo.GetPatterns and maps each row onto SMSPattern. The rows come back as an
                // array from that query, not as entities tracked by the context.
                return await Task.Run(() =>
               {
                   var query = dm.Database.SqlQuery<SMSPattern>("EXEC dbo.GetPatterns");
                   return query.ToArray();
               });
            }

        }

        public async Task<SMSPattern[]> UpdatePatternValue(SMSPattern pPatern)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // Only Pattren and CountChar are copied onto the tracked row before
                    // SaveChanges. When no row has the id, nothing changes and the result is an
                    // array holding one null element.
                    var t = dm.SMSPattern.Where(w => w.id == pPatern.id).FirstOrDefault();

                    if (t != null)
                    {
                        t.Pattren = pPatern.Pattren;
                        t.CountChar = pPatern.CountChar;
                    }
                    dm.SaveChanges();


                    return new SMSPattern[] { t };
                }
            });

        }

        public async Task<int> GetWeeklyScheduled(Guid pScheduledMessageId)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // Calls the scalar function for the schedule. A NULL result becomes 0.
                    var query = dm.Database.SqlQuery<int?>("SELECT dbo.GetWeeklyScheduled(@pScheduledMessageId)",
                                new SqlParameter("pScheduledMessageId", pScheduledMessageId));

                    return query.FirstOrDefault() ?? 0;
                }
            });
        }

        public async Task<int> GetMonthlySchedule(Guid pScheduledMessageId)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // Same pattern as the weekly lookup, using the monthly function.
                    var query = dm.Database.SqlQuery<int?>("SELECT dbo.GetMonthlySchedule(@pScheduledMessageId)",
                                new SqlParameter("pScheduledMessageId", pScheduledMessageId));

                    return query.FirstOrDefault() ?? 0;
                }
            });
        }

        #endregion shared


        #region Telegram

        public async Task<UserForShowTelegram> GetReportShow(int pUserId)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    UserForShowTelegram userShow = new UserForShowTelegram();

                    DataTable dataTable = null;

                    // Uses a plain connection and DataAdapter to call the report procedure. The
                    // result is read into a DataTable rather than through the context.
                    SqlConnection con = new SqlConnection(Program.ConnectionString);
                    SqlCommand cmd;

                    con.Open();
                    cmd = new SqlCommand("dbo.spGA2515ReportUsersForShowTelegram");
                    cmd.Parameters.AddWithValue("@ID", pUserId);
                    cmd.Connection = con;
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    dataTable = new DataTable();
                    adapter.Fill(dataTable);

                    con.Close();


                    // Only the first row is used. Each column goes through ToString, so DBNull
                    // becomes an empty string. With no rows, a UserForShowTelegram with default
                    // fields is returned.
                    if (dataTable.Rows.Count > 0)
                    {
                        userShow.UserListPriority0 = dataTable.Rows[0]["UserListPriority0"].ToString();
                        userShow.UserListPriority1 = dataTable.Rows[0]["UserListPriority1"].ToString();
                        userShow.Notified = dataTable.Rows[0]["Notified"].ToString();

                        userShow.NotifiedMessage = dataTable.Rows[0]["NotifiedMessage"].ToString();
                        userShow.UserListPriority0Message = dataTable.Rows[0]["UserListPriority0Message"].ToString();
                        userShow.UserListPriority1Message = dataTable.Rows[0]["UserListPriority1Message"].ToString();
                    }
                    return userShow;
                }
            });
        }

        public async Task<bool> UpdateNotificationTelegram(int pUserid, byte vpNotice)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {
                    // Find looks the user up by primary key. An unknown id returns false without
                    // saving.
                    var user = dm.User_Person.Find(pUserid);

                    if (user == null) return false;

                    // Stores the notification value directly on the user row, and the following
                    // SaveChanges persists it.
                    user.vpNotification = vpNotice;

                    dm.SaveChanges();

                    return true;
                }
            });
        }

        /// <summary>
        /// ایجاد یک گزارش در جدول گزارشات تلگرام 
        /// </summary>
        /// <param name="pNotifica"></param>
        /// <param name="pPriority0"></param>
        /// <param name="pPriority1"></param>
        /// <param name="pManagerType"></param>
        /// <returns></returns>
        public async Task<int> InsertToUserTelegram(byte? pNotifica, byte? pPriority0, byte? pPriority1, enuAccLevel? pManagerType)
        {
            return await Task.Run(() =>
            {
                using (var dm = new SmsEntities(Program.ConnectionString))
                {

                    // Parameters bind by name, so their creation order need not match the order in
                    // the EXEC text. Null arguments are sent as DBNull, and the returned int is
                    // the affected-row count reported by the server.
                    return dm.Database.ExecuteSqlCommand("EXEC dbo.InsertToUserTelegram @pManagerType, @pPriority0, @pPriority1, @pNotifica",
                       new SqlParameter("pNotifica", (object)pNotifica ?? DBNull.Value),
                       new SqlParameter("pPriority0", (object)pPriority0 ?? DBNull.Value),
                       new SqlParameter("pPriority1", (object)pPriority1 ?? DBNull.Value),
                       new SqlParameter("pManagerType", pManagerType == null ? DBNull.Value : (object)pManagerType));

                }
            });
        }

        #endregion Telegram
    }
}
