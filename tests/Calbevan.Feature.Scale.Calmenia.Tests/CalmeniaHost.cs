using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base.Scale;
using Calbevan.Feature.Router.TraySide;
using Calbevan.Tests;

namespace Calbevan.Feature.Scale.Calmenia.Tests
{
    /// <summary> A Calmenia feature run by the feature host, with one requester for one simulated scale </summary>
    public abstract class CalmeniaHost : IDisposable
    {
        public FeatureHostProcess Host;
        public RequestHandlerItem Requester;
        public SimulatedCalmeniaScale Scale;
        public string DeviceID;

        /// <summary>
        /// Runs once per test process, before the first host. Both scales share the one table.
        /// </summary>
        static CalmeniaHost()
        {
            // The network engine looks a scale's MAC up from its IP in the ARP table (`arp -a`, Windows format) and a
            // loopback peer has none: the simulated LAN's ARP table says which MAC the simulated scale has.
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lan");
            Directory.CreateDirectory(folder);
            var arp = Path.Combine(folder, "arp");
            File.WriteAllText(arp, $"#!/bin/sh\necho \"  {NetworkAddress}          {NetworkMac.Replace(":", "-")}     dynamic\"\n" +
                $"echo \"  {SecondAddress}          {SecondMac.Replace(":", "-")}     dynamic\"\n");
            Process.Start("chmod", $"+x \"{arp}\"").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", folder + ":" + Environment.GetEnvironmentVariable("PATH"));
            // Set here so processes started later, the host among them, inherit it.
            Environment.SetEnvironmentVariable("LD_PRELOAD", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libptymodem.so"));
        }

        private static readonly int Run = new Random().Next(2, 250);
        public static readonly string NetworkAddress = $"127.0.86.{Run}";
        public static readonly string NetworkMac = $"02:CA:1E:00:86:{Run:X2}";
        /// <summary> A second scale on the simulated LAN, for the tests that drop its line </summary>
        public static readonly string SecondAddress = $"127.0.87.{Run}";
        public static readonly string SecondMac = $"02:CA:1E:00:87:{Run:X2}";

        public Dictionary<string, object> Event(EnEvent name, int timeoutMilliseconds = 20000, RequestHandlerItem requester = null)
        {
            var until = DateTime.Now.AddMilliseconds(timeoutMilliseconds);
            Dictionary<string, object> message;
            // The remaining time is recomputed, so skipped events cannot stretch the total wait
            // past the timeout.
            while ((message = Host.WaitFor(requester ?? Requester, "Event", Math.Max(0, (int)(until - DateTime.Now).TotalMilliseconds))) != null)
            {
                var item = (Dictionary<string, object>)((Dictionary<string, object>)message["Argument"])["Item"];
                if ((EnEvent)Enum.Parse(typeof(EnEvent), (string)item["Name"]) == name)
                    return (Dictionary<string, object>)item["Item"];
            }
            return null;
        }

        /// <summary> Forgets what the host sent before </summary>
        public void Drain()
        {
            Host.WaitFor(Requester, "", 0);
        }

        public void Call(string method)
        {
            FeatureHostProcess.Call(Requester, method);
        }

        /// <summary> For the calls that end on the scale's silence (6 s): sends without waiting; WaitForResponse waits for the reply </summary>
        public void Send(string method)
        {
            Requester.writeMessageToDevice(new IPCMessage<object>(method, 0, null));
        }

        public void WaitForResponse()
        {
            if (Host.WaitFor(Requester, "Response", 30000) == null)
                throw new TimeoutException("No response");
        }

        public void Call<T>(string method, T argument)
        {
            FeatureHostProcess.Call(Requester, method, new MessageParameterItem<T> { Item = argument });
        }

        public virtual void Dispose()
        {
            Scale?.Dispose();
            Host?.Dispose();
        }

        /// <summary> Starts the feature's host for the scale. The host's pipe is named after the feature on the whole
        /// machine: wait while another test run has a host of it; if that run takes it first, or a start fails, again. </summary>
        protected void Start(string feature)
        {
            try
            {
                for (var attempt = 1; ; attempt++)
                {
                    // Waits up to 5 minutes for each attempt.
                    for (var until = DateTime.Now.AddMinutes(5); OtherHostRuns(feature) && DateTime.Now < until; )
                        Thread.Sleep(1000);
                    bool started;
                    try
                    {
                        started = TryStart();
                    }
                    catch (Exception) when (attempt < 3) // e.g. the IPs registry, which other test processes write at the same time
                    {
                        started = false;
                    }
                    if (started)
                        return;
                    // The fields are nulled so the next TryStart starts fresh and later disposals
                    // do not repeat on the same objects.
                    Dispose();
                    Scale = null;
                    Host = null;
                    if (attempt == 3)
                        throw new TimeoutException("The scale did not connect");
                }
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        protected abstract bool TryStart();

        private static bool OtherHostRuns(string feature) =>
            Directory.GetDirectories("/proc").Any(process =>
            {
                try
                {
                    // Arguments in cmdline are NUL-separated, so "\0Scale.Calmenia\0" does not
                    // match a host of Scale.CalmeniaSerial.
                    return File.ReadAllText(Path.Combine(process, "cmdline")).Contains("Calbevan.Features.exe\0" + feature + "\0");
                }
                catch (Exception)
                {
                    // Entries of /proc that are not processes, or processes that have ended, throw
                    // and count as not running.
                    return false;
                }
            });
    }

    public sealed class NetworkCalmeniaHost : CalmeniaHost
    {
        /// <summary>
        /// A fixed port shared by the whole machine, hence WaitUntilPortIsFree.
        /// </summary>
        public const int Port = 8080; // DeviceEngineBase listens here

        public NetworkCalmeniaHost()
        {
            Start("Scale.Calmenia");
        }

        protected override bool TryStart()
        {
            WaitUntilPortIsFree();
            DeviceID = NetworkMac.Replace(":", "");
            Host = new FeatureHostProcess("Scale.Calmenia");
            Requester = Host.AddRequester(DeviceID, "1", "Network", "BaudRate_115200", "1");
            var until = DateTime.Now.AddSeconds(30);
            // Retries until the host listens. After 30 s the SocketException propagates.
            while (Scale == null)
                try
                {
                    Scale = SimulatedCalmeniaScale.ConnectTo(Port, NetworkAddress);
                }
                catch (SocketException) when (DateTime.Now < until)
                {
                    Thread.Sleep(200);
                }
            // False when the scale is not found within 30 s, so Start tries again.
            return Event(EnEvent.OnScaleConnect, 30000) != null;
        }

        /// <summary> Another test run on this machine may be using the port: wait for it (bounded) </summary>
        private static void WaitUntilPortIsFree()
        {
            var until = DateTime.Now.AddMinutes(5);
            while (true)
                try
                {
                    // Binding succeeds only while no other process holds the port.
                    var probe = new TcpListener(IPAddress.Any, Port);
                    probe.Start();
                    probe.Stop();
                    return;
                }
                catch (SocketException) when (DateTime.Now < until)
                {
                    Thread.Sleep(1000);
                }
        }
    }

    public sealed class SerialCalmeniaHost : CalmeniaHost
    {
        private Process line;
        private string com, peer;

        public SerialCalmeniaHost()
        {
            Start("Scale.CalmeniaSerial");
        }

        protected override bool TryStart()
        {
            // A serial scale's DeviceID is its COM number (the IPs registry maps it to itself) and the engine opens
            // "COM<n>" in its working folder: that name is one end of a pty pair, the simulated scale holds the other.
            var port = new Random().Next(300, 1000);
            DeviceID = port.ToString();
            com = Path.Combine(FeatureHostProcess.BinFolder, "COM" + port);
            peer = Path.Combine(Path.GetTempPath(), $"calmenia-scale-{Process.GetCurrentProcess().Id}");
            // socat creates the two link files once the pty pair exists, hence the wait below.
            line = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={com} pty,raw,echo=0,link={peer}") { UseShellExecute = false });
            var until = DateTime.Now.AddSeconds(20);
            while (!(File.Exists(com) && File.Exists(peer)))
            {
                if (DateTime.Now > until)
                    throw new TimeoutException("socat did not make the pty pair");
                Thread.Sleep(100);
            }
            // A buffer size of 1 disables FileStream buffering, so each write reaches the pty at
            // once.
            Scale = new SimulatedCalmeniaScale(new FileStream(peer, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1));
            // Registered before the host starts, which maps the COM number to itself.
            Calbevan.Common.NetworkTools.IPs.Instance.CreateUniqueRecordAndSet(DeviceID, DeviceID);
            Host = new FeatureHostProcess("Scale.CalmeniaSerial");
            Requester = Host.AddRequester(DeviceID, "1", "Serial", "BaudRate_115200", "1");
            return Event(EnEvent.OnScaleConnect, 30000) != null;
        }

        public override void Dispose()
        {
            base.Dispose();
            if (line != null && !line.HasExited)
                line.Kill();
            line = null;
            foreach (var link in new[] { com, peer })
                if (link != null)
                    File.Delete(link);
        }
    }
}
