/*
 * Holds one secretary message record, with its name, keys, texts, flags and byte codes, plus the
 * set of mobile-list entries that belong to it.
 */
namespace Sms.DAL
{
    #region

    using System.Collections.Generic;

    #endregion

    public class SMSSecretary
    {
        #region Constructors

        public SMSSecretary()
        {
            // The set starts empty so callers can add entries without a null check. The class does
            // not override equality, so the set drops only the same instance added twice.
            SmsSecretaryMobileLists = new HashSet<SmsSecretaryMobileList>();
        }

        #endregion

        #region Public Properties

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

        public byte? PhoneListType { get; set; }

        public byte? MessageType { get; set; }

        public virtual ICollection<SmsSecretaryMobileList> SmsSecretaryMobileLists { get; set; }

        #endregion
    }
}
