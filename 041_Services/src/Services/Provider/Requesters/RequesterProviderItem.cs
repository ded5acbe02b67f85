/*
 * A public class with no fields or methods.
 */
using Calbevan.Tray.Service.Provider.Features;
using Calbevan.Tray.Service.WCF;
using Calbevan.Tray.Sms.Common;

namespace Calbevan.Tray.Service.Provider.Requesters
{
    public class RequesterProviderItem
    {
    }
}
