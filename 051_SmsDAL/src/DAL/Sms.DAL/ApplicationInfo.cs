/*
 * Plain data holder pairing an integer Code with a string Value, without behavior.
 */
namespace Sms.DAL
{
    public class ApplicationInfo
    {
        public int Code { get; set; }
        public string Value { get; set; }
    }
}
