using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using Calbevan.SMS;

namespace Sms.DAL
{
    
    public class CalbevanEntities : DbContext
    {
        public CalbevanEntities()
            : base(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(3508))
        {

            if (ModuleSettings.LiceDays == 30)
            {
                Database.Connection.ConnectionString = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(3528) + DatabaseConnectionManager.DatabaseName;
            }


        }
    
		protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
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
            var receiveMessageParameter = receiveMessage != null ?
                new ObjectParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4306), receiveMessage) :
                new ObjectParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4306), typeof(string));
    
            var dateNowParameter = dateNow != null ?
                new ObjectParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4338), dateNow) :
                new ObjectParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4338), typeof(string));
    
            var mobileParameter = mobile != null ?
                new ObjectParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4356), mobile) :
                new ObjectParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4356), typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<CompareSMSTextWithMatch_Result>(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4372), receiveMessageParameter, dateNowParameter, mobileParameter);
        }

        public virtual ObjectResult<GetSMSQueueByTemplate_Result> GetSMSQueueByTemplate(Nullable<bool> sendOldMessage)
        {
            var sendOldMessageParameter = sendOldMessage.HasValue ?
                new ObjectParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4422), sendOldMessage) :
                new ObjectParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4422), typeof(bool));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetSMSQueueByTemplate_Result>(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4454), sendOldMessageParameter);
        }

        public virtual ObjectResult<spGetBirthdayReminderList_Result> spGetBirthdayReminderList(string dateNow)
        {
            var dateNowParameter = dateNow != null ?
                new ObjectParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4338), dateNow) :
                new ObjectParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4338), typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<spGetBirthdayReminderList_Result>(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4500), dateNowParameter);
        }

        public virtual ObjectResult<spGetChequeReminderList_Result> spGetChequeReminderList(string dateNow)
        {
            var dateNowParameter = dateNow != null ?
                new ObjectParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4338), dateNow) :
                new ObjectParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4338), typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<spGetChequeReminderList_Result>(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4554), dateNowParameter);
        }

        public virtual ObjectResult<spGetFactorReminderList_Result> spGetFactorReminderList(string dateNow)
        {
            var dateNowParameter = dateNow != null ?
                new ObjectParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4338), dateNow) :
                new ObjectParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4338), typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<spGetFactorReminderList_Result>(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4604), dateNowParameter);
        }

        public virtual ObjectResult<spGetLoanReminderList_Result> spGetLoanReminderList(string dateNow)
        {
            var dateNowParameter = dateNow != null ?
                new ObjectParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4338), dateNow) :
                new ObjectParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4338), typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<spGetLoanReminderList_Result>(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(4654), dateNowParameter);
        }
    }
}
