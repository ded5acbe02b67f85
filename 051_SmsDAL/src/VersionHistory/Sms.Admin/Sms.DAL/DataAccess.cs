/*
 * Data-access helpers over one Entity Framework context type: each method opens its own context on
 * the configured connection string, runs one query or update, and disposes the context before
 * returning. The FreeSMS methods list messages still awaiting a delivery report, delete them, or
 * store a delivery result. Template methods fetch placeholder parameters and fill a message with
 * their sample values, and the group methods read template groups and the table's current
 * identity.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using Sms.Common;
using Calbevan.Loger;

namespace Sms.DAL
{
    public partial class DataAccess
    {

        #region [ FreeSMS ]

        /// <summary>
        /// Returns the id, service result number and device label of each message whose Delivery is
        /// still null, filtered to the label chosen from pDeviceType.
        /// </summary>
        public static List<TextAndVoiceMessage> GetMessageSentListWithoutDelivery(
            Sms.Common.enumSendMessageDeviceType pDeviceType)
        {


            // Modem picks one fixed label; every other enum value falls to the second, and the
            // label must equal the stored DeviceType exactly.
            string strSendDevice = "";
            if (pDeviceType == Sms.Common.enumSendMessageDeviceType.Modem)
                strSendDevice = "ارسال گوشی مودم";
            else
                strSendDevice = "ارسال از سایت";

            using (var db = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // ToList runs the query before the context is disposed, so callers get plain
                // objects.
                return db.FreeSMS
                    .Where(f => f.Delivery == null && f.DeviceType.Equals(strSendDevice))

                    .Select(f => new TextAndVoiceMessage()
                    {
                        ID = f.id,
                        ServiceResultID = f.SMSNumber,
                        SendDeviceType = f.DeviceType
                    }).ToList();

            }
        }

        /// <summary>
        /// Returns true whenever SaveChanges does not throw, even if no id matched or the list is
        /// empty; false is never returned.
        /// </summary>
        public static bool DeleteSelFreeSms(List<int> FreeSmsIDs)
        {
            bool Result = false;
            using (var db = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                db.FreeSMS.RemoveRange(db.FreeSMS.Where(d => FreeSmsIDs.Contains(d.id)));
                db.SaveChanges();
                Result = true;
            }

            return Result;
        }

        /// <summary>
        /// Returns false without touching the database further when no row has this id.
        /// </summary>
        public static bool DeleteFreeSms(int ID)

        {
            bool Result = false;
            
            using (var db = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                FreeSM F = db.FreeSMS.Where(d => d.id == ID).FirstOrDefault();
                if (F != null)
                {
                    db.FreeSMS.Remove(F);
                    db.SaveChanges();
                    Result = true;
                }

            }

            return Result;
        }

        /// <summary>
        /// Overwrites Delivery regardless of its current value, unlike the modem variant.
        /// </summary>
        public static bool UpdateFreeSmsDeliveryStatusWeb(int ID, bool pDeliveryStatus)
        {
            bool Result = false;
         
            using (var db = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                FreeSM F = db.FreeSMS.Where(d => d.id == ID).FirstOrDefault();
                if (F != null)
                {
                    F.Delivery = pDeliveryStatus;
                    db.SaveChanges();
                    Result = true;
                }
            }


            return Result;
        }

        /// <summary>
        /// Only rows with an upper-cased DeviceType of "M" and no delivery yet can match; if
        /// several share the number, the highest id is updated.
        /// </summary>
        public static bool UpdateFreeSmsDeliveryStatusModem(string ServiceResultId, string pSentTime,
            string pDeliveryTime, bool pDeliveryStatus)
        {
            bool Result = false;
           
            using (var db = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                FreeSM f = db.FreeSMS.Where(d => d.SMSNumber == ServiceResultId
                                                 && d.DeviceType.ToUpper().Equals("M") && d.Delivery == null)
                    .OrderByDescending(g => g.id).FirstOrDefault();
                if (f != null)
                {
                    f.DeliveryTime = pDeliveryTime;
                    f.SentTime = pSentTime;
                    f.Delivery = pDeliveryStatus;
                    db.SaveChanges();
                    Result = true;
                }

            }

            return Result;
        }
 

        #endregion

        #region [ SMSTemplates ]
        /// <summary>
        /// Returns parameters for the given mode plus those with OperationTypeId 0; for mode 3,
        /// mode-3 rows come first (key 0) and shared rows after (key 1), each block putting rows
        /// with a SortOrder before those without, then ascending by SortOrder.
        /// </summary>
        public static List<Parameter> GetPatternMessage(Sms.Common.enumPatternMode mode)
        {
            int opid = (int)mode;
            List<Parameter> result = null;
            using (CalbevanEntities mc = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                result = mc.Parameters.Where(op => op.OperationTypeId == 0 || op.OperationTypeId == opid)
                    .OrderBy(o => (o.OperationTypeId == 0 ? 1 : 0))
                    .ThenByDescending(p => p.SortOrder.HasValue).ThenBy(o => o.SortOrder).ToList();

            }
            return result;
        }

        /// <summary>
        /// Replaces each "[Name]" token with that parameter's ForSample; text, names and samples
        /// all pass through EditCharacters first so tokens compare in the same form.
        /// </summary>
        public static string CreateSimpleMessage(string text, List<Parameter> list)
        {
            text = CommonFunc.EditCharacters(text);
            foreach (var item in list)
            {
                text = text.Replace("[" + CommonFunc.EditCharacters(item.Name) + "]", CommonFunc.EditCharacters(item.ForSample));
            }
            return text;
        }
        #endregion

        #region [ SMSTemplateGroups ]
        public static List<SMSTemplateGroup> GetSmsTemplateGroup()
        {
            using (CalbevanEntities mc = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                return mc.SMSTemplateGroups.Select(c => c).ToList();
            }
        }
        public static int GetCurrentIdSmsTemplateGroup()
        {
            using (CalbevanEntities mh = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // IDENT_CURRENT comes back as a numeric value, so it is read as decimal and
                // converted to int.
                return Convert.ToInt32(mh.Database.SqlQuery<decimal>("SELECT IDENT_CURRENT ('SMSTemplateGroup')").FirstOrDefault());
            }

        }
        #endregion

    }
}
