using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using LiteDB;
using System.Threading;
using Calbevan.Tests;
using Xunit;

namespace Calbevan.Tray.Interop.Tests
{
    /// <summary> The service under mono-service, which the ActiveX objects of this process dial </summary>
    public sealed class RunningService : IDisposable
    {
        /// <summary> No accounting database answers here: the objects connect their devices by their settings </summary>
        public const string NoDatabase = "Data Source=127.0.0.1,1;Initial Catalog=Calbevan;Connect Timeout=2";

        public ServiceProcess Service { get; }
        private readonly IDisposable[] features;
        private readonly List<string> featuresInUse;

        public RunningService()
        {
            // The serial scale's line is a pty: the feature hosts the service starts take this shim for its modem lines
            Environment.SetEnvironmentVariable("LD_PRELOAD", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libptymodem.so"));
            // LD_PRELOAD is set before the service starts, so the service and the feature hosts it
            // starts inherit the shim.
            Service = new ServiceProcess();
            // The list is read before the restart. Dispose removes only the entries that were not
            // in it then.
            featuresInUse = FeaturesInUse(list => list.FindAll().Select(f => f["ServiceName"].AsString).ToList());
            // Its hosts of the features the tests use are one on the whole machine (pipe name), and the service starts the
            // features in use again at its start: once no other run has them, it starts again.
            features = new[] { FeatureHostProcess.Lock("Scale.CalmeniaSerial"), FeatureHostProcess.Lock("Communication.Gsm") };
            // The locks are held before the restart, so no other run starts these hosts between
            // the wait and the service's start.
            WaitForOtherHosts("Scale.CalmeniaSerial");
            WaitForOtherHosts("Communication.Gsm");
            Service.Stop();
            Service.Start();
            // The objects read the service's ports from Settings/ beside Calbevan.Tray.Common.dll, as a program does beside itself
            var settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings");
            Directory.CreateDirectory(settings);
            // The copy overwrites, so the ports are always those of the current bin/.
            File.Copy(Path.Combine(FeatureHostProcess.BinFolder, "Settings", "SettingService.json"), Path.Combine(settings, "SettingService.json"), true);
        }

        /// <summary> The service's list of the features in use (CommonApplicationData/CALBEVAN/ServiceProvider.db), which every
        /// service of this machine starts again: the features this run added leave it, so no other run gets their hosts </summary>
        private static T FeaturesInUse<T>(Func<ILiteCollection<BsonDocument>, T> use)
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CALBEVAN", "ServiceProvider.db");
            // A shared connection lets the service's process open the same file. Each call opens
            // and closes the database.
            using (var db = new LiteDatabase(new ConnectionString { Filename = path, Connection = ConnectionType.Shared }))
                return use(db.GetCollection("RunedFeatures"));
        }

        /// <summary> A feature's host is one on the whole machine (its pipe): waits (bounded) while a
        /// host of it from another bin/ runs, e.g. one another test run's service started again from its list </summary>
        public static void WaitForOtherHosts(string feature)
        {
            var mine = Path.Combine(FeatureHostProcess.BinFolder, "Calbevan.Features.exe");
            // This checks at most every second, for up to 5 minutes. A process that ends while its
            // cmdline is read throws and counts as no match.
            for (var until = DateTime.Now.AddMinutes(5); DateTime.Now < until && Directory.GetDirectories("/proc").Any(process =>
            {
                try
                {
                    var command = File.ReadAllText(Path.Combine(process, "cmdline"));
                    // The arguments in cmdline are separated by NUL, e.g.
                    // "…Calbevan.Features.exe\0Communication.Gsm\0…". A host started from this
                    // bin/ carries mine followed by NUL and is not waited for.
                    return command.Contains("Calbevan.Features.exe\0" + feature + "\0") && !command.Contains(mine + "\0");
                }
                catch (Exception)
                {
                    return false;
                }
            }); )
                Thread.Sleep(1000);
        }

        public void Dispose()
        {
            // The service stops before its list is edited, and the host locks are released last,
            // once its hosts are gone.
            Service.Stop();
            // ToList takes a snapshot before deleting. Count only drives one Delete per entry this
            // run added.
            FeaturesInUse(list => list.FindAll().ToList().Where(f => !featuresInUse.Contains(f["ServiceName"].AsString)).Count(f => list.Delete(f["_id"])));
            Service.Dispose();
            foreach (var item in features)
                item.Dispose();
        }
    }

    [CollectionDefinition("Service")]
    public class ServiceCollection : ICollectionFixture<RunningService> { }

    /// <summary> The events an ActiveX object raised, each as "Name|argument|…" </summary>
    public class Events
    {
        private readonly BlockingCollection<string> received = new BlockingCollection<string>();

        public void Add(string name, params object[] arguments) => received.Add(name + "|" + string.Join("|", arguments));

        /// <summary> The next event of this name, or null after the timeout </summary>
        public string WaitFor(string name, int timeoutMilliseconds = 30000)
        {
            var until = DateTime.Now.AddMilliseconds(timeoutMilliseconds);
            // The remaining time is recomputed each pass. Math.Max keeps it at 0 or above, since
            // -1 would mean no limit and other negative values throw.
            while (received.TryTake(out var next, Math.Max(0, (int)(until - DateTime.Now).TotalMilliseconds)))
                if (next.StartsWith(name + "|"))
                    return next;
            return null;
        }

        /// <summary> Tries an action until it stops throwing (a device the service starts needs a moment) </summary>
        public static void Retry(Action action, int seconds = 60)
        {
            // Attempts run every 500 ms. Once the deadline passes, the filter lets the last
            // exception through, so the real failure is reported.
            for (var until = DateTime.Now.AddSeconds(seconds); ; Thread.Sleep(500))
                try
                {
                    action();
                    return;
                }
                catch (Exception) when (DateTime.Now < until)
                {
                }
        }
    }
}
