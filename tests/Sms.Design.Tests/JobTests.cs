// Jobs of the Payamak screens run through their view models where these load under Mono (a view model whose fields or
// constructor hold WPF types doesn't; ScreenTests covers those screens' joins). The data layer is the real Sms.DAL: with
// no SQL Server here (127.0.0.1 port 1 refuses) a job that reaches it ends at the server's connection error.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using Sms.Common;
using Sms.DAL;
using Sms.Design.DialogService;
using Sms.Design.ViewModels;
using Sms.Design.ViewModels.MatchWizard;
using Sms.Design.ViewModels.RequestMessageWizard;
using Xunit;

// The tests share Settings.Default, which is not thread-safe.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sms.Design.Tests
{
    public class JobTests
    {
        /// <summary>EF6 for SQL Server 2008 without asking a server for its version, and without creating the database.</summary>
        private class SqlServerWithoutServer : DbConfiguration
        {
            public SqlServerWithoutServer()
            {
                SetManifestTokenResolver(new Version2008());
                SetDatabaseInitializer<CalbevanEntities>(null);
            }
        }

        private class Version2008 : IManifestTokenResolver
        {
            public string ResolveManifestToken(DbConnection connection) { return "2008"; }
        }

        /// <summary>
        /// Records each box as "caption: message" and always answers Ok. Every overload goes
        /// through the three-argument one, so Shown catches them all.
        /// </summary>
        private class Boxes : IMessageBoxService
        {
            public readonly List<string> Shown = new List<string>();
            public GenericMessageBoxResult Show(string message, string caption, GenericMessageBoxButton buttons) { Shown.Add(caption + ": " + message); return GenericMessageBoxResult.Ok; }
            public GenericMessageBoxResult Show(string message, string caption, GenericMessageBoxButton buttons, string url) { return Show(message, caption, buttons); }
            public void Show(string message, string caption) { Show(message, caption, GenericMessageBoxButton.Ok); }
            public void Show(string p) { Show(p, "", GenericMessageBoxButton.Ok); }
        }

        static JobTests()
        {
            // Runs once, before any test touches EF. EF6 takes its DbConfiguration before a
            // context is first used.
            DbConfiguration.SetConfiguration(new SqlServerWithoutServer());
            Settings.Default.CurrentConnectionString = "Data Source=127.0.0.1,1;Initial Catalog=Calbevan;Connect Timeout=5";
        }

        private static void AssertReachedServer(Exception error)
        {
            for (Exception e = error; e != null; e = e.InnerException)
                if (e is SqlException)
                    return;
            Assert.True(false, "not a SQL Server connection error: " + error);
        }

        /// <summary>J12: forwarding received SMS is saved only with a valid address; the save goes to the settings and then
        /// to the SMSSetting table, whose failure is shown.</summary>
        [Fact]
        public void ForwardingIsSavedToTheSettingsAndTheDatabase()
        {
            var boxes = new Boxes();
            var forwarding = new MoveMessageViewModel(boxes) { DivToMail = true, strDivToMail = "not a mail" };
            // With forwarding ticked, Save stays disabled until the address is valid.
            Assert.False(forwarding.SaveCommand.CanExecute(null));
            forwarding.strDivToMail = "shop@mail.example";
            Assert.True(forwarding.SaveCommand.CanExecute(null));

            forwarding.SaveCommand.Execute(null);
            Assert.Equal("shop@mail.example", Settings.Default.DivToEmail);
            // The setting is stored before the database write, so it holds the address even though
            // the SMSSetting save fails and is shown as one Error box.
            Assert.Equal(new[] { "Error: The underlying provider failed on Open." }, boxes.Shown);
        }

        /// <summary>J11: a request key that is ticked needs its keyword before the wizard goes on.</summary>
        [Fact]
        public void ATickedRequestKeyNeedsItsKeyword()
        {
            var keys = new KeyRequestWizardViewModel { Remain = true, RemainKey = "" };
            // IsValidMatch is read only after CheckFieldCommand has run on the current fields.
            keys.CheckFieldCommand.Execute(null);
            Assert.False(keys.IsValidMatch);
            keys.RemainKey = "mande";
            keys.CheckFieldCommand.Execute(null);
            Assert.True(keys.IsValidMatch);
        }

        /// <summary>J7: an answer whose text or title the list has is not added; a new one is checked against the match's
        /// answers in the database.</summary>
        [Fact]
        public void AMatchAnswerIsCheckedAgainstTheListAndTheDatabase()
        {
            var answers = new AnswerMatchWizardViewModel(new Boxes(), new List<SMSSelectionMatch> { new SMSSelectionMatch { MatchID = 7, Text = "1", Title = "Yes" } });
            answers.Text = "2";
            answers.Title = "Yes";
            // "Yes" is already a title in the list, so nothing is added and the database is not
            // asked.
            answers.SwitchAddCommand.Execute(null);
            Assert.Equal(1, answers.SwitchList.Count);

            answers.Title = "No";
            // A new title passes the list check and reaches the database, which ends at the
            // connection error.
            AssertReachedServer(Record.Exception(() => answers.SwitchAddCommand.Execute(null)));
        }
    }
}
