/*
 * Create, read, update and delete operations for SMS template groups and templates, plus a lookup
 * of a stored SMS text's id, all as static methods. Each method opens its own CalbevanEntities
 * context from Settings.Default.CurrentConnectionString, does one query or change, saves, and
 * disposes the context, so calls share no state and can run in any order. Inserts return the new
 * ID, edits and deletes report whether a matching row was found, and a group that still holds
 * templates is refused deletion.
 */
using Sms.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Sms.DAL
{
    public partial class DataAccess
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InsertSmsTemplateGroup(string pName)
        {
            int result = -1;
            using (CalbevanEntities calbevanEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                SMSTemplateGroup sMSTemplateGroup = new SMSTemplateGroup();
                sMSTemplateGroup.Name = pName;
                calbevanEntities.SMSTemplateGroups.Add(sMSTemplateGroup);
                calbevanEntities.SaveChanges();
                // The ID is read only after SaveChanges: if the key is generated by the database,
                // Entity Framework writes it back into the entity during the save, so reading it
                // earlier would give 0.
                result = sMSTemplateGroup.ID;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeleteSmsTemplateGroup(int SmsTemplateGroupID)
        {
            bool result = false;
            using (CalbevanEntities calbevanEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Templates are checked before the group is touched, and an exception is thrown
                // rather than returning false, so callers can tell "group not empty" apart from
                // "group not found".
                List<SMSTemplate> templates = calbevanEntities.SMSTemplates.Where(x => x.GroupID.Equals(SmsTemplateGroupID)).ToList();
                if (templates != null && templates.Count > 0)
                {
                    throw new Exception("The template group contains templates and cannot be deleted.");
                }
                SMSTemplateGroup sMSTemplateGroup = calbevanEntities.SMSTemplateGroups.Where(x => x.ID.Equals(SmsTemplateGroupID)).FirstOrDefault();
                // An unknown ID leaves the database unchanged and returns false.
                if (sMSTemplateGroup != null)
                {
                    calbevanEntities.SMSTemplateGroups.Remove(sMSTemplateGroup);
                    calbevanEntities.SaveChanges();
                    result = true;
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool EditSmsTemplateGroup(int SmsTemplateGroupID, string pName)
        {
            bool result = false;
            using (CalbevanEntities calbevanEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                SMSTemplateGroup sMSTemplateGroup = calbevanEntities.SMSTemplateGroups.Where(x => x.ID.Equals(SmsTemplateGroupID)).FirstOrDefault();
                if (sMSTemplateGroup != null)
                {
                    // The entity is tracked by this context, so assigning Name is enough for
                    // SaveChanges to write the update.
                    sMSTemplateGroup.Name = pName;
                    calbevanEntities.SaveChanges();
                    result = true;
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SMSTemplate> GetSmsTemplates(int pGroupID)
        {
            using (CalbevanEntities calbevanEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // ToList runs the query before the context is disposed at the end of the using
                // block, because deferred enumeration after disposal would fail; a group with no
                // templates yields an empty list.
                return calbevanEntities.SMSTemplates.Where(x => x.GroupID.Equals(pGroupID)).ToList();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int InsertSmsTemplate(int pGroupId, string pTitle, string pText)
        {
            int result = -1;
            using (CalbevanEntities calbevanEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                SMSTemplate sMSTemplate = new SMSTemplate();
                // The group ID is stored as given, with no check here that such a group exists.
                sMSTemplate.GroupID = pGroupId;
                sMSTemplate.Title = pTitle;
                sMSTemplate.Text = pText;
                calbevanEntities.SMSTemplates.Add(sMSTemplate);
                calbevanEntities.SaveChanges();
                result = sMSTemplate.ID;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeleteSmsTemplate(int SmsTemplateID)
        {
            bool deleted = false;
            using (CalbevanEntities calbevanEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                SMSTemplate sMSTemplate = calbevanEntities.SMSTemplates.Where(x => x.ID.Equals(SmsTemplateID)).FirstOrDefault();
                if (sMSTemplate != null)
                {
                    calbevanEntities.SMSTemplates.Remove(sMSTemplate);
                    calbevanEntities.SaveChanges();
                    deleted = true;
                }
            }
            return deleted;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool EditSmsTemplate(int SmsTemplateID, int pGroupId, string pTitle, string pText)
        {
            bool result = false;
            using (CalbevanEntities calbevanEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                SMSTemplate sMSTemplate = calbevanEntities.SMSTemplates.Where(x => x.ID.Equals(SmsTemplateID)).FirstOrDefault();
                if (sMSTemplate != null)
                {
                    // All three fields are overwritten, so callers must pass current values for
                    // anything they do not mean to change; passing a different pGroupId moves the
                    // template to that group.
                    sMSTemplate.GroupID = pGroupId;
                    sMSTemplate.Title = pTitle;
                    sMSTemplate.Text = pText;
                    calbevanEntities.SaveChanges();
                    result = true;
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetSmsTextId(string pText)
        {
            int result = -1;
            using (CalbevanEntities calbevanEntities = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // When no message equals pText, FirstOrDefault on the projected ids yields 0,
                // which replaces the initial -1, so a missing text comes back as 0; if several
                // rows match, the first one the database returns is used.
                result = calbevanEntities.SMSTexts.Where(x => x.Message.Equals(pText)).Select(x => x.id).FirstOrDefault();
            }
            return result;
        }
    }
}
