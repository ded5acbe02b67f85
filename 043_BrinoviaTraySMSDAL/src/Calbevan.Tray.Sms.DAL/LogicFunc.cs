/*
 * Reads and marks pending messages: one query yields every Message row whose SendStatus is 0, and
 * the update sets one message's SendStatus to 1 by ID, which drops it from that query's later
 * results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calbevan.Tray.Sms.Common;

namespace Calbevan.Tray.Sms.DAL
{
    public partial class DataAccess
    {
        #region GetCorrectOperationMessage
        public static IEnumerable<Message> GetCorrectOperationMessage(string CurrentConnectionString)
        {
            // The context is not wrapped in using, so the deferred query returned below can still
            // run when the caller enumerates it.
            CalbevanEntities cnt = new CalbevanEntities(CurrentConnectionString);
            var q = cnt.Messages.Where(sp => sp.SendStatus == 0);
            return (q);
        }
        #endregion

        #region UpdateStatusOfOperationMessage
        public static bool UpdateStatusOfOperationMessage(string CurrentConnectionString, int pOperationMessageId)
        {
            bool returnvalue = false;
            using (CalbevanEntities cnt = new CalbevanEntities(CurrentConnectionString))
            {
                Message message = cnt.Messages.Where(sp => sp.MessageID.Equals(pOperationMessageId)).FirstOrDefault();
                if (message != null)
                {
                    message.SendStatus = 1;
                    cnt.SaveChanges();
                    returnvalue = true;
                }
            }
            return returnvalue;
        }
        #endregion
    }
}
