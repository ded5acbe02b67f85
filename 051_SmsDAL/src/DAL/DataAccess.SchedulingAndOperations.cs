/*
 * Deletes SMS schedulings together with their mobile-list rows, reads unsent messages and marks
 * them sent, lists operation types, and reads or updates search-type settings keyed by a code
 * built from an operation type ID. Each method opens its own CalbevanEntities context on
 * Settings.Default.CurrentConnectionString and disposes it before returning, so the methods share
 * no state but the database. Deleting one scheduling calls the mobile-list delete, and the update
 * methods change tracked entities and then call SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Sms.DAL;
using System.Linq;
using Sms.Common;


namespace Sms.DAL
{
    public partial class DataAccess
    {
        #region Main
        /// <summary>
        /// Returns false without touching the database when no scheduling has this ID.
        /// </summary>
        public static bool DeleteScheduling(int ID)
        {
            bool result = false;
            using (CalbevanEntities mycon = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                var item = mycon.SMSSchedulings.Where(s => s.Schedule_ID == ID).FirstOrDefault();
                var rslt = item != null;
                if (rslt)
                {
                    mycon.SMSSchedulings.Remove(item);
                    // This runs in its own context and saves its own changes, so the mobile-list
                    // rows are deleted before this context saves the scheduling removal.
                    DeleteSchedulingMobileList(ID);
                    mycon.SaveChanges();
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// Removes every mobile-list row tied to the scheduling and saves once; when no rows match,
        /// SaveChanges runs with nothing to remove and the result is still true.
        /// </summary>
        public static bool DeleteSchedulingMobileList(int SchedulingID)
        {
            bool result = false;
            using (CalbevanEntities mycon = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                var listItems= mycon.SMSSchedulingMobileLists.Where(s => s.ScheduleID == SchedulingID).ToList();
                if (listItems!=null)
                {
                    foreach(var item in listItems)
                    {
                        mycon.SMSSchedulingMobileLists.Remove(item);
                    }
                    mycon.SaveChanges();
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// Deletes many schedulings in one context and one SaveChanges; an empty ID list removes
        /// nothing and still returns true.
        /// </summary>
        public static bool DeleteSelScheduling(List<int> IDs)
        {
            bool result = false;
            using(CalbevanEntities mycon= new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // The mobile-list rows are queued for removal before their schedulings, and both
                // removals are saved together by the one SaveChanges call below.
                mycon.SMSSchedulingMobileLists.RemoveRange(mycon.SMSSchedulingMobileLists.Where(s => IDs.Contains(s.ScheduleID)));
                mycon.SMSSchedulings.RemoveRange(mycon.SMSSchedulings.Where(s=>IDs.Contains(s.Schedule_ID)));
                mycon.SaveChanges();
                result = true;
            }
            return result;
        }
        #region OperatinType
        public static List<Message> GetCorrectOperationMessage()
        {
            using (CalbevanEntities mycon=new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Loads every message whose SendStatus is 0, meaning still unsent.
                List<Message> list = mycon.Messages.Where(s => s.SendStatus == 0).ToList();
                List<Message> givenList = list
                                            .Where(x => x.InsertDate.ToString("yyyy-MM-dd HH:mm:ss")
                                            .CompareTo((DateTime.Now.AddSeconds(-30)).ToString("yyyy-MM-dd HH:mm:ss")) < 0)
                                            .ToList();
                return list;
                

            }
            
        }
        /// <summary>
        /// Returns false when no message has this ID.
        /// </summary>
        public static bool UpdateStatusOfOperationMessage(int pOperationMessageId)
        {
            var result = false;
            using (CalbevanEntities mycon = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                var rslt = mycon.Messages.Where(s => s.MessageID==pOperationMessageId).FirstOrDefault();
                if (rslt != null)
                {
                    // Setting SendStatus to 1 keeps this message out of the SendStatus == 0 query
                    // in GetCorrectOperationMessage.
                    rslt.SendStatus = 1;
                    mycon.SaveChanges();
                    result = true;
                }
            }
            return result;

        }
        public static List<OperatinType> GetOperatinTypes()
        {
            using(CalbevanEntities mycon=new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // Only operation types with an ID above 200 are returned.
                var rslt = mycon.OperatinTypes.Where(s => s.OperationTypeID>200).ToList();
                return rslt;
            }
            
        }
        #endregion
        #region SearchType
        public static bool UpdateSearchType(int pOperationTypeId, bool pActive,int pDuration ,string pDeviceType, string pText,bool IsNew)
        {
            // The key is the ID's digits followed by "99" for new entries or "0" otherwise; for
            // example, 201 with IsNew gives "20199", which is 20199, and without IsNew gives 2010.
            // int.Parse throws OverflowException when the joined digits exceed the int range.
            int pSearchType = int.Parse(string.Concat(pOperationTypeId.ToString(), IsNew ? "99" : "0"));
            var result = false;
            using (CalbevanEntities mycon = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                // When no row has this key, nothing is changed and false is returned.
                var rslt = mycon.SearchTypes.Where(s => s.STID == pSearchType).FirstOrDefault();
                var ress = rslt != null;
                if (ress)
                {
                    
                    rslt.Duration = pDuration;
                    rslt.Active = pActive;
                    rslt.DeviceType = pDeviceType;
                    rslt.Text = pText;
                    mycon.SaveChanges();
                    result = true;
                }
                
                return result;
            }
            
        }
        public static SearchType GetSearchType(int pOperatinTypeId,bool IsNew)
        {
            // This builds the same key as UpdateSearchType, so both methods read and write the
            // same row for a given ID and flag.
            int pSearchType = int.Parse(string.Concat(pOperatinTypeId.ToString(), IsNew ? "99" : "0"));
            SearchType result = null;
            using(CalbevanEntities mycon=new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                var rslt = mycon.SearchTypes.Where(s => s.STID == pSearchType).FirstOrDefault();
                var ress = rslt != null;
                // Null when no row matches, and that null is what the caller receives.
                result = rslt;
                if(ress)
                {
                    return result;
                }
                return result;
            }
        }
        #endregion
        #endregion
    }
}
