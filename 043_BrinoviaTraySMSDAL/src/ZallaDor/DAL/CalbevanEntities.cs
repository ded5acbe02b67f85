using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;

namespace Calbevan.Tray.Sms.DAL
{
    public class CalbevanEntities : DbContext
    {
        public CalbevanEntities(string connectionString)
        : base("name=CalbevanEntities")
        {
            this.Database.CommandTimeout = 0;
            this.Database.Connection.ConnectionString = connectionString;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // the keys the database-first model held that EF does not find by name (the edmx is not in the source)
            modelBuilder.Entity<ApplicationInfo>().HasKey(e => e.Code);
            modelBuilder.Entity<PerGrp>().HasKey(e => e.code);
            modelBuilder.Entity<PerInf>().HasKey(e => e.code);
            modelBuilder.Entity<Member>().HasKey(e => e.Code);
            modelBuilder.Entity<MemberPersonal>().HasKey(e => e.MemberCode).HasRequired(e => e.Member).WithOptional(e => e.MemberPersonal);
            modelBuilder.Entity<Staff>().HasKey(e => e.Code);
            modelBuilder.Entity<SelectedList_Detail>().HasKey(e => new { e.SL_Code, e.Code });
            modelBuilder.Entity<OperatinType>().HasKey(e => e.OperationTypeID);
            modelBuilder.Entity<SearchType>().HasKey(e => e.STID);
            modelBuilder.Entity<SentSM>().HasKey(e => e.RecivedSMSID).HasRequired(e => e.RecivedSM).WithOptional(e => e.SentSM);
            modelBuilder.Entity<SMSScheduling>().HasKey(e => e.Schedule_ID);
        }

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
            var receiveMessageParameter = receiveMessage != null
                ? new ObjectParameter("ReceiveMessage", receiveMessage)
                : new ObjectParameter("ReceiveMessage", typeof(string));

            var dateNowParameter = dateNow != null
                ? new ObjectParameter("DateNow", dateNow)
                : new ObjectParameter("DateNow", typeof(string));

            var mobileParameter = mobile != null
                ? new ObjectParameter("Mobile", mobile)
                : new ObjectParameter("Mobile", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<CompareSMSTextWithMatch_Result>("CompareSMSTextWithMatch", receiveMessageParameter, dateNowParameter, mobileParameter);
        }

        public virtual ObjectResult<GetSMSQueueByTemplate_Result> GetSMSQueueByTemplate(Nullable<bool> sendOldMessage)
        {
            var sendOldMessageParameter = sendOldMessage.HasValue
                ? new ObjectParameter("SendOldMessage", sendOldMessage)
                : new ObjectParameter("SendOldMessage", typeof(bool));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetSMSQueueByTemplate_Result>("GetSMSQueueByTemplate", sendOldMessageParameter);
        }

        public virtual ObjectResult<spGetBirthdayReminderList_Result> spGetBirthdayReminderList(string dateNow)
        {
            var dateNowParameter = dateNow != null
                ? new ObjectParameter("DateNow", dateNow)
                : new ObjectParameter("DateNow", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<spGetBirthdayReminderList_Result>("spGetBirthdayReminderList", dateNowParameter);
        }

        public virtual ObjectResult<spGetChequeReminderList_Result> spGetChequeReminderList(string dateNow)
        {
            var dateNowParameter = dateNow != null
                ? new ObjectParameter("DateNow", dateNow)
                : new ObjectParameter("DateNow", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<spGetChequeReminderList_Result>("spGetChequeReminderList", dateNowParameter);
        }

        public virtual ObjectResult<spGetFactorReminderList_Result> spGetFactorReminderList(string dateNow)
        {
            var dateNowParameter = dateNow != null
                ? new ObjectParameter("DateNow", dateNow)
                : new ObjectParameter("DateNow", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<spGetFactorReminderList_Result>("spGetFactorReminderList", dateNowParameter);
        }

        public virtual ObjectResult<spGetLoanReminderList_Result> spGetLoanReminderList(string dateNow)
        {
            var dateNowParameter = dateNow != null
                ? new ObjectParameter("DateNow", dateNow)
                : new ObjectParameter("DateNow", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<spGetLoanReminderList_Result>("spGetLoanReminderList", dateNowParameter);
        }
    }
}
