/*
 * Runs Calbevan.Tray.Check.exe under mono, each test in a fresh temporary folder that also holds
 * Mono's registry, then checks the tool's output, the registry values it wrote and, where a test
 * installs a stub in InstallUtil's place, the calls that stub recorded. RunCheck is the single
 * launcher: it fails the test when the tool runs past 60 s or prints no "[END]". UseInstallUtil
 * must run before RunCheck in the service tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Calbevan.Tray.Check.Tests
{
    /// <summary> Runs Calbevan.Tray.Check.exe from the shared bin/ under mono, in a working folder of its own, with Mono's
    /// registry (HKLM) in that folder </summary>
    public class TrayCheckTests : IDisposable
    {
        // The tools' path the code builds from SpecialFolder.Windows, which is "" under Mono: File.Exists and Mono's
        // Process.Start look for an executable of this name in the working folder, then Process.Start turns the backslashes
        // into slashes and starts /Microsoft.NET/Framework/v4.0.30319/InstallUtil.exe
        private const string InstallUtil = @"\Microsoft.NET\Framework\v4.0.30319\InstallUtil.exe";

        /// <summary>
        /// xUnit makes an instance per test, so each test gets its own folder, deleted by Dispose.
        /// </summary>
        private readonly string work = Path.Combine(Path.GetTempPath(), "Calbevan.Tray.Check." + Guid.NewGuid().ToString("N"));
        private readonly string bin;

        public TrayCheckTests()
        {
            Directory.CreateDirectory(work);
            // Walks up from the test's base folder to the one holding Calbevan.sln; the tool is
            // taken from its bin folder.
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(folder.FullName, "Calbevan.sln")))
                folder = folder.Parent;
            bin = Path.Combine(folder.FullName, "bin");
        }

        public void Dispose() => Directory.Delete(work, true);

        private string RunCheck()
        {
            var info = new ProcessStartInfo("mono", $"\"{Path.Combine(bin, "Calbevan.Tray.Check.exe")}\"")
            { UseShellExecute = false, WorkingDirectory = work, RedirectStandardOutput = true, RedirectStandardInput = true };
            // Redirects Mono's registry into the work folder, where the test reads the Run key's
            // values.xml.
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(work, "registry");
            using (var check = Process.Start(info))
            {
                // Closing stdin gives the tool end-of-input at once if it reads the console.
                check.StandardInput.Close();
                // Output is read asynchronously before waiting, so a full pipe cannot block the
                // tool while the test waits on it.
                var output = check.StandardOutput.ReadToEndAsync();
                var exited = check.WaitForExit(60000);
                if (!exited)
                    check.Kill();
                Assert.True(exited);
                Assert.Contains("[END]", output.Result);
                return output.Result;
            }
        }

        [Fact]
        public void WithoutRegasmAndInstallUtilTheRunKeyIsStillWritten()
        {
            var output = RunCheck();

            // The report part before the registry section; "registery" matches the tool's own
            // spelling.
            var activeXs = output.Substring(0, output.IndexOf("[Add registery keys]"));
            Assert.Contains("\tDotNet Framework 4\t\tFailed", activeXs);
            Assert.DoesNotContain("Register ActiveX", output);
            Assert.DoesNotContain("Install service", output);

            // The path is lower-case as Mono's registry stores it under MONO_REGISTRY_PATH.
            var values = File.ReadAllText(Path.Combine(work, "registry", "LocalMachine", "software", "microsoft", "windows", "currentversion", "run", "values.xml"));
            Assert.Contains("name=\"CalbevanTray\"", values);
            Assert.Contains(Path.Combine(bin, "Calbevan.Tray.exe") + "</value>", values);
        }

        private void UseInstallUtil()
        {
            var script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InstallUtil.sh");
            // On Unix the backslashes are ordinary name characters, so this is one file in the
            // work folder with the whole path as its name.
            File.Copy(script, Path.Combine(work, InstallUtil));
            Process.Start("chmod", $"+x \"{Path.Combine(work, InstallUtil)}\"").WaitForExit();
            // The root path the started process resolves to, shared by every test run on the
            // machine.
            var started = InstallUtil.Replace('\\', '/');
            // The stub is replaced only when it is missing or differs from this build's script.
            if (!File.Exists(started) || File.ReadAllText(started) != File.ReadAllText(script))
            {
                // Other test runs may use it at this moment: put it in place by one rename
                Directory.CreateDirectory(Path.GetDirectoryName(started));
                // The copy sits in the target folder, so mv is a rename and the stub never appears
                // half written.
                var copy = started + "." + Guid.NewGuid().ToString("N");
                File.Copy(script, copy);
                Process.Start("chmod", $"+x \"{copy}\"").WaitForExit();
                Process.Start("mv", $"-f \"{copy}\" \"{started}\"").WaitForExit();
            }
        }

        [Fact]
        public void AnInstalledServiceIsUninstalledAndInstalledAgain()
        {
            UseInstallUtil();
            // The marker file in the work folder is set up before the run; the expected calls are
            // install, uninstall with /u, then install again.
            File.WriteAllText(Path.Combine(work, "service.installed"), "");

            var output = RunCheck();

            Assert.Contains("\tInstall service Calbevan.Tray.Service\t\tErrorService exists,unistall processed.", output);
            Assert.Contains("\tInstall service Calbevan.Tray.Service\t\tDone", output);
            // Built with a backslash, as the tool passes the service path.
            var service = bin + @"\Calbevan.Tray.Service.exe";
            Assert.Equal(new[] { service, service + " /u", service }, File.ReadAllLines(Path.Combine(work, "InstallUtil.calls")));
        }

        [Fact]
        public void AServiceStillThereAfterItsUninstallIsUninstalledOnceOnly()
        {
            UseInstallUtil();
            File.WriteAllText(Path.Combine(work, "service.installed"), "");
            // With both markers present, the uninstall is still expected exactly once among the
            // three recorded calls.
            File.WriteAllText(Path.Combine(work, "uninstall.fails"), "");

            RunCheck();

            var service = bin + @"\Calbevan.Tray.Service.exe";
            Assert.Equal(new[] { service, service + " /u", service }, File.ReadAllLines(Path.Combine(work, "InstallUtil.calls")));
        }
    }
}
