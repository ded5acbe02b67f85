/*
 * Defines a keyword rule. An SMSSecretary holds a name, English and Persian keys, text fields, a
 * parameter, Active and OnlineService flags, and the DivToMob and DivToMail strings. It owns
 * SmsSecretaryMobileList rows, and each row ties one mobile number, and optionally a person, to
 * the rule by SecretaryID.
 */
using System;
using System.Collections.Generic;

namespace Calbevan.Tray.Sms.DAL
{
    
    public class SMSSecretary
    {
        /// <summary>
        /// Starts the mobile list empty so rows can be added without a null check.
        /// </summary>
        public SMSSecretary()
        {
            this.SmsSecretaryMobileLists = new HashSet<SmsSecretaryMobileList>();
        }
    
        public int ID { get; set; }
        public string Name { get; set; }
        public string KeyEnglish { get; set; }
        public string KeyPersian { get; set; }
        public string Text { get; set; }
        public string Parameter { get; set; }
        public bool Active { get; set; }
        public byte Contain { get; set; }
        public string DivToMob { get; set; }
        public string DivToMail { get; set; }
        public bool OnlineService { get; set; }
        public string TextForPerson { get; set; }
        public Nullable<byte> PhoneListType { get; set; }
        public Nullable<byte> MessageType { get; set; }
    
        public virtual ICollection<SmsSecretaryMobileList> SmsSecretaryMobileLists { get; set; }
    }
}

namespace Calbevan.Tray.Sms.DAL
{
    public class SmsSecretaryMobileList
    {
        public int ID { get; set; }
        public int SecretaryID { get; set; }
        public string MobileNumber { get; set; }
        public Nullable<int> PersonID { get; set; }
    
        public virtual SMSSecretary SMSSecretary { get; set; }
    }
}
