/*
 * Points the settings code at a temporary Connections.ini through its private static SettingsDir
 * field, then checks which sections ConnectionParams turns into connections and that
 * AddConnectionParam saves a new database but not a repeat.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SrvIdCaller.Classes;
using Xunit;

namespace SrvIdCaller.Tests
{
    public class SettingsTests
    {
        /// <summary> Connections.ini (ProgramData\Mahak): one database connection per section that names a source and a
        /// database, the same database once; an added connection is saved to it </summary>
        [Fact]
        public void Connections_ini_gives_each_database_once_and_keeps_an_added_one()
        {
            string ini = Path.Combine(Path.GetTempPath(), "SrvIdCallerTests", Guid.NewGuid().ToString("N"), "Connections.ini");
            Directory.CreateDirectory(Path.GetDirectoryName(ini));
            // Shop2 differs from Shop1 only in letter case and in spaces around the equals signs,
            // so it is the same database; General names no source or database.
            File.WriteAllText(ini, "; Mahak\n[Shop1]\nDB_SOURCE=SHOP-PC\\SQL2014\nDB_NAME=Mahak_1402\nDB_USER_NAME=SA\nDB_PASSWORD=Pw1\n\n" +
                                   "[General]\nLanguage=fa\n[Shop2]\nDB_SOURCE = shop-pc\\sql2014\nDB_NAME = mahak_1402\nDB_USER_NAME = sa\nDB_PASSWORD = Pw1\n" +
                                   "[Branch]\nDB_SOURCE=BRANCH-PC\nDB_NAME=Branch\n");
            // SettingsDir holds the file path itself, and being static it stays set for later code
            // in this process.
            typeof(ClsSettings).GetField("SettingsDir", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, ini);

            var read = ClsSettings.ConnectionParams();
            // Server, database and user come back lower-cased while the password keeps its case;
            // Branch has no user or password, so its joined string ends in two spaces.
            Assert.Equal(new[] { "Shop1 shop-pc\\sql2014 mahak_1402 sa Pw1", "Branch branch-pc branch  " },
                read.Select(c => string.Join(" ", c.Name, c.dbServerAddress, c.dbDatabaseName, c.dbUserName, c.dbPassword)));

            ClsSettings.AddConnectionParam(new CLsConnectionParam { Name = "Shop3", dbServerAddress = "shop3-pc", dbDatabaseName = "mahak", dbUserName = "sa", dbPassword = "Pw3" });
            // Same server and database as Shop3 under another name, so it is not added.
            ClsSettings.AddConnectionParam(new CLsConnectionParam { Name = "Again", dbServerAddress = "shop3-pc", dbDatabaseName = "mahak", dbUserName = "sa", dbPassword = "Pw3" });
            Assert.Equal(new[] { "Shop1", "Branch", "Shop3" }, ClsSettings.ConnectionParams().Select(c => c.Name));
        }
    }
}
