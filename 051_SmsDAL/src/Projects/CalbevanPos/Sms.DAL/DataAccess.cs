/*
 * Copies every SMS option held in the static Setting class into the SMSSettings table, one row per
 * enumSmsSettings member. Each row is keyed by the member's integer value and keeps its value as
 * text in the description column. For each option the code looks the row up in a single context.
 * If the row exists, it overwrites the description on the tracked entity; if not, it passes the
 * set, the member and the raw value to AddSMSSetting. Nothing reaches the database until the one
 * SaveChanges at the end, so Setting must already hold the values to persist before this is
 * called.
 */
using Sms.Common;
using System.Linq;
namespace Sms.DAL
{
    public partial class DataAccess
    {
        /// <summary>
        /// Takes no arguments and returns nothing: it reads whatever is in the static Setting
        /// properties at the moment of the call. Call it only after those properties have been
        /// filled, or whatever defaults they hold will be written over the stored rows.
        /// </summary>
        public static void SaveSmsSetting()
        {
            // Serves as a scratch variable reused by every block below. Each block assigns it from
            // a fresh lookup before testing it, so the starting null and the previous block's row
            // are never read.
            SMSSetting sms = null;
            // One context serves all lookups, updates and the final save, so the changes it tracks
            // are flushed together. If anything throws before SaveChanges, the using block
            // disposes the context and none of this call's updates are written.
            using (CalbevanEntities db = new CalbevanEntities(Setting.ConnectionString))
            {
                // The row id is the enum member cast to int, so the enum's numeric values are the
                // table's keys. If the member's value is 1, the row with id 1 is read. A
                // FirstOrDefault on the set runs its own query against the database and does not
                // see entities only added to the context. That causes no clash here because each
                // id is looked up once.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.MobileNoSender);
                // Assigning to a tracked entity is enough to mark it modified; no explicit update
                // call is needed before SaveChanges. The value is stored as its ToString text, so
                // an integer setting of 30 is saved as "30" and must be parsed back when read.
                if (sms != null) sms.description = Setting.SMSSender.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.MobileNoSender, Setting.SMSSender);

                // Each setting follows the same lookup, update-or-add pair. A new enumSmsSettings
                // member is stored only if a matching pair is added here; a member without one is
                // never persisted. The update branch writes text, while the add branch passes the
                // raw value to AddSMSSetting.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.SMSKind);
                if (sms != null) sms.description = Setting.SMSKind.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.SMSKind, Setting.SMSKind);

