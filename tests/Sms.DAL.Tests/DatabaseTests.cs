using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Linq;
using Sms.Common;
using Xunit;

namespace Sms.DAL.Tests
{
    /// <summary>EF6 for SQL Server 2008 without asking a server for its version, and without creating the database.</summary>
    public class SqlServerWithoutServer : DbConfiguration
    {
        /// <summary>
        /// Returning a fixed "2008" spares EF the connection it would open to find the server
        /// version for the provider manifest.
        /// </summary>
        private class Version2008 : IManifestTokenResolver
        {
            public string ResolveManifestToken(DbConnection connection) { return "2008"; }
        }

        public SqlServerWithoutServer()
        {
            SetManifestTokenResolver(new Version2008());
            // With a null initializer EF never tries to create or check the Calbevan database.
            SetDatabaseInitializer<CalbevanEntities>(null);
        }
    }

    public class DatabaseTests
    {
        /// <summary>The data layer's calls go through EF6 to the SQL Server the settings name: the model is valid, and a
        /// query and a stored procedure of the queue reach the server (none here: 127.0.0.1 port 1 refuses).</summary>
        [Fact]
        public void DataAccessCallsReachSqlServer()
        {
            // Port 1 refuses the connection, and Connect Timeout=5 bounds how long each call can
            // wait.
            Settings.Default.CurrentConnectionString = "Data Source=127.0.0.1,1;Initial Catalog=Calbevan;Connect Timeout=5";
            AssertReachedServer(Record.Exception(() => DataAccess.GetApplicationInfo()));
            AssertReachedServer(Record.Exception(() => DataAccess.GetMessageQueue(false)));
        }

        /// <summary>A number list from the phone book is sent once per mobile: two persons whose mobile is written two ways
        /// are one recipient (047's AddNumberRange takes the Distinct persons).</summary>
        [Fact]
        public void OneMobileWrittenTwoWaysIsOneRecipient()
        {
            var persons = new[] { new Person { Mobile = "09121234567" }, new Person { Mobile = "+98 912 123 4567" } };
            // Distinct relies on Person's equality. The two spellings must compare equal for one
            // entry to remain.
            Assert.Single(persons.Distinct());
        }

        private static void AssertReachedServer(Exception error)
        {
            // The SqlException may sit inside the exceptions EF throws, so the whole
            // InnerException chain is searched.
            for (Exception e = error; e != null; e = e.InnerException)
                if (e is SqlException)
                    return;
            Assert.True(false, "not a SQL Server connection error: " + error);
        }
    }
}
