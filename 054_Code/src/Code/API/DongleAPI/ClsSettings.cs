/*
 * Reads database connection entries from Connections.ini under the common application data folder
 * into a static cache, and writes that cache back. ConnectionParams(false) rereads the file and
 * replaces the cache. ConnectionParams(true) returns the cached list itself. AddConnectionParam
 * appends to that list, and SaveConnectionParams then writes every cached entry to the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SrvIdCaller.Classes
{
    public static class ClsSettings
    {
        static string SettingsDir = string.Concat(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\Mahak\Connections.ini");

        static List<CLsConnectionParam> _ConnectionParams = new List<CLsConnectionParam>();
        /// <summary>
        /// Skips sections that lack DB_SOURCE or DB_NAME, and skips any entry that is == to one
        /// already collected. Source, database name and user name are lower-cased; the password is
        /// kept as read. Any exception is swallowed and the previous cache is returned.
        /// </summary>
        public static List<CLsConnectionParam> ConnectionParams(bool fromBuffer = false)
        {
            if (!fromBuffer)
            {
                try
                {
                    List<CLsConnectionParam> ConnectionParams = new List<CLsConnectionParam>();
                    IniParser Ini = new IniParser(SettingsDir, false);
                    IEnumerable<ClsSection> Sections = Ini.Sections;
                    foreach (ClsSection item in Sections)
                    {
                        string conServerAddress = item.GetKeyValue("DB_SOURCE")?.ToLower();
                        string dbDatabaseName = item.GetKeyValue("DB_NAME")?.ToLower();
                        string dbUserName = item.GetKeyValue("DB_USER_NAME")?.ToLower();
                        string dbPassword = item.GetKeyValue("DB_PASSWORD");

                        if (conServerAddress == null || dbDatabaseName == null)
                            continue;

                        CLsConnectionParam temp = new CLsConnectionParam
                        {
                            Name = item.Section,
                            dbServerAddress = conServerAddress,
                            dbDatabaseName = dbDatabaseName,
                            dbUserName = dbUserName,
                            dbPassword = dbPassword
                        };

                        bool duplicate = false;
                        foreach (CLsConnectionParam existing in ConnectionParams)
                            if (existing == temp)
                            {
                                duplicate = true;
                                break;
                            }

                        if (duplicate)
                        {
                            continue;
                        }
                        ConnectionParams.Add(temp);
                    }
                    // The cache is replaced only after the whole file has been read, so a failure
                    // partway through leaves the old list.
                    _ConnectionParams = ConnectionParams;
                }
                catch (Exception)
                { }

            }

            return _ConnectionParams;
        }
        /// <summary>
        /// Rereads the file into the cache, appends value only when no cached entry is == to it,
        /// and saves in every case.
        /// </summary>
        public static void AddConnectionParam(CLsConnectionParam value)
        {
            IniParser Ini = new IniParser(SettingsDir, false);

            bool exist = true;
            foreach (var item in ConnectionParams())
                if (item == value) exist = false;

            if (exist)
            {
                // ConnectionParams(true) returns the static list itself, so Add changes the cache
                // that SaveConnectionParams then writes.
                ConnectionParams(true).Add(value);
            }
            SaveConnectionParams();
        }
        /// <summary>
        /// Writes the four DB_ keys of every cached entry into a section named after the entry's
        /// Name, then saves the file.
        /// </summary>
        static void SaveConnectionParams()
        {
            IniParser Ini = new IniParser(SettingsDir, true);
            foreach (CLsConnectionParam item in ConnectionParams(true))
            {
                Ini.AddSetting(item.Name, "DB_SOURCE", item.dbServerAddress);
                Ini.AddSetting(item.Name, "DB_NAME", item.dbDatabaseName);
                Ini.AddSetting(item.Name, "DB_USER_NAME", item.dbUserName);
                Ini.AddSetting(item.Name, "DB_PASSWORD", item.dbPassword);
            }
            Ini.SaveSettings();
        }

        internal static void RemoveConnectionParam(CLsConnectionParam value)
        {

        }
    }
}
