/*
 * An Entity Framework context over the SMS database. It maps entity classes to tables, keys and
 * relationships in OnModelCreating, exposes one DbSet per table, and wraps stored procedures as
 * methods that return ObjectResult. The constructor starts from the model's named configuration
 * entry and then swaps in the caller's connection string, so one context type can serve whatever
 * database the caller names. Each procedure wrapper builds typed ObjectParameters, including typed
 * nulls, and passes them to ExecuteFunction, which runs EXEC through the underlying ObjectContext.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Linq;

namespace Calbevan.Tray.Sms.DAL
{
    public class CalbevanEntities : DbContext
    {
        public CalbevanEntities(string connectionString)
        : base("name=CalbevanEntities")
        {
            // A value of 0 disables the command timeout, so long-running procedures run until they
            // finish.
            this.Database.CommandTimeout = 0;
            // base("name=CalbevanEntities") still needs that named entry in the configuration
            // file, or construction throws. Its connection string is replaced here, before any
            // query opens the connection.
            this.Database.Connection.ConnectionString = connectionString;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The edmx this database-first model was generated from is not in the source: mapped as 051's copy of this model
            // (Sms.DAL) maps it: tables named as the classes (FreeSMS, RecivedSMS, SentSMS lost their plural S), keys and foreign
            // keys the columns the classes name.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            modelBuilder.Entity<FreeSM>().ToTable("FreeSMS");
            modelBuilder.Entity<RecivedSM>().ToTable("RecivedSMS");
            // SentSM shares its key with RecivedSM: RecivedSMSID is both the key and the foreign
            // key. So a received message has at most one sent row, and inserting a SentSM needs an
            // existing RecivedSMS row with that id.
            modelBuilder.Entity<SentSM>().ToTable("SentSMS").HasKey(e => e.RecivedSMSID).HasRequired(e => e.RecivedSM).WithOptional(e => e.SentSM);
            // The same shared-key pattern applies here: a MemberPersonal row's MemberCode must
            // equal an existing Member's Code.
            modelBuilder.Entity<MemberPersonal>().HasKey(e => e.MemberCode).HasRequired(e => e.Member).WithOptional(e => e.MemberPersonal);
            modelBuilder.Entity<ApplicationInfo>().HasKey(e => e.Code);
            // PerInfCode is nullable, so a Member may have no PerInf; PerInf.Members lists the
            // members that point at it.
            modelBuilder.Entity<Member>().HasKey(e => e.Code).HasOptional(e => e.PerInf).WithMany(e => e.Members).HasForeignKey(e => e.PerInfCode);
            // This is configured from the group side: PerInf.GrpCode optionally links a PerInf to
            // a PerGrp.
            modelBuilder.Entity<PerGrp>().HasKey(e => e.code).HasMany(e => e.PerInfs).WithOptional(e => e.PerGrp).HasForeignKey(e => e.GrpCode);
            modelBuilder.Entity<PerInf>().HasKey(e => e.code);
            modelBuilder.Entity<Staff>().HasKey(e => e.Code);
            modelBuilder.Entity<OperatinType>().HasKey(e => e.OperationTypeID);
            modelBuilder.Entity<SearchType>().HasKey(e => e.STID);
            // This is a composite key, so only the (SL_Code, Code) pair must be unique, and
            // SL_Code must name an existing SelectedList.
            modelBuilder.Entity<SelectedList_Detail>().HasKey(e => new { e.SL_Code, e.Code }).HasRequired(e => e.SelectedList).WithMany(e => e.SelectedList_Detail).HasForeignKey(e => e.SL_Code);
            // This and the following required links cascade on delete under EF's default
            // convention. For example, removing an SMSMatch in the context also removes its match
            // lists, participants and selections.
            modelBuilder.Entity<SMSScheduling>().HasKey(e => e.Schedule_ID).HasMany(e => e.SMSSchedulingMobileLists).WithRequired(e => e.SMSScheduling).HasForeignKey(e => e.ScheduleID);
            modelBuilder.Entity<SMSTemplate>().HasRequired(e => e.SMSTemplateGroup).WithMany(e => e.SMSTemplates).HasForeignKey(e => e.GroupID);
            modelBuilder.Entity<SmsSecretaryMobileList>().HasRequired(e => e.SMSSecretary).WithMany(e => e.SmsSecretaryMobileLists).HasForeignKey(e => e.SecretaryID);
            modelBuilder.Entity<SMSMatchList>().HasRequired(e => e.SMSMatch).WithMany(e => e.SMSMatchLists).HasForeignKey(e => e.MatchID);
            modelBuilder.Entity<SMSMatchParticipant>().HasRequired(e => e.SMSMatch).WithMany(e => e.SMSMatchParticipants).HasForeignKey(e => e.MatchID);
            modelBuilder.Entity<SMSSelectionMatch>().HasRequired(e => e.SMSMatch).WithMany(e => e.SMSSelectionMatches).HasForeignKey(e => e.MatchID);
            // The nullable SMSTextID makes this link optional. The navigation property is
            // SMSText1, which is separate from the string SMSText column.
            modelBuilder.Entity<FreeSM>().HasOptional(e => e.SMSText1).WithMany(e => e.FreeSMS).HasForeignKey(e => e.SMSTextID);
        }

        // The function imports of the missing edmx: each runs its stored procedure, EXEC name {0}, {1}, …
        private ObjectResult<T> ExecuteFunction<T>(string functionName, params ObjectParameter[] parameters)
        {
            // ExecuteStoreQuery turns each {n} into a database parameter holding the n-th value.
            // Arguments are therefore bound by position, not by the ObjectParameter names, and
            // must follow the procedure's parameter order. Result columns are matched to T's
            // properties by name, and the returned ObjectResult can be enumerated only once.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteStoreQuery<T>("EXEC " + functionName + " " + string.Join(", ", parameters.Select((p, i) => "{" + i + "}")),
                parameters.Select(p => p.Value ?? DBNull.Value).ToArray());
        }

        /// <summary>
        /// EF assigns every DbSet property when the context is created. Table names come from the
        /// class names and the ToTable calls above, not from these property names.
        /// </summary>
        public virtual DbSet<ApplicationInfo> ApplicationInfoes { get; set; }
        public virtual DbSet<PerGrp> PerGrps { get; set; }
        public virtual DbSet<SelectedList> SelectedLists { get; set; }
        public virtual DbSet<Member> Members { get; set; }
        public virtual DbSet<PerInf> PerInfs { get; set; }
        public virtual DbSet<Staff> Staffs { get; set; }
        public virtual DbSet<SelectedList_Detail> SelectedList_Detail { get; set; }
        public virtual DbSet<OperatinType> OperatinTypes { get; set; }
        public virtual DbSet<MemberPersonal> MemberPersonals { get; set; }
        public virtual DbSet<Phonebook> Phonebooks { get; set; }
        public virtual DbSet<User> Users { get; set; }
        public virtual DbSet<RecivedSM> RecivedSMS { get; set; }
        public virtual DbSet<SentSM> SentSMS { get; set; }
        public virtual DbSet<SMSMatch> SMSMatches { get; set; }
        public virtual DbSet<SMSMatchList> SMSMatchLists { get; set; }
        public virtual DbSet<SMSMatchParticipant> SMSMatchParticipants { get; set; }
        public virtual DbSet<SMSSelectionMatch> SMSSelectionMatches { get; set; }
        public virtual DbSet<SMSService> SMSServices { get; set; }
        public virtual DbSet<SMSSetting> SMSSettings { get; set; }
        public virtual DbSet<SMSTemplate> SMSTemplates { get; set; }
        public virtual DbSet<SMSTemplateGroup> SMSTemplateGroups { get; set; }
        public virtual DbSet<SMSQueue> SMSQueues { get; set; }
        public virtual DbSet<SearchType> SearchTypes { get; set; }
        public virtual DbSet<SMSSchedulingMobileList> SMSSchedulingMobileLists { get; set; }
        public virtual DbSet<SmsSecretaryMobileList> SmsSecretaryMobileLists { get; set; }
        public virtual DbSet<Parameter> Parameters { get; set; }
        public virtual DbSet<SMSSecretary> SMSSecretaries { get; set; }
        public virtual DbSet<SMSScheduling> SMSSchedulings { get; set; }
        public virtual DbSet<FreeSM> FreeSMS { get; set; }
        public virtual DbSet<Message> Messages { get; set; }
        public virtual DbSet<SMSText> SMSTexts { get; set; }

        public virtual ObjectResult<CompareSMSTextWithMatch_Result> CompareSMSTextWithMatch(string receiveMessage, string dateNow, string mobile)
        {
            // A null argument becomes a string-typed parameter with no value, which
            // ExecuteFunction sends as DBNull.Value. Every wrapper below follows the same pattern.
            var receiveMessageParameter = receiveMessage != null
                ? new ObjectParameter("ReceiveMessage", receiveMessage)
                : new ObjectParameter("ReceiveMessage", typeof(string));

            var dateNowParameter = dateNow != null
                ? new ObjectParameter("DateNow", dateNow)
                : new ObjectParameter("DateNow", typeof(string));

            var mobileParameter = mobile != null
                ? new ObjectParameter("Mobile", mobile)
                : new ObjectParameter("Mobile", typeof(string));

            return ExecuteFunction<CompareSMSTextWithMatch_Result>("CompareSMSTextWithMatch", receiveMessageParameter, dateNowParameter, mobileParameter);
        }

        public virtual ObjectResult<GetSMSQueueByTemplate_Result> GetSMSQueueByTemplate(Nullable<bool> sendOldMessage)
        {
            // Here the test is HasValue rather than null, and a missing flag is sent as a
            // bool-typed null.
            var sendOldMessageParameter = sendOldMessage.HasValue
                ? new ObjectParameter("SendOldMessage", sendOldMessage)
                : new ObjectParameter("SendOldMessage", typeof(bool));

            return ExecuteFunction<GetSMSQueueByTemplate_Result>("GetSMSQueueByTemplate", sendOldMessageParameter);
        }

        /// <summary>
        /// The four reminder wrappers differ only in procedure name and result type. Each sends
        /// dateNow unchanged as a string, or NULL when it is omitted.
        /// </summary>
        public virtual ObjectResult<spGetBirthdayReminderList_Result> spGetBirthdayReminderList(string dateNow)
        {
            var dateNowParameter = dateNow != null
                ? new ObjectParameter("DateNow", dateNow)
                : new ObjectParameter("DateNow", typeof(string));

            return ExecuteFunction<spGetBirthdayReminderList_Result>("spGetBirthdayReminderList", dateNowParameter);
        }

        public virtual ObjectResult<spGetChequeReminderList_Result> spGetChequeReminderList(string dateNow)
        {
            var dateNowParameter = dateNow != null
                ? new ObjectParameter("DateNow", dateNow)
                : new ObjectParameter("DateNow", typeof(string));

            return ExecuteFunction<spGetChequeReminderList_Result>("spGetChequeReminderList", dateNowParameter);
        }

        public virtual ObjectResult<spGetFactorReminderList_Result> spGetFactorReminderList(string dateNow)
        {
            var dateNowParameter = dateNow != null
                ? new ObjectParameter("DateNow", dateNow)
                : new ObjectParameter("DateNow", typeof(string));

            return ExecuteFunction<spGetFactorReminderList_Result>("spGetFactorReminderList", dateNowParameter);
        }

        public virtual ObjectResult<spGetLoanReminderList_Result> spGetLoanReminderList(string dateNow)
        {
            var dateNowParameter = dateNow != null
                ? new ObjectParameter("DateNow", dateNow)
                : new ObjectParameter("DateNow", typeof(string));

            return ExecuteFunction<spGetLoanReminderList_Result>("spGetLoanReminderList", dateNowParameter);
        }
    }
}
