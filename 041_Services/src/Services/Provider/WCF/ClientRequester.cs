/*
 * Plain holder with public fields for a feature item, a request handler and device settings; it
 * has no logic.
 */
using Calbevan.Feature.Router.TraySide;
using Calbevan.Tray.Common;
using Calbevan.Tray.Service.Provider.Features;

namespace Calbevan.Tray.Service.WCF
{
    public class ClientRequester
    {
        public FeatureProviderItem feature;
        public RequestHandlerItem requester;
        public DeviceSettings settings;
    }
}
