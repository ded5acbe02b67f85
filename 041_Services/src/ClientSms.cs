/*
 * Represents one SMS client database and does its send and receive work when
 * BackgroundWorkerEngine calls it on each timer pass. Each instance lazily creates a database
 * assistant and a duplex host client from ConnectionString, and subscribes to delivery reports.
 * CheckForSend queues scheduled and operation messages, then sends pending queue entries through
 * every local, ready device whose type matches. CheckForResive reads incoming messages from local
 * devices, stores them, deletes them from the device, and runs the auto-answer, match, order and
 * e-mail handlers. Equality is by ID, which lets the engine skip duplicate entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Timers;

using Calbevan.Tray.Service.WCF;
using Calbevan.Tray.Service;
using Calbevan.Tray.Sms.DAL;
using Calbevan.Tray.Calbevan.Tray.Sms.Common;
using Calbevan.Tray.Sms.Common;
using Calbevan.Loger;

using Calbevan.Common;
using Calbevan.Common.Storage;
using LiteDB;
using Calbevan.Tray.Common;
using Calbevan.Tray.Common.Classes;
using Calbevan.Tray.Common.Storage.Records;
using Settings = Calbevan.Tray.Calbevan.Tray.Sms.Common.Settings;

namespace Calbevan.Tray.sms
{
    public class ClientSms : IEquatable<ClientSms>
    {
        private readonly string section = "ClientSms";
        public ClientSms()
        {

        }
        /// <summary>
        /// ConnectionString is set first because init reads it. ID is read after init because
        /// DbAssistance only exists from that point.
        /// </summary>
        public ClientSms(string connectionString)
        {
            this.ConnectionString = connectionString;
            this.init();
            this.ID = DbAssistance.DbUniqueID;
        }

        /// <summary>
        /// Each part is created only when null, so repeated calls through CheckClass do nothing
        /// further, and the delivery handler is attached once per instance.
        /// </summary>
        private void init()
        {
            if (DbAssistance == null)
            {
                DbAssistance = new CalbevanDbAssistant(ConnectionString);
            }
            if(HostClient == null)
			{
                HostClient = new CalbevanServiceDuplex();
                HostClient.InitCommunicationInternal(ConnectionString);
                HostClient.OnGetDelivery += HostClient_OnGetDelivery;
            }
            
        }

        private void HostClient_OnGetDelivery(RecordDeviceID device, string Phone, int ReferenceNumber, DateTime SendTimeStamp, DateTime DeliveryTimeStamp, bool Status)
        {
            try
            {
                // Only the time of day is passed on: a timestamp at 14:05:09 becomes "14:05:09"
                // and the date is dropped. Errors are logged and are not passed back to the code
                // that raised the event.
                string sendTime = SendTimeStamp.TimeOfDay.ToString();
                string deliveryTime = DeliveryTimeStamp.TimeOfDay.ToString();
                DataAccess.UpdateFreeSmsDeliveryStatusModem(this.ConnectionString, ReferenceNumber.ToString(), sendTime, deliveryTime, Status);
            }
            catch(Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        [BsonId]
        public string ID { get; set; }
        public string ConnectionString { get; private set; }
        CalbevanDbAssistant DbAssistance { get; set; }
        CalbevanServiceDuplex HostClient { get; set; }

        public void CheckForSend()
        {
            
            Log.Instance.WriteNew(LogMesssageType.Debug, "CheckForSend()", "start");
            
            this.CheckClass();
            try
            {
                // If this call throws, the exception is logged and the pass ends before any
                // message is queued or sent.
                LockOperation.ReadAndCheckLock(this.ConnectionString);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                return;
            }
            
            // The sequence is lazy, so Any() and the later foreach each enumerate it, calling
            // GetCommunications and IsMyIp again.
            var cfgs = this.CheckDefineDeviceForThisService();
            if (!cfgs.Any())
            {
                return;
            }

            // Runs before GetMessageQueue so that messages queued by the scheduling and operation
            // steps can be read in the same pass.
            this.DoSmsActions();
            var sendmessages = DataAccess.GetMessageQueue(this.ConnectionString, true);
            // Holds the IDs sent in this pass. With two configurations of the same type, such as
            // two GSM devices, a message with ID 7 sent by the first is skipped by the second. An
            // ID is added only after SendMessage returns, so a message that failed on one device
            // is tried again on the next matching one.
            var sentIds = new HashSet<object>();
            foreach (var config in cfgs)
            {
                try
                {
                    // For example, "gsm" becomes "M", which must equal a message's SendDeviceType
                    // for that message to be sent through this device.
                    string deviceType = MapDeviceTypeToSmsDeviceType(config.DeviceType);

                    var device = config.GetUniqueID();
                    if (!HostClient.IsCommunicationReady(device.UniqueID))
                    {
                        Log.Instance.WriteNew(LogMesssageType.Debug,
                            $"Device {device} didnt ready");

                        // Messages stay in the queue for a later pass or for another ready device
                        // of the same type.
                        continue;
                    }
                    
                    foreach (var sendMessage in sendmessages.Where(w => !(w.Type == 241) &&
                                        w.SendDeviceType == deviceType && !sentIds.Contains(w.ID)))
                    {
                        try
                        {
                            var responseMessage = HostClient.SendMessage(device.UniqueID, sendMessage.MobileNum, sendMessage.MessageText);
                            sentIds.Add(sendMessage.ID);
                            DataAccess.InsertFreeSms(this.ConnectionString, sendMessage, responseMessage);
                            
                        }
                        catch (Exception ex)
                        {
                            // A failed send sets the queue entry's error bit, and the loop moves
                            // on to the next message.
                            DataAccess.UpdateSmsQueueErrorBit(this.ConnectionString, sendMessage.ID, true);
                            Log.Instance.WriteNew(ex);
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    // Errors from mapping, GetUniqueID or IsCommunicationReady skip only this
                    // configuration.
                    Log.Instance.WriteNew(ex);
                }
            }

            Log.Instance.WriteNew(LogMesssageType.Debug, "CheckForSend()", "end");
        }

        internal void LoadSettings()
        {
            DataAccess.LoadSmsSetting(this.ConnectionString);
        }

        /// <summary>
        /// Makes sure instances built by the parameterless constructor have their assistant and
        /// host client before any device work.
        /// </summary>
        internal void CheckClass()
        {
            this.init();
        }

        /// <summary>
        /// Keeps only configurations whose ServiceLocation IsMyIp accepts, so devices configured
        /// for another host are skipped.
        /// </summary>
        private IEnumerable<CommunicationSettings> CheckDefineDeviceForThisService()
        {
            foreach (var config in DbAssistance.GetCommunications())
            {
                if (!NetworkTools.IsMyIp(config.ServiceLocation))
                {
                    continue;
                }
                yield return config;
            }
        }

        internal void CheckForResive()
        {
            this.CheckClass();
            var cfgs = this.CheckDefineDeviceForThisService();
            if (cfgs.Count() == 0)
            {
                return;
            }
            foreach (var config in cfgs)
            {
                enumSendMessageDeviceType deviceTypeEnum = CommonFunc.ConvertDbDeviceTypeToEnumDeviceType(this.MapDeviceTypeToSmsDeviceType(config.DeviceType));
                var device = config.GetUniqueID();
                var messages = HostClient.ReadMessageFromMemory(device.UniqueID, -1, 10000);
                if (messages.Any())
                {
                    // Secretary settings are read once per device batch and reused for every
                    // message in it.
                    var AutoAnswerSetting = DataAccess.GetActiveSMSSecretary(ConnectionString);
                    var AutoAnswerSettingMobile = DataAccess.GetActiveSMSSecretaryMobileList(ConnectionString);
                    int custCode = -1;
                    PerInf person = null;
                    foreach (var messageItem in messages)
                    {
                        // Reset for each message: it is -1 when no person has this mobile number,
                        // otherwise that person's code.
                        custCode = -1;
                        person = DataAccess.ExistPersonWithMobile(ConnectionString, messageItem.PhoneNumber);
                        if (person != null)
                        {
                            custCode = person.code;
                        }

                        string persianDate = this.ConvertDateGeorgianToPersian(messageItem.Timestamp);

                        int insertedSmsID = DataAccess.InsertRecivedSMS(ConnectionString, messageItem.PhoneNumber,
                            custCode, persianDate, messageItem.Timestamp.TimeOfDay.ToString(), messageItem.Message, deviceTypeEnum);


                        // The message is removed from device memory only after InsertRecivedSMS
                        // returns, so if the insert throws the message stays on the device for a
                        // later pass. Nothing here catches exceptions, so an exception stops
                        // handling of the remaining messages in this pass.
                        HostClient.RemoveMessageFromMemory(device.UniqueID, messageItem.MemoryNumber, 10000);
                        foreach (var autoansewr in AutoAnswerSetting)
                        {
                            // Each active secretary gets only the mobile entries whose SecretaryID
                            // equals its ID.
                            TextAndVoiceMessage.CheckAutoAnswerAndSaveToQueue(ConnectionString, autoansewr,
                                AutoAnswerSettingMobile.Where(w => w.SecretaryID.Equals(autoansewr.ID))
                                , messageItem.Message, messageItem.PhoneNumber, custCode, autoansewr.KeyPersian, autoansewr.KeyEnglish
                                , deviceTypeEnum);
                        }
                        TextAndVoiceMessage.CheckMatchAndLotteryAndSaveToQueue(ConnectionString, persianDate, messageItem.Message,
                            messageItem.PhoneNumber, custCode, deviceTypeEnum);

                        TextAndVoiceMessage.CheckOrderSmsAndSaveToQueue(ConnectionString, persianDate, messageItem.Message,
                                    messageItem.PhoneNumber, insertedSmsID, deviceTypeEnum);

                        if (Settings.Default.DivToEmail.ValidEmail())
                        {
                            TextAndVoiceMessage.SendEmail(Settings.Default.DivToEmail, messageItem.Message);
                        }
                    }
                }
            }

        }

        private string ConvertDateGeorgianToPersian(DateTime timestamp)
        {
            string persianDate = CommonFunc.MiladiToShamsi(timestamp);
            try
            {
                //در صورتی که سیستم ساعت غلط داشته باشد و سالی برگرداند که شمسی نباشد، سال در تبدیل به هم میریزد که اینجا این مشکل را حل می کنیم
                int year = Convert.ToInt32(persianDate.ToString().Substring(0, 4));
                // The first four characters are read as the year. When the year is 2000 or more,
                // month and day are taken from positions 5 and 8 and converted again: "2645/05/20"
                // becomes new DateTime(2645, 5, 20), while "1402/05/20" is returned as first
                // converted. A parse or date error is logged and the first result is returned.
                if (year >= 2000)
                {
                    int month = Convert.ToInt32(persianDate.Substring(5, 2));
                    int day = Convert.ToInt32(persianDate.Substring(8, 2));
                    persianDate = CommonFunc.MiladiToShamsi(new DateTime(year, month, day));
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }

            return persianDate;
        }

        private void DoSmsActions()
        {
            // Each step has its own try, so a failure in scheduling still lets
            // OperationSaveToQueue run.
            try
            {
                TextAndVoiceMessage.SchedulingSaveToQueue(ConnectionString);

            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);

            }
            try
            {
                TextAndVoiceMessage.OperationSaveToQueue(ConnectionString);

            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        private string MapDeviceTypeToSmsDeviceType(string deviceType)
        {
            // The comparison ignores case. Other values come back unchanged in their original
            // case, and a null type throws on ToUpper.
            switch (deviceType.ToUpper())
            {
                case "GSM":
                    return "M";
                case "TELEGRAM":
                    return "T";
                case "WEB":
                    return "W";
                default:
                    return deviceType;
            }
        }

        /// <summary>
        /// Compares only ID, so two instances with different connection strings but the same ID are
        /// equal; List.Contains in the engine depends on this.
        /// </summary>
        public bool Equals(ClientSms other)
        {
            return other.ID == this.ID;
        }
    }
}
