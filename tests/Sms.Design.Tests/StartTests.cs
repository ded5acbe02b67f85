// Sms.Design's start and navigation, as far as they run without WPF (which Mono lacks): the pages, windows and
// dictionaries the program names by URI are compiled into it, and the tray's state reaches the settings its status bar reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using Calbevan.Communication.IPC;
using Calbevan.Telegram.Core;
using Sms.Common;
using Xunit;

namespace Sms.Design.Tests
{
    public class StartTests
    {
        /// <summary>
        /// The keys of the Sms.Design.g.resources resource are the compiled pages' paths; Baml
        /// turns a URI into that form.
        /// </summary>
        private static HashSet<string> CompiledXaml()
        {
            Assembly program = typeof(Calbevan.Sms.Language.SplashChar).Assembly;
            using (var reader = new ResourceReader(program.GetManifestResourceStream("Sms.Design.g.resources")))
                return new HashSet<string>(reader.Cast<DictionaryEntry>().Select(e => (string)e.Key));
        }

        private static string Baml(string uri)
        {
            // For example, /src/Main/Views/Editing/Shell.xaml becomes
            // src/main/views/editing/shell.baml.
            return uri.TrimStart('/').ToLowerInvariant().Replace(".xaml", ".baml");
        }

        [Fact]
        public void EveryPageTheLocatorConfiguresAndEveryUriTheAppLoadsIsCompiled()
        {
            HashSet<string> compiled = CompiledXaml();
            // Each public field of SplashChar holds a page URI and is read as a static value. The
            // list then adds the URIs the app loads by name, and any URI whose .baml key isn't
            // compiled is reported.
            var missing = typeof(Calbevan.Sms.Language.SplashChar).GetFields()
                .Where(f => f.Name != "Router_Test") // the debug page no navigation opens, left out of the build
                .Select(f => (string)f.GetValue(null))
                .Concat(new[] { "Login.xaml", "Resources/Strings.xaml", "Styles/DarkColor/Generic.xaml", "Colors/DarkRed.xaml",
                    "Styles/LightColor/Generic.xaml", "Colors/LightRed.xaml", "/src/Main/Views/Editing/Shell.xaml" })
                .Where(uri => !compiled.Contains(Baml(uri)))
                .ToList();
            Assert.Empty(missing);
        }

        [Fact]
        public void TheTraysStateReachesTheSettingsOfTheStatusBar()
        {
            // The test serves the tray's pipe itself, under CommonFunc.SmsTrayPipeName with one
            // instance, so StartIpcClient finds it.
            var tray = new IPCPipeLineServer(CommonFunc.SmsTrayPipeName, PipeDirection.InOut, 1);
            tray.Connect();
            try
            {
                // These are set to values other than the ones the messages carry, so the loop ends
                // only once the messages have reached the settings.
                Settings.Default.CurrentConnectionWeb = false;
                Settings.Default.CurrentConnectionModem = false;
                Settings.Default.CurrentConnectionTelegram = enTelegramStatus.Disabled;
                CommonFunc.StartIpcClient();
                // The four messages are written again every 200 ms until all four settings show
                // them or 20 seconds pass; the asserts after the loop then name the one that
                // didn't arrive.
                DateTime end = DateTime.Now.AddSeconds(20);
                while (DateTime.Now < end && !(Settings.Default.CurrentConnectionWeb && Settings.Default.CurrentConnectionModem
                                                && Settings.Default.CurrentConnectionTelegram == enTelegramStatus.Ready
                                                && Settings.Default.ChargeOfSimcard == "12500"))
                {
                    // as 053's SmsSystemTray.SendIpcMessage sends them (nothing goes while no client is connected)
                    tray.WriteMessage(new IPCMessage("SetSimStatus", true));
                    tray.WriteMessage(new IPCMessage("SetWebServiceState", true));
                    // The charge goes as the long 12500 and is read back from the settings as the
                    // string 12500.
                    tray.WriteMessage(new IPCMessage("simCharje", 12500L));
                    tray.WriteMessage(new IPCMessage("TelegramState", enTelegramStatus.Ready));
                    Thread.Sleep(200);
                }
                Assert.True(Settings.Default.CurrentConnectionModem);
                Assert.True(Settings.Default.CurrentConnectionWeb);
                Assert.Equal("12500", Settings.Default.ChargeOfSimcard);
                Assert.Equal(enTelegramStatus.Ready, Settings.Default.CurrentConnectionTelegram);
            }
            finally
            {
                // Closing in finally frees the pipe name whether or not the asserts pass.
                tray.Close();
            }
        }
    }
}
