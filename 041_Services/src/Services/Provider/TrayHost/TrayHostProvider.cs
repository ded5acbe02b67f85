/*
 * Hosts the duplex WCF service CalbevanServiceDuplex for the tray clients as a lazily created
 * singleton. The constructor takes the address and ports from Settings and adds net.tcp endpoints
 * for the four client contracts. Outside Mono it also adds dual HTTP endpoints for the same
 * contracts, then it opens the host. Stop closes the host on a separate thread and returns at
 * once. Dispose closes it on the calling thread and clears the singleton, so the next GetInstance
 * builds a new host.
 */
using Calbevan.Loger;
using Calbevan.Tray.Common;
using Calbevan.Tray.Service.WCF;
using System;
using System.ServiceModel;
using System.Threading;

namespace Calbevan.Tray.Service.Provider.TrayHost
{
    internal class TrayHostProvider : IDisposable
    {
        private static TrayHostProvider localInstance;
        private ServiceHost serviceHostScale;
        public static TrayHostProvider GetInstance
        {
            get
            {
                if (localInstance == null)
                {
                    // If the constructor throws, nothing is assigned here, so the next call tries
                    // to open the host again.
                    localInstance = new TrayHostProvider();
                }

                return localInstance;
            }
        }

        private readonly string section = "TrayHostProvider";

        private TrayHostProvider()
        {
            Log.Instance.WriteNew(LogMesssageType.Info, "TrayHostProvider()", "Start");
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Info, "TrayHostProvider()", "Create Service object");
                // Each endpoint's relative address below joins the base address of the matching
                // scheme; for example, with PortTcp 8001, NetScale is served on port 8001 under
                // the path NetScale.
                serviceHostScale = new ServiceHost(typeof(CalbevanServiceDuplex), new Uri($"http://{Settings.Instance.Service.ServiceNetworkAddress}:{Settings.Instance.Service.PortHttp}"), new Uri($"net.tcp://{Settings.Instance.Service.ServiceNetworkAddress}:{Settings.Instance.Service.PortTcp}"));
                // The addresses the clients dial. NetTcp without reliable session, the one duplex binding Mono has; General on it too.
                var tcp = new NetTcpBinding(SecurityMode.None);
                serviceHostScale.AddServiceEndpoint(typeof(IFeatureScaleClient), tcp, "NetScale");
                serviceHostScale.AddServiceEndpoint(typeof(IFeatureCallerIDClient), tcp, "NetCallerID");
                serviceHostScale.AddServiceEndpoint(typeof(IFeatureCommunicationClient), tcp, "NetCommunication");
                // The two General endpoints share a name but sit under different base addresses,
                // one tcp and one http, so they do not clash.
                serviceHostScale.AddServiceEndpoint(typeof(IFeatureGeneralClient), tcp, "General");
                if (Type.GetType("Mono.Runtime") == null) // Mono has no WSDualHttpBinding: there the service is reached over NetTcp only
                {
                    var http = new WSDualHttpBinding(WSDualHttpSecurityMode.None);
                    serviceHostScale.AddServiceEndpoint(typeof(IFeatureScaleClient), http, "Scale");
                    serviceHostScale.AddServiceEndpoint(typeof(IFeatureCallerIDClient), http, "CallerID");
                    serviceHostScale.AddServiceEndpoint(typeof(IFeatureCommunicationClient), http, "Communication");
                    serviceHostScale.AddServiceEndpoint(typeof(IFeatureGeneralClient), http, "General");
                }
                try
                {
                    Log.Instance.WriteNew(LogMesssageType.Info, "TrayHostProvider()", "Open Service object");
                    serviceHostScale.Open();
                }
                catch (Exception ex)
                {
                    // Abort releases a host that failed to open without a graceful close, and the
                    // error goes up to the outer handler.
                    serviceHostScale.Abort();
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                // Logged and rethrown, so a failed open surfaces from GetInstance.
                throw ex;
            }

            Log.Instance.WriteNew(LogMesssageType.Info, "TrayHostProvider()", "End");
        }

        internal void Stop()
        {
            // Close can block, so it runs on its own foreground thread; Stop returns at once, the
            // process stays alive until Close ends, and the singleton is not cleared.
            Thread thread = new Thread(() =>
            {
                Log.Instance.WriteNew(LogMesssageType.Info, "Stop()", "Start");
                try
                {
                    Log.Instance.WriteNew(LogMesssageType.Info, "Stop()", "Close Service");
                    serviceHostScale.Close();
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }

                Log.Instance.WriteNew(LogMesssageType.Info, "Stop()", "End");
            })
            { IsBackground = false };

            thread.Start();
        }

        public void Dispose()
        {
            try
            {
                // If Close throws, the error is logged and both fields keep their values, because
                // the assignments come after it.
                serviceHostScale.Close();
                serviceHostScale = null;
                localInstance = null;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
    }
}
