// Copied from 051 (src/DAL/Sms.DAL/ApplicationInfo.cs), the Payamak copy of this model; 043 lacks it.
namespace Calbevan.Tray.Sms.DAL
{
    public class ApplicationInfo
    {
        public int Code { get; set; }
        public string Value { get; set; }
    }
}
