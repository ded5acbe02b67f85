/*
 * Exposes a WCF address, port and name alongside a System.ServiceModel.Web WebServiceHost.
 */
using System.ServiceModel.Web;

namespace Calbevan.Tray
{
    public interface IApplicationContexService
    {
        string WcfIPAddress { get; }
        int WcfPort { get; }
        string WcfName { get; }
        WebServiceHost Host { get; }
    }
}
