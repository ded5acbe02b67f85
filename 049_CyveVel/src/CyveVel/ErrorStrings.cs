/*
 * Turns a numeric result code into a Persian message for display by casting it to Messages and
 * switching on the member.
 */
namespace CyveVel
{
    public static class ErrorStrings
    {
        /// <summary>
        /// Any int is accepted, and a value that matches no listed member falls through to the
        /// default unknown-error text.
        /// </summary>
        public static string GetError(int res)
        {
            switch ((Messages)res)
            {
                // Done is listed alongside the errors, so a success code also gets a message
                // rather than the default.
                case Messages.Done :
                    return "با موفقیت انجام شد";

                case Messages.DeviceNotConnected :
                    return "ترازو متصل نیست";

                case Messages.NoDataExist :
                    return "اطلاعاتی در ترازو وجود ندارد";

                case Messages.Timeout :
                    return "زمان درخواست به پایان رسید";

                case Messages.DeviceBusy :
                    return "ترازو در حال انجام درخواست دیگری است";

                case Messages.NetworkError :
                    return "خطا در شبکه، نمی توان به ترازو متصل شد";

                case Messages.InputError :
                    return "خطا در اطلاعات ارسالی به ترازو";

                case Messages.DeviceConnected :
                    return "ترازو متصل است، نیاز به اتصال مجدد نیست";

                case Messages.UnhandeledError :
                    return "بروز خطای کنترل نشده";

                // The lock cases that embed a number (101, 200, 105, 102, 104, 107) share the same
                // remaining wording, so that number is the only thing that tells these causes
                // apart on screen.
                case Messages.LockNotFound :
                    return "خطای شماره 101، قفل یافت نشد";

                // Too many online scales for the count stored in the lock gets its own wording
                // rather than a numbered message.
                case Messages.OnlineScaleOverFlow :
                    return "تعداد ترازوهای آنلاین بیش از تعداد وارد شده در قفل است";

                case Messages.LockAesKeyError :
                    return "خطای شماره 200، قفل یافت نشد";

                case Messages.LockDamaged:
                    return "خطای شماره 105، قفل یافت نشد";

                case Messages.LockKeyError:
                    return "خطای شماره 102، قفل یافت نشد";

                case Messages.LockStrKeyError:
                    return "خطای شماره 104، قفل یافت نشد";

                case Messages.OnlineScaleNotRegistered:
                    return "خطای شماره 107، قفل یافت نشد";

                case Messages.LockNotForThisSoftware:
                    return "قفل مربوط به این نرم افزار نیست";

                // This case covers an operation that the connected scale model does not support.
                case Messages.ThisFunctionNotWorThisModel :
                    return "این عملیات برای این مدل از ترازو عملکرد ندارد";

                default :
                    return "خطای ناشناخته";
            }
        }
    }
}
