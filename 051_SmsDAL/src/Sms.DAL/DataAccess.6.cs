namespace Sms.DAL
{
    public partial class DataAccess
    {
    }
}
