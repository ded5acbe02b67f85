/*
 * Pairs one mobile number, and optionally a PersonID, with a SecretaryID and an SMSSecretary
 * reference.
 */
namespace Sms.DAL
{
    #region


    #endregion

    public class SmsSecretaryMobileList
    {
        #region Public Properties

        public int ID { get; set; }

        public int SecretaryID { get; set; }

        public string MobileNumber { get; set; }

        public int? PersonID { get; set; }

        public virtual SMSSecretary SMSSecretary { get; set; }

        #endregion
    }
}
