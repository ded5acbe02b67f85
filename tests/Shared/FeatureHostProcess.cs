// Test helper (not a test): starts the feature host `Calbevan.Features.exe <Feature>` from the shared bin/ as the service
// does, and talks to it through the service's own tray side (FeatureTraySide.AddRequester → RequestHandlerItem over the
// pipe CALBEVAN.<FEATURE>.IPC). Link it into a test project with <Compile Include="../Shared/FeatureHostProcess.cs" />
// and a ProjectReference to 022_RouterPlugin/Calbevan.Feature.Router.csproj. The pipe name is the feature's, so hosts of
// one feature take turns: each holds Lock(feature) (a file in the temp folder) from its start to its end, across test runs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Router.TraySide;
using Calbevan.Tray.Defines;

namespace Calbevan.Tests
{
    public sealed class FeatureHostProcess : IDisposable
    {
        /// <summary> The shared program folder (bin/ at the repository root) the host and the feature DLLs build into </summary>
        public static string BinFolder { get; } = FindBin();

        public Process Host { get; }
        public FeatureTraySide Tray { get; }

        private readonly List<RequestHandlerItem> requesters = new List<RequestHandlerItem>();
        private readonly ConcurrentDictionary<object, BlockingCollection<Dictionary<string, object>>> received =
            new ConcurrentDictionary<object, BlockingCollection<Dictionary<string, object>>>();

        private readonly IDisposable featureLock;

        public FeatureHostProcess(string featureName)
        {
            featureLock = Lock(featureName);
            Tray = new FeatureTraySide(featureName);
            Tray.OnMessageResive += (sender, e) =>
            {
                if (e.Message is Dictionary<string, object> message)
                    Received(sender).Add(message);
            };
            var exe = Path.Combine(BinFolder, "Calbevan.Features.exe");
            Host = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {featureName}") { UseShellExecute = false, WorkingDirectory = BinFolder });
        }

        /// <summary> Adds a requester with these device arguments (as the service does, ViaIPC) and waits until the host asked for them </summary>
        public RequestHandlerItem AddRequester(params object[] arguments)
        {
            IIPCPipeLineItem fromTray = null;
            var requester = (RequestHandlerItem)Tray.AddRequester(ref fromTray, enDataFlowType.ViaIPC, arguments.ToList());
            lock (requesters)
                requesters.Add(requester);
            var until = DateTime.Now.AddSeconds(60);
            while (!requester.HandshakeDone)
            {
                if (Host.HasExited)
                    throw new InvalidOperationException($"The feature host exited with {Host.ExitCode}; see {Path.Combine(BinFolder, "Log")}");
                if (DateTime.Now > until)
                    throw new TimeoutException("The feature host did not ask for the requester's arguments");
                Thread.Sleep(50);
            }
            return requester;
        }

        /// <summary> Calls the DeviceEngine method by name and waits for its reply (RefID = the request's ID) </summary>
        public static IIPCMessage<MessageParameterItem<MessageArgumentParameter<object>>> Call(RequestHandlerItem requester, string method, object argument = null)
        {
            return (IIPCMessage<MessageParameterItem<MessageArgumentParameter<object>>>)requester.writeMessageToDeviceSync(new IPCMessage<object>(method, 0, argument));
        }

        /// <summary> The next message the host sent this requester besides replies (Event, ExceptionResponse, …) with this Message, or null after the timeout </summary>
        public Dictionary<string, object> WaitFor(RequestHandlerItem requester, string message, int timeoutMilliseconds = 20000)
        {
            var until = DateTime.Now.AddMilliseconds(timeoutMilliseconds);
            while (Received(requester).TryTake(out var next, Math.Max(0, (int)(until - DateTime.Now).TotalMilliseconds)))
                if ((string)next["Message"] == message)
                    return next;
            return null;
        }

        private BlockingCollection<Dictionary<string, object>> Received(object requester) =>
            received.GetOrAdd(requester, _ => new BlockingCollection<Dictionary<string, object>>());

        public void Dispose()
        {
            lock (requesters)
                foreach (var requester in requesters)
                    requester.Dispose();
            try
            {
                if (!Host.HasExited)
                    Host.Kill();
                Host.WaitForExit(10000);
            }
            catch (InvalidOperationException)
            {
            }
            featureLock.Dispose();
        }

        /// <summary> Waits until no other test on this machine runs a host of this feature, and holds it until disposed </summary>
        public static IDisposable Lock(string featureName)
        {
            var path = Path.Combine(Path.GetTempPath(), "Calbevan.Tests." + featureName.ToUpper() + ".lock");
            for (var until = DateTime.Now.AddMinutes(10); ; Thread.Sleep(200))
            {
                try
                {
                    var file = new FileStream(path, FileMode.CreateNew);
                    var pid = System.Text.Encoding.ASCII.GetBytes(Process.GetCurrentProcess().Id.ToString());
                    file.Write(pid, 0, pid.Length);
                    file.Flush();
                    return new FileLock(path, file);
                }
                catch (IOException)
                {
                    if (DateTime.Now > until)
                        throw new TimeoutException("Another test holds " + path);
                    try
                    {
                        Process.GetProcessById(int.Parse(File.ReadAllText(path)));
                    }
                    catch (ArgumentException)
                    {
                        File.Delete(path); // its holder has ended
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private sealed class FileLock : IDisposable
        {
            private readonly string path;
            private readonly FileStream file;
            public FileLock(string path, FileStream file) { this.path = path; this.file = file; }
            public void Dispose() { file.Dispose(); File.Delete(path); }
        }

        private static string FindBin()
        {
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (folder != null && !File.Exists(Path.Combine(folder.FullName, "Calbevan.sln")))
                folder = folder.Parent;
            return Path.Combine(folder?.FullName ?? ".", "bin");
        }
    }
}
