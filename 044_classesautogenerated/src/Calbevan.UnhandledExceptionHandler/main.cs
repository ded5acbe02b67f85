namespace Calbevan.UnhandledExceptionHandler
{
    /// <summary>
    /// Aliases share Sms's value, so a switch cannot case both names.
    /// </summary>
    public enum enumProductType
    {
        Sale = 501001,
        Sms = 131001,

        // The names Payamak (047) and its SMS tray (053) report under: both are the SMS product.
        Pashiz2 = Sms,
        SmsCenter = Sms
    }
}
