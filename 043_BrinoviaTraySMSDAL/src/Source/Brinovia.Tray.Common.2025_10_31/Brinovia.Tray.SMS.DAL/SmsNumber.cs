/*
 * Pairs one person id with one number string.
 */
namespace Calbevan.Tray.Sms.DAL
{
    public class SmsNumber
    {
        public int PersonId { get; set; }
        public string Number { get; set; }
    }
}
