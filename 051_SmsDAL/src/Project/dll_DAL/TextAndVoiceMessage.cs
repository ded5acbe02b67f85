/*
 * Pulls incoming SMS from a web service and a GSM modem, stores each message and reacts to it.
 * ReceiveMessage polls each source that settings enable. It hands the parallel arrays of bodies,
 * numbers, senders and dates to SaveReceivedMessage, which inserts every message, runs the
 * autoreply rules through IsFindStatus, runs the match/lottery and order checks, and may forward
 * copies to a configured mobile or email address. IsFindStatus queues secretary replies, and
 * SendEmail delivers mail using the SMTP settings. ReceiveMessage, IsFindStatus and SendEmail
 * catch and log exceptions instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sms.Common;
using Calbevan.Loger;
using Sms.Common.Lock;

namespace Sms.DAL
{
    public partial class TextAndVoiceMessage
    {
        /// <summary>
        /// Returns how many messages were saved across both sources. The ref outputs are reset
        /// first. When both sources deliver, the modem's last message and number overwrite the web
        /// service's, and ErrorMessage holds only the latest SaveReceivedMessage result. An
        /// exception in either source is logged and ends the poll, and the count gathered so far is
        /// returned.
        /// </summary>
        public int ReceiveMessage(WebServiceCalbevan oDordeLio, ModemCalbevan oModemCalbevan, TelegramCalbevan oTelegramCalbevan, ref string ErrorMessage, ref string LastMessage, ref string LastNumber, ref bool? IsConnectWeb)
        {
            Calbevan.Loger.Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Info, new object[] { "ReceiveTimer", "Start" });
            int countReceive = 0;
            ErrorMessage = "";
            LastMessage = "";
            LastNumber = "";
            // IsConnectWeb stays false unless the web service call reports otherwise; it is not
            // touched again when the web source is disabled or null.
            IsConnectWeb = false;
            try
            {
                string[] rMobile = null, rMessage = null, rDate = null, rsmssender = null;
                bool isWeb = Settings.Default.IsActiveWebServiceSms;

                if (isWeb)
                {
                    if (oDordeLio != null)
                    {
                        oDordeLio.WebServiceReceiveSms(out rMessage, out rMobile, out rsmssender, out rDate, out IsConnectWeb);
                        // An empty batch or a null first entry means nothing arrived, so saving is
                        // skipped and the Last values keep their reset values.
                        if (rMessage != null && rMessage.Length > 0 && rMessage[0] != null)
                        {
                            countReceive += SaveReceivedMessage(oDordeLio, oModemCalbevan, rMessage, rMobile, rsmssender, rDate, enumSendMessageDeviceType.WebService, out ErrorMessage);
                            // Each Last value takes the final entry of its own array; for a batch
                            // of three messages that is index 2.
                            LastMessage = rMessage[rMessage.Length - 1];
                            LastNumber = rMobile[rMobile.Length - 1];
                        }
                    }
                }

                bool isModem = Settings.Default.ModemDevice;
                if (isModem)
                {
                    Calbevan.Loger.Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Info, new object[] { "ReceiveTimer", "1" });
                    // The modem is read only when it reports a live connection; otherwise this
                    // source is skipped without logging.
                    if (oModemCalbevan != null && oModemCalbevan.IsConnected)
                    {
                        Calbevan.Loger.Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Info, new object[] { "ReceiveTimer", "2" });
                        Calbevan.Loger.Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Info, new object[] { "ReceiveTimer", "3" });
                        string[] mPhoneNumber, mBody, mDate, mSms_Id;
                        oModemCalbevan.GetInbox(out mBody, out mPhoneNumber, out mDate, out mSms_Id);
                        if (mBody != null)
                        {
                            if (mBody.Length > 0 && mBody[0] != null)
                            {
                                Calbevan.Loger.Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Info, new object[] { "ReceiveTimer", "4" });
                                countReceive += SaveReceivedMessage(oDordeLio, oModemCalbevan, mBody, mPhoneNumber, mDate, mSms_Id, enumSendMessageDeviceType.GSM_Modem, out ErrorMessage);
                                LastMessage = mBody[mBody.Length - 1];
                                LastNumber = mPhoneNumber[mPhoneNumber.Length - 1];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Calbevan.Loger.Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Error, new object[] { ex });
            }
            return countReceive;
        }

        /// <summary>
        /// Saves a batch described by parallel arrays that share the position index i. The loop
        /// runs over rMobile, so the other arrays need at least that many entries. Returns the
        /// number of inserts that completed, which the caller adds to its total. ErrorMessage is
        /// set to empty here.
        /// </summary>
        int SaveReceivedMessage(WebServiceCalbevan oDordeLio, ModemCalbevan oModemCalbevan, string[] rMessage, string[] rMobile, string[] rsmssender, string[] rDate, enumSendMessageDeviceType enumSendMessageDeviceTypeReceive, out string ErrorMessage)
        {
            Calbevan.Loger.Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Info, new object[] { "SaveReceivedMessage", "Messages: " + string.Join(",", rMessage) + " Mobiles: " + string.Join(",", rMobile) + " Senders: " + string.Join(",", rsmssender) + " Dates: " + string.Join(",", rDate) + " " + ("(DeviceType: " + enumSendMessageDeviceTypeReceive) + ")" });
            ErrorMessage = "";
            int countAll = 0;
            PerInf perInfo = null;
            int personId = -1;
            int countReceive = -1;

            // Active secretary rules and their phone lists are loaded once per batch, not once per
            // message, so rule changes made during a batch take effect on the next call.
            List<SMSSecretary> ListSMSSecretary = DataAccess.GetActiveSMSSecretary();
            List<SmsSecretaryMobileList> ListSmsSecretaryMobileList = DataAccess.GetActiveSMSSecretaryMobileList();

            for (int i = 0; i < rMobile.Length; i++)
            {
                string lMobile = rMobile[i];
                perInfo = null;

                try
                {
                    // personId is reset on each pass so that an unknown number is stored with -1
                    // rather than the previous sender's code.
                    personId = -1;
                    perInfo = DataAccess.ExistPersonWithMobile(lMobile);

                    if (perInfo != null) personId = perInfo.code;

                    Calbevan.Loger.Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Info, new object[] { "SaveReceivedMessage", "Insert" });
                    // The insert result is kept because CheckOrderSmsAndSaveToQueue receives it
                    // further down.
                    countReceive = DataAccess.InsertRecivedSMS(lMobile, personId, rsmssender[i], rDate[i], rMessage[i], CommonFunc.ConvertEnumDeviceTypeToDbDeviceType(enumSendMessageDeviceTypeReceive));
                    Calbevan.Loger.Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Info, new object[] { "SaveReceivedMessage", "Insert result: " + countReceive });

                    // countAll rises as soon as the insert returns, so a later failure in
                    // autoreply or forwarding still counts this message as saved.
                    countAll++;

                    bool isFound = false;
                    if (Features.CheckAccess(enumFeatures.Uses_Autoreply_SMS))
                    {
                        // Every active rule is tested against the message, so several matching
                        // rules each queue their own reply. Each rule receives only the phone-list
                        // rows whose SecretaryID equals its ID.
                        foreach (SMSSecretary oSMSSecretary in ListSMSSecretary)
                        {
                            isFound = IsFindStatus(oSMSSecretary, ListSmsSecretaryMobileList.Where(x => x.SecretaryID == oSMSSecretary.ID).ToList(), rMessage[i], lMobile, personId, oSMSSecretary.KeyPersian, oSMSSecretary.KeyEnglish, enumSendMessageDeviceTypeReceive);//پاسخگویی
                        }
                    }

                    // These checks run for every stored message, whether or not an autoreply was
                    // queued.
                    CheckMatchAndLotteryAndSaveToQueue(rsmssender[i], rMessage[i], lMobile, personId, enumSendMessageDeviceTypeReceive);
                    CheckOrderSmsAndSaveToQueue(rsmssender[i], rMessage[i], lMobile, countReceive, enumSendMessageDeviceTypeReceive);

                    if (CommonFunc.ValidEmail(Settings.Default.DivToEmail))//ارسال ایمیل
                    {
                        SendEmail(Settings.Default.DivToEmail, rMessage[i]);
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one message is logged and the loop moves to the next, so one
                    // bad entry does not stop the rest of the batch.
                    Calbevan.Loger.Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Error, new object[] { ex });
                }
            }

            // After the loop, the whole batch of bodies, not a single message, is queued to the
            // configured mobile in checkinbox mode. The person code is looked up the same way as
            // for senders.
            if (CommonFunc.ValidMobileNumber(Settings.Default.DivToMobile))
            {
                personId = -1;
                perInfo = DataAccess.ExistPersonWithMobile(Settings.Default.DivToMobile);
                if (perInfo != null) personId = perInfo.code;

                SmsNumber oSmsNumber = new SmsNumber();
                oSmsNumber.Number = Settings.Default.DivToMobile;//اینباکسی ها
                oSmsNumber.PersonId = personId;
                SaveMessageInQueue(oSmsNumber, rMessage, enumSendMessageDeviceTypeReceive, enumSendMessageMode.checkinbox, 0);
            }

            Calbevan.Loger.Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Info, new object[] { "SaveReceivedMessage", "End" });
            return countAll;
        }

        /// <summary>
        /// Applies one autoreply rule. The keyword test and the phone-list filter must both pass
        /// before anything is queued. The return value is the filter result, which stays false
        /// whenever the keyword test fails. The two key parameters receive the rule's Persian and
        /// English keys from the caller.
        /// </summary>
        bool IsFindStatus(SMSSecretary oSMSSecretary, List<SmsSecretaryMobileList> MobileListSmsSecretaryMobileList, string rBody, string rMobile, int rPersonId, string AnswerTypeStr, string AnswerValue, enumSendMessageDeviceType enumSendMessageDeviceTypeReceive)
        {
            bool lIsFindStatus = false;
            bool lIsFindStatus_ = false;

            if (AnswerTypeStr == null) AnswerTypeStr = "";
            if (AnswerValue == null) AnswerValue = "";

            try
            {
                // A null body passes the empty check and throws on ToUpper; the throw is caught
                // below and the method returns false.
                switch (oSMSSecretary.Contain)
                {
                    case 0://IsContains
                        // Comparison ignores case because both sides go through ToUpper. An empty
                        // key is skipped because every string contains the empty string. For
                        // example, the key "INFO" matches the body "Need info now".
                        if (rBody != "" && ((AnswerTypeStr.ToUpper() != "" && rBody.ToUpper().Contains(AnswerTypeStr.ToUpper())) || (AnswerValue.ToUpper() != "" && rBody.ToUpper().Contains(AnswerValue.ToUpper()))))
                            lIsFindStatus = true;
                        break;
                    case 1://IsStarts
                        // For example, the key "HELP" matches "help me" but not "please help".
                        if (rBody != "" && ((AnswerTypeStr.ToUpper() != "" && rBody.ToUpper().StartsWith(AnswerTypeStr.ToUpper())) || (AnswerValue.ToUpper() != "" && rBody.ToUpper().StartsWith(AnswerValue.ToUpper()))))
                            lIsFindStatus = true;
                        break;
                    case 2://IsEnds
                        if (rBody != "" && ((AnswerTypeStr.ToUpper() != "" && rBody.ToUpper().EndsWith(AnswerTypeStr.ToUpper())) || (AnswerValue.ToUpper() != "" && rBody.ToUpper().EndsWith(AnswerValue.ToUpper()))))
                            lIsFindStatus = true;
                        break;
                    case 3://IsEquals
                        // An empty key cannot match here, because the body must be non-empty and
                        // equal to the key.
                        if (rBody != "" && (AnswerTypeStr.ToUpper() == rBody.ToUpper() || AnswerValue.ToUpper() == rBody.ToUpper()))
                            lIsFindStatus = true;
                        break;
                    default://IsAllMessage
                        // Any Contain value above 3 answers every non-empty message, but only when
                        // the rule has neither key set.
                        if (rBody != "" && AnswerTypeStr == "" && AnswerValue == "")
                            lIsFindStatus = true;
                        break;
                }

                if (lIsFindStatus)
                {
                    lIsFindStatus_ = false;
                    // The sender must match a list entry exactly as a string, so the stored number
                    // format and the incoming one must agree.
                    IEnumerable<SmsSecretaryMobileList> ListSmsSecretaryMobileList_ = MobileListSmsSecretaryMobileList.Where(x => x.MobileNumber == rMobile);
                    // Type 0 replies only to listed numbers, type 1 only to unlisted ones, and
                    // type 2 to anyone. Any other type leaves the flag false and blocks the reply.
                    switch (oSMSSecretary.PhoneListType)
                    {
                        case 0: //white
                            if (ListSmsSecretaryMobileList_ != null && ListSmsSecretaryMobileList_.Count() > 0)
                                lIsFindStatus_ = true;
                            break;
                        case 1:  //black
                            if (ListSmsSecretaryMobileList_ == null || ListSmsSecretaryMobileList_.Count() == 0)
                                lIsFindStatus_ = true;
                            break;
                        case 2: //Nothing
                            lIsFindStatus_ = true;
                            break;
                    }

                    if (lIsFindStatus_)
                    {
                        string rTextMessage = "";
                        // Unfiltered rules reply with Text, and list-filtered rules reply with
                        // TextForPerson.
                        if (oSMSSecretary.PhoneListType == 2)
                            rTextMessage = oSMSSecretary.Text;
                        else
                            rTextMessage = oSMSSecretary.TextForPerson;

                        // A non-empty Parameter appends a random answer built from it, separated
                        // by two spaces.
                        if (oSMSSecretary.Parameter != null && oSMSSecretary.Parameter != "")
                            rTextMessage = rTextMessage + "  " + CommonFunc.RandomAnswer(oSMSSecretary.Parameter);

                        SmsNumber lNumber = new SmsNumber();
                        lNumber.Number = rMobile;
                        lNumber.PersonId = rPersonId;

                        SaveMessageInQueue(lNumber, rTextMessage, enumSendMessageDeviceTypeReceive, enumSendMessageMode.Secretary, 0);
                        // When DivToMob is a valid mobile, the same reply text is also queued to
                        // that number. Its person code is looked up the same way as a sender's.
                        if (CommonFunc.ValidMobileNumber(oSMSSecretary.DivToMob))//ارسال شماره تلفن خاص
                        {
                            PerInf lExistPersonWithMobile = DataAccess.ExistPersonWithMobile(oSMSSecretary.DivToMob);
                            int xPersonId = -1;
                            if (lExistPersonWithMobile != null) xPersonId = lExistPersonWithMobile.code;

                            SmsNumber lNumberToNumber = new SmsNumber();
                            lNumberToNumber.Number = oSMSSecretary.DivToMob;
                            lNumberToNumber.PersonId = xPersonId;

                            SaveMessageInQueue(lNumberToNumber, rTextMessage, enumSendMessageDeviceTypeReceive, enumSendMessageMode.Secretary, 0);
                        }

                        if (CommonFunc.ValidEmail(oSMSSecretary.DivToMail))//ارسال ایمیل
                        {
                            SendEmail(oSMSSecretary.DivToMail, rTextMessage);
                        }
                    }

                }
            }
            catch (Exception exc_5)
            {
                Calbevan.Loger.Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Error, new object[] { exc_5 });
            }

            return lIsFindStatus_;
        }

        /// <summary>
        /// Sends stEmail as a plain-text UTF-8 body to one address, taking the sender, subject,
        /// server, port and SSL flag from settings. The stored password is decrypted before the
        /// credentials are built. An empty body or an invalid address returns without sending. SMTP
        /// errors are logged and not raised, so callers cannot tell whether the mail went out.
        /// </summary>
        private void SendEmail(string mailTo, string stEmail)
        {
            System.Net.Mail.MailMessage message;
            System.Net.Mail.SmtpClient smtp;
            string Password;

            try
            {
                if (string.IsNullOrEmpty(stEmail))
                {
                    return;
                }
                if (!CommonFunc.ValidEmail(mailTo))
                {
                    return;
                }

                message = new System.Net.Mail.MailMessage();
                message.From = new System.Net.Mail.MailAddress(Settings.Default.EmailAddress, Settings.Default.EmailDisplayName, Encoding.UTF8);
                message.Subject = Settings.Default.EmailSubject;
                message.BodyEncoding = Encoding.UTF8;
                message.IsBodyHtml = false;

                smtp = new System.Net.Mail.SmtpClient(Settings.Default.OutGoingServer, Settings.Default.EmailPort);
                smtp.EnableSsl = Settings.Default.EmailSSL;
                Password = CommonFunc.Decrypt(Settings.Default.EmailPass, true);
                smtp.Credentials = new System.Net.NetworkCredential(Settings.Default.EmailAddress, Password);

                message.To.Add(mailTo);
                message.Body = stEmail;
                smtp.Send(message);
            }
            catch (Exception ex)
            {
                Calbevan.Loger.Log.Instance.WriteNew(LogMesssageType.Error, new object[] { ex });
            }
        }
    }
}
