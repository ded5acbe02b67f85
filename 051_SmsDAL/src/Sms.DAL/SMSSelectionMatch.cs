/*
 * Data holder for one selection of a match, with its title, its text, a nullable correctness flag
 * and the linked SMSMatch.
 */
namespace Sms.DAL
{
    #region


    #endregion

    public class SMSSelectionMatch
    {
        #region Public Properties

        public int ID { get; set; }

        public int MatchID { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public bool? Correct { get; set; }

        public virtual SMSMatch SMSMatch { get; set; }

        #endregion
    }
}
