/*
 * Carries one account line with Amount, Date, Comment, Radif and Nature all held as strings.
 */
namespace Calbevan.Tray.Sms.DAL
{
    public class AccountCycle
    {
        public string Amount { get; set; }
        public string Date { get; set; }
        public string Comment { get; set; }
        public string Radif { get; set; }
        public string Nature { get; set; }
    }
}