                // The four receipt options here (active flag, message, send kind, send to admins)
                // form a pattern. It repeats with the same shape for Factor, DW and Cheque in the
                // blocks that follow.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.IsActiveReceipt);
                if (sms != null) sms.description = Setting.IsActiveReceipt.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.IsActiveReceipt, Setting.IsActiveReceipt);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.MsgForReceipt);
                if (sms != null) sms.description = Setting.MsgForReceipt.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.MsgForReceipt, Setting.MsgForReceipt);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.ReceiptMessageSendKind);
                if (sms != null) sms.description = Setting.ReceiptMessageSendKind.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.ReceiptMessageSendKind, Setting.ReceiptMessageSendKind);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.SendReceiptToAdmins);
                if (sms != null) sms.description = Setting.SendReceiptToAdmins.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.SendReceiptToAdmins, Setting.SendReceiptToAdmins);

                // Factor group: the same four options as the receipt group, under their own enum
                // ids.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.IsActiveFactor);
                if (sms != null) sms.description = Setting.IsActiveFactor.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.IsActiveFactor, Setting.IsActiveFactor);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.MsgForFactor);
                if (sms != null) sms.description = Setting.MsgForFactor.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.MsgForFactor, Setting.MsgForFactor);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.FactorMessageSendKind);
                if (sms != null) sms.description = Setting.FactorMessageSendKind.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.FactorMessageSendKind, Setting.FactorMessageSendKind);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.SendFactorToAdmins);
                if (sms != null) sms.description = Setting.SendFactorToAdmins.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.SendFactorToAdmins, Setting.SendFactorToAdmins);

                // DW group: the same four-option layout, stored under the DW enum members.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.IsActiveDW);
                if (sms != null) sms.description = Setting.IsActiveDW.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.IsActiveDW, Setting.IsActiveDW);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.MsgForDW);
                if (sms != null) sms.description = Setting.MsgForDW.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.MsgForDW, Setting.MsgForDW);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.DWMessageSendKind);
                if (sms != null) sms.description = Setting.DWMessageSendKind.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.DWMessageSendKind, Setting.DWMessageSendKind);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.SendDWToAdmins);
                if (sms != null) sms.description = Setting.SendDWToAdmins.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.SendDWToAdmins, Setting.SendDWToAdmins);

                // Cheque group: the last of the four-option sets, again an update if the id exists
                // and otherwise handed to AddSMSSetting.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.IsActiveCheque);
                if (sms != null) sms.description = Setting.IsActiveCheque.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.IsActiveCheque, Setting.IsActiveCheque);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.MsgForCheque);
                if (sms != null) sms.description = Setting.MsgForCheque.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.MsgForCheque, Setting.MsgForCheque);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.ChequeMessageSendKind);
                if (sms != null) sms.description = Setting.ChequeMessageSendKind.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.ChequeMessageSendKind, Setting.ChequeMessageSendKind);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.SendChequeToAdmins);
                if (sms != null) sms.description = Setting.SendChequeToAdmins.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.SendChequeToAdmins, Setting.SendChequeToAdmins);

                // From here the blocks hold single options that do not belong to the four-part
                // groups. The order of the blocks has no effect on the result, because each
                // touches only its own id.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.FriendlyNumbers);
                if (sms != null) sms.description = Setting.FriendlyNumbers.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.FriendlyNumbers, Setting.FriendlyNumbers);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.DaysNotVisited);
                if (sms != null) sms.description = Setting.DaysNotVisited.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.DaysNotVisited, Setting.DaysNotVisited);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.IsOnTimeSend);
                if (sms != null) sms.description = Setting.IsOnTimeSend.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.IsOnTimeSend, Setting.IsOnTimeSend);

                // IsTextFixReceipt sits apart from the receipt group above. Moving blocks around
                // does not change what is stored, only the order of the queries.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.IsTextFixReceipt);
                if (sms != null) sms.description = Setting.IsTextFixReceipt.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.IsTextFixReceipt, Setting.IsTextFixReceipt);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.MinimumCostChecked);
                if (sms != null) sms.description = Setting.MinimumCostChecked.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.MinimumCostChecked, Setting.MinimumCostChecked);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.IsTextFixFactor);
                if (sms != null) sms.description = Setting.IsTextFixFactor.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.IsTextFixFactor, Setting.IsTextFixFactor);

                // Unlike its neighbours, this value is assigned directly, without ToString. A null
                // signature therefore becomes a null description here instead of throwing.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.MsgSignature);
                if (sms != null) sms.description = Setting.MsgSignature;
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.MsgSignature, Setting.MsgSignature);

                // NumberOfPurches is kept under that exact name, so the enum member and the
                // Setting property must both carry this spelling.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.NumberOfPurches);
                if (sms != null) sms.description = Setting.NumberOfPurches.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.NumberOfPurches, Setting.NumberOfPurches);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.IsTextFixDW);
                if (sms != null) sms.description = Setting.IsTextFixDW.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.IsTextFixDW, Setting.IsTextFixDW);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.OnTimeSend);
                if (sms != null) sms.description = Setting.OnTimeSend.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.OnTimeSend, Setting.OnTimeSend);

                // The birthday group has seven options (feature flag, send kind, owner and notify
                // messages, send time, its on-time flag, and days to the birthday). The health
                // group below stores the matching seven, listed in a different order.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.BirthdayWishFeature);
                if (sms != null) sms.description = Setting.BirthdayWishFeature.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.BirthdayWishFeature, Setting.BirthdayWishFeature);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.BirthdayFeatureSendKind);
                if (sms != null) sms.description = Setting.BirthdayFeatureSendKind.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.BirthdayFeatureSendKind, Setting.BirthdayFeatureSendKind);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.MsgBirthdayFeatureOwner);
                if (sms != null) sms.description = Setting.MsgBirthdayFeatureOwner.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.MsgBirthdayFeatureOwner, Setting.MsgBirthdayFeatureOwner);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.MsgBirthNotify);
                if (sms != null) sms.description = Setting.MsgBirthNotify.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.MsgBirthNotify, Setting.MsgBirthNotify);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.OnTimeBirthDaysSend);
                if (sms != null) sms.description = Setting.OnTimeBirthDaysSend.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.OnTimeBirthDaysSend, Setting.OnTimeBirthDaysSend);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.DaysToCustomerBirthday);
                if (sms != null) sms.description = Setting.DaysToCustomerBirthday.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.DaysToCustomerBirthday, Setting.DaysToCustomerBirthday);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.IsOnTimeBirthDays);
                if (sms != null) sms.description = Setting.IsOnTimeBirthDays.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.IsOnTimeBirthDays, Setting.IsOnTimeBirthDays);

                // The health group mirrors the birthday options one for one. Its blocks are
                // independent, so the changed order does not matter.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.HealthDateFeature);
                if (sms != null) sms.description = Setting.HealthDateFeature.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.HealthDateFeature, Setting.HealthDateFeature);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.HealthFeatureSendKind);
                if (sms != null) sms.description = Setting.HealthFeatureSendKind.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.HealthFeatureSendKind, Setting.HealthFeatureSendKind);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.IsOnTimeHealthDays);
                if (sms != null) sms.description = Setting.IsOnTimeHealthDays.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.IsOnTimeHealthDays, Setting.IsOnTimeHealthDays);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.MsgHealthFeatureOwner);
                if (sms != null) sms.description = Setting.MsgHealthFeatureOwner.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.MsgHealthFeatureOwner, Setting.MsgHealthFeatureOwner);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.MsgHealthNotify);
                if (sms != null) sms.description = Setting.MsgHealthNotify.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.MsgHealthNotify, Setting.MsgHealthNotify);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.OnTimeHealthDaysSend);
                if (sms != null) sms.description = Setting.OnTimeHealthDaysSend.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.OnTimeHealthDaysSend, Setting.OnTimeHealthDaysSend);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.DaysToCustomerHealth);
                if (sms != null) sms.description = Setting.DaysToCustomerHealth.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.DaysToCustomerHealth, Setting.DaysToCustomerHealth);

                // The panel connection values go through ToString like the rest. If any of them is
                // null, the call throws a NullReferenceException, the context is disposed, and
                // none of the earlier updates in this call are saved.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.SmsPanelUserName);
                if (sms != null) sms.description = Setting.SmsPanelUserName.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.SmsPanelUserName, Setting.SmsPanelUserName);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.SmsPanelPassword);
                if (sms != null) sms.description = Setting.SmsPanelPassword.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.SmsPanelPassword, Setting.SmsPanelPassword);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.SmsPanelUrl);
                if (sms != null) sms.description = Setting.SmsPanelUrl.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.SmsPanelUrl, Setting.SmsPanelUrl);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.SmsPanelNumber);
                if (sms != null) sms.description = Setting.SmsPanelNumber.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.SmsPanelNumber, Setting.SmsPanelNumber);

                // The API key is stored the same way as every other option: as the description
                // text of its row, keyed by the enum id.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.SmsPanelApiKey);
                if (sms != null) sms.description = Setting.SmsPanelApiKey.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.SmsPanelApiKey, Setting.SmsPanelApiKey);

                // AdminMobileNumbers is saved as a single text value. Any splitting into separate
                // numbers happens wherever the value is read back, not here.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.AdminMobileNumbers);
                if (sms != null) sms.description = Setting.AdminMobileNumbers.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.AdminMobileNumbers, Setting.AdminMobileNumbers);

                // The interval is stored as the text form of the Setting value, for example "30"
                // for an integer 30. The unit comes only from the member's name.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.SendIntervalSeconds);
                if (sms != null) sms.description = Setting.SendIntervalSeconds.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.SendIntervalSeconds, Setting.SendIntervalSeconds);

                // The separator is saved as its ToString text, one row like any other option.
                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.NumberSeparator);
                if (sms != null) sms.description = Setting.NumberSeparator.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.NumberSeparator, Setting.NumberSeparator);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.IsActiveSmsPanel);
                if (sms != null) sms.description = Setting.IsActiveSmsPanel.ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.IsActiveSmsPanel, Setting.IsActiveSmsPanel);

                sms = db.SMSSettings.FirstOrDefault(u => u.id == (int)enumSmsSettings.MsgFooter);
                // Only this update branch guards against null: a null footer is stored as an empty
                // string. On the add branch, Setting.MsgFooter is passed to AddSMSSetting
                // unchanged.
                if (sms != null) sms.description = (Setting.MsgFooter ?? "").ToString();
                else AddSMSSetting(db.SMSSettings, enumSmsSettings.MsgFooter, Setting.MsgFooter);

                // This single call commits every modified description together with whatever
                // AddSMSSetting left pending in the context. If it fails, the exception leaves the
                // method and the context is still disposed by the using block.
                db.SaveChanges();
            }
        }
    }


}
