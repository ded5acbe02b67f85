// LoadSmsSetting/SaveSmsSetting of Payamak (no 051 copy fits the model: SmsDAL/DataAccess.cs and Projects/CalbevanPos
// belong to other products). As 043's LoadSmsSetting (Calbevan.Tray.Sms.Networking/Database.cs): each SMSSetting row
// (id = enumSmsSettings) goes to the Sms.Common.Settings property of the same name; SaveSmsSetting writes them back.
using System;
using System.Linq;
using System.Reflection;
using Calbevan.Loger;
using Sms.Common;

namespace Sms.DAL
{
    public partial class DataAccess
    {
        /// <summary>
        /// Looks up the Settings property whose name equals the enum member's name; GetProperty
        /// returns null when no property has that name.
        /// </summary>
        private static PropertyInfo SettingProperty(enumSmsSettings key)
        {
            return typeof(Settings).GetProperty(key.ToString());
        }

        public static void LoadSmsSetting()
        {
            using (var context = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                foreach (SMSSetting par in context.SMSSettings.ToList())
                {
                    try
                    {
                        // A row whose id is not a defined enumSmsSettings value gets no property,
                        // so it is skipped instead of being cast to an undefined key.
                        PropertyInfo property = Enum.IsDefined(typeof(enumSmsSettings), par.id) ? SettingProperty((enumSmsSettings)par.id) : null;
                        // Convert.ChangeType turns the stored text into the property's type, e.g.
                        // "25" into 25 for an int; a failed conversion is logged below and the
                        // loop moves on to the next row.
                        if (property != null)
                            property.SetValue(Settings.Default, Convert.ChangeType(par.value, property.PropertyType));
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(ex);
                    }
                }
            }
        }

        public static void SaveSmsSetting()
        {
            using (var context = new CalbevanEntities(Settings.Default.CurrentConnectionString))
            {
                var settings = context.SMSSettings.ToList();
                // Every enum member is written back: an existing row takes the value as text (null
                // becomes ""), and a member without a row goes to CreateAdd.
                foreach (enumSmsSettings key in Enum.GetValues(typeof(enumSmsSettings)))
                {
                    object value = SettingProperty(key).GetValue(Settings.Default);
                    SMSSetting par = settings.FirstOrDefault(s => s.id == (int)key);
                    if (par != null)
                        par.value = (value ?? "").ToString();
                    else
                        CreateAdd(context.SMSSettings, key, value);
                }
                // One SaveChanges after the loop stores all the updated and added rows together.
                context.SaveChanges();
            }
        }
    }
}
