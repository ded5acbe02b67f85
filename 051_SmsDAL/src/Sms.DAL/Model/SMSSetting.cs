/*
 * Holds one setting row, pairing a keyword with its string value.
 */
namespace Sms.DAL
{
    public partial class SMSSetting
    {
        public int id { get; set; }
        public string keyword { get; set; }
        public string value { get; set; }
    }
}
