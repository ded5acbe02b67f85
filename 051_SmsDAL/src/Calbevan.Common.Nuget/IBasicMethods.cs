// The licence-lock interface that BasicMethods implements (no first-commit file holds it).
namespace Sms.DAL
{
    public interface IBasicMethods
    {
        string ConnectLock(uint AppCode, uint Major_Version, uint Minor_Version, bool silent);
    }
}
