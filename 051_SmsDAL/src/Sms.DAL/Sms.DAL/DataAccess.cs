/*
 * Rewrites stored message text so that each pair of '#' markers becomes a '[' ... ']' bracket pair
 * in four message tables, and reads a user row and a person's stored password by id. Each method
 * opens its own entity context from the current connection string and disposes it before
 * returning, so no context or tracked entity is shared between calls. The rewrite loads the
 * matching rows, edits them in memory and commits all four tables with one save at the end. Any
 * exception in the rewrite is logged and swallowed, so callers never see a failure.
 */
using Calbevan.Loger;
using Sms.Common;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Sms.DAL
{
    public partial class DataAccess
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBraketForOldTextMessage()
        {
            try
            {
                using (var dbEntit = new CalbevanEntities(Settings.Default.CurrentConnectionString))
                {
                    char ch = '[';
                    int divNumber = 0;

                    // The '#' filter is part of the query, so rows without a marker are never
                    // loaded or changed.
                    List<SMSSetting> SMSSettingList = dbEntit.SMSSettings.Where(x => x.value.Contains("#")).ToList();
                    foreach (var item in SMSSettingList)
                    {
                        // Reset per row so the first marker of every value becomes '[', whatever
                        // state the previous row left.
                        ch = '[';
                        char[] charArray = item.value.ToString().ToCharArray();
                        // Parity check: only values with an even number of markers are converted.
                        // For "Dear #name#, code #c" the count is 3, 3 % 2 is 1, and the row is
                        // skipped and left unchanged.
                        divNumber = charArray.Where(c => c == '#').Count() % 2;
                        bool leftbraketStatus = divNumber == 0;
                        if (leftbraketStatus == false)
                        {
                            continue;
                        }
                        // Markers alternate between '[' and ']' from left to right. For "Hi
                        // #name#, code #code#" this gives "Hi [name], code [code]". Other
                        // characters are copied unchanged.
                        for (int i = 0; i < charArray.Length; i++)
                        {
                            bool hasDivStatus = charArray[i] == '#';
                            if (hasDivStatus)
                            {
                                charArray[i] = ch;
                                bool leftStatus = ch == '[';
                                bool rightStatus = ch == ']';
                                if (leftStatus)
                                {
                                    ch = ']';
                                }
                                else if (rightStatus)
                                {
                                    ch = '[';
                                }
                            }
                        }

                        // Assigning the tracked entity's property is what marks the row for
                        // update; nothing is written until SaveChanges below.
                        item.value = string.Join("", charArray);

                    }

                    // Same conversion as above, applied to template Text.
                    List<SMSTemplate> SMSTemplateList = dbEntit.SMSTemplates.Where(x => x.Text.Contains("#")).ToList();

                    foreach (var item in SMSTemplateList)
                    {
                        ch = '[';
                        char[] charArray = item.Text.ToString().ToCharArray();
                        divNumber = charArray.Where(c => c == '#').Count() % 2;
                        bool leftbraketStatus = divNumber == 0;
                        if (leftbraketStatus == false)
                        {
                            continue;
                        }
                        for (int i = 0; i < charArray.Length; i++)
                        {
                            bool hasDivStatus = charArray[i] == '#';
                            if (hasDivStatus)
                            {
                                charArray[i] = ch;
                                bool leftStatus = ch == '[';
                                bool rightStatus = ch == ']';
                                if (leftStatus)
                                {
                                    ch = ']';
                                }
                                else if (rightStatus)
                                {
                                    ch = '[';
                                }
                            }
                        }

                        item.Text = string.Join("", charArray);

                    }

                    // Same conversion, applied to the Message column of stored texts.
                    List<SMSText> SMSTextList = dbEntit.SMSTexts.Where(x => x.Message.Contains("#")).ToList();

                    foreach (var item in SMSTextList)
                    {
                        ch = '[';
                        char[] charArray = item.Message.ToString().ToCharArray();
                        divNumber = charArray.Where(c => c == '#').Count() % 2;
                        bool leftbraketStatus = divNumber == 0;
                        if (leftbraketStatus == false)
                        {
                            continue;
                        }
                        for (int i = 0; i < charArray.Length; i++)
                        {
                            bool hasDivStatus = charArray[i] == '#';
                            if (hasDivStatus)
                            {
                                charArray[i] = ch;
                                bool leftStatus = ch == '[';
                                bool rightStatus = ch == ']';
                                if (leftStatus)
                                {
                                    ch = ']';
                                }
                                else if (rightStatus)
                                {
                                    ch = '[';
                                }
                            }
                        }

                        item.Message = string.Join("", charArray);

                    }
                    // Same conversion, applied to TextForPerson.
                    List<SMSSecretary> SMSSecretaryList = dbEntit.SMSSecretaries.Where(x => x.TextForPerson.Contains("#")).ToList();
                    foreach (var item in SMSSecretaryList)
                    {
                        ch = '[';
                        char[] charArray = item.TextForPerson.ToString().ToCharArray();
                        divNumber = charArray.Where(c => c == '#').Count() % 2;
                        bool leftbraketStatus = divNumber == 0;
                        if (leftbraketStatus == false)
                        {
                            continue;
                        }
                        for (int i = 0; i < charArray.Length; i++)
                        {
                            bool hasDivStatus = charArray[i] == '#';
                            if (hasDivStatus)
                            {
                                charArray[i] = ch;
                                bool leftStatus = ch == '[';
                                bool rightStatus = ch == ']';
                                if (leftStatus)
                                {
                                    ch = ']';
                                }
                                else if (rightStatus)
                                {
                                    ch = '[';
                                }
                            }
                        }

                        item.TextForPerson = string.Join("", charArray);

                    }

                    // One commit covers all four tables. If anything throws before this point,
                    // none of the edits are saved. Converted values no longer contain '#', so a
                    // later run only reloads rows that were skipped or added since.
                    dbEntit.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // The error is written to the log and not rethrown, so the caller cannot tell a
                // failed run from a successful one.
                Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Error, new object[] { ex });
            }

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static User GetUserProfile(int pUserId)
        {
            using (var dbEntit = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Returns the first user whose Id matches, or null when there is none. The context
                // is disposed before the caller uses the result.
                return dbEntit.Users.Where(p => p.Id.Equals(pUserId)).FirstOrDefault();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetPassword(int pPersonId)
        {
            string str = "";
            using (var dbEntit = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Only the PASSWORD column is selected for the person whose code equals the id. It
                // yields null when no row matches.
                var obj = dbEntit.PerInfs.Where(p => p.code.Equals(pPersonId)).Select(p => p.PASSWORD).FirstOrDefault();
                if (obj != null)
                {
                    // str stays "" when no row is found or the stored password is null, so callers
                    // get an empty string rather than null in those cases.
                    str = obj.ToString();
                }
            }
            return str;
        }
    }
}
