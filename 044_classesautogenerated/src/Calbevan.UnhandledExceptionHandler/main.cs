namespace Calbevan.UnhandledExceptionHandler
{
    public enum enumProductType
    {
        Sale = 501001,
        Sms = 131001
    }
}
