// Test helper (not a test): runs the service Calbevan.Tray.Service.exe from the shared bin/ under mono-service (as README
// says) on free ports of 127.0.0.1, written to bin/Settings/SettingService.json, and stops it with SIGTERM, which runs
// ServiceMain.OnStop. Link it with ../Shared/FeatureHostProcess.cs (BinFolder). The service's data folder is the machine's
// (CommonApplicationData/CALBEVAN), so services take turns: each holds FeatureHostProcess.Lock("Calbevan.Tray.Service").
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;

namespace Calbevan.Tests
{
    public sealed class ServiceProcess : IDisposable
    {
        public int PortTcp { get; }
        public Process Service { get; private set; }
        private readonly IDisposable serviceLock = FeatureHostProcess.Lock("Calbevan.Tray.Service");

        /// <param name="beforeStart"> what to put in the service's data before its first start (under the machine-wide lock) </param>
        public ServiceProcess(Action beforeStart = null)
        {
            PortTcp = FreePort();
            var settings = Path.Combine(FeatureHostProcess.BinFolder, "Settings");
            Directory.CreateDirectory(settings);
            File.WriteAllText(Path.Combine(settings, "SettingService.json"),
                $"{{\"ServiceNetworkAddress\":\"127.0.0.1\",\"PortHttp\":{FreePort()},\"PortTcp\":{PortTcp},\"FakeReadyDevivceReturn\":false}}");
            beforeStart?.Invoke();
            Start();
        }

        /// <summary> Starts the service and waits until its NetTcp endpoints listen and mono-service takes SIGTERM </summary>
        public void Start()
        {
            var lockFile = Path.Combine(Path.GetTempPath(), "Calbevan.Tray.Service." + Guid.NewGuid().ToString("N") + ".lock");
            Service = Process.Start(new ProcessStartInfo("mono-service", $"--no-daemon -l:{lockFile} -d:{FeatureHostProcess.BinFolder} Calbevan.Tray.Service.exe")
            { UseShellExecute = false, WorkingDirectory = FeatureHostProcess.BinFolder });
            for (var until = DateTime.Now.AddSeconds(60); ; Thread.Sleep(200))
            {
                if (Service.HasExited)
                    throw new InvalidOperationException($"The service exited with {Service.ExitCode}; see {Path.Combine(FeatureHostProcess.BinFolder, "Log")}");
                if (DateTime.Now > until)
                    throw new TimeoutException("The service did not open its endpoints");
                try
                {
                    using (var client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, PortTcp);
                        if (HandlesStop())
                            return;
                    }
                }
                catch (SocketException)
                {
                }
            }
        }

        /// <summary> mono-service catches SIGTERM (to run OnStop) only once OnStart has returned: a SIGTERM before that ends it
        /// at once, without OnStop, and leaves its feature hosts running </summary>
        private bool HandlesStop() => File.ReadAllLines($"/proc/{Service.Id}/status")
            .Any(line => line.StartsWith("SigCgt:") && (Convert.ToUInt64(line.Substring(7).Trim(), 16) & (1UL << 14)) != 0);

        /// <summary> Stops the service as the system does (SIGTERM → OnStop) and waits for it to end </summary>
        public void Stop()
        {
            if (Service == null || Service.HasExited)
                return;
            Process.Start("kill", "-TERM " + Service.Id).WaitForExit();
            if (!Service.WaitForExit(60000))
                Service.Kill();
        }

        public EndpointAddress Address(string relative) => new EndpointAddress($"net.tcp://127.0.0.1:{PortTcp}/{relative}");

        public static NetTcpBinding Binding => new NetTcpBinding(SecurityMode.None);

        public void Dispose()
        {
            Stop();
            serviceLock.Dispose();
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
