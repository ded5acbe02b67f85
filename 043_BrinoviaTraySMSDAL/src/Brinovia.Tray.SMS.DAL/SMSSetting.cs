/*
 * Stores one setting as a keyword with a string value.
 */
namespace Calbevan.Tray.Sms.DAL
{
    public class SMSSetting
    {
        public int id { get; set; }
        public string keyword { get; set; }
        public string value { get; set; }
    }
}
