/*
 * Stages one new SMS setting row in the given set, keyed by an enum member's integer value and
 * name.
 */
using Calbevan.Loger;
using System.Data.Entity;
using Calbevan.Telegram.Core;
using Sms.Common;
using Newtonsoft.Json;

namespace Sms.DAL
{
    public partial class DataAccess
    {
        private static void CreateAdd(DbSet<SMSSetting> g, enumSmsSettings condition, object value)
        {
            // Add only marks the row for insertion until changes are saved, and a null value is
            // stored as an empty string.
            g.Add(new SMSSetting()
            {
                id = (int)condition,
                keyword = condition.ToString(),
                value = (value ?? "").ToString()
            });
        }
    }
}
