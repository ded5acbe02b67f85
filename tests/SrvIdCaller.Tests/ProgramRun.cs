using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SrvIdCaller.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SrvIdCaller.Tests
{
    /// <summary> The program started in this process as its users start it (its Main, SrvIdCaller.exe &lt;port&gt;) on a UI
    /// thread of its own, over simulated boxes in a folder of this test run; the test acts as the user does in the tray
    /// (the tray icon's menu items, its double-click) on that thread </summary>
    public sealed class ProgramRun : IDisposable
    {
        /// <summary>
        /// Static: every ProgramRun in this process shares this one folder, so lines appended by
        /// one test stay there for later tests.
        /// </summary>
        public static readonly string Boxes = Path.Combine(Path.GetTempPath(), "SrvIdCallerTests", Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Runs before any ProgramRun starts the program, so the program sees these variables and
        /// box files when it starts.
        /// </summary>
        static ProgramRun()
        {
            Directory.CreateDirectory(Boxes);
            Environment.SetEnvironmentVariable("CALBEVAN_CALLERID_DEVICES", Boxes);
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Boxes, "EventLog"));
            File.WriteAllText(Path.Combine(Boxes, "DIS_CallerID.1"), "");
            File.WriteAllText(Path.Combine(Boxes, "POS_CIDR.devices"), "ZX [816] [2Line](1~2) Connected\n");
        }

        /// <summary>
        /// The program's static frmServiceLog; a change in its value shows that a new run created
        /// its form.
        /// </summary>
        private static readonly FieldInfo MainForm = typeof(FrmServiceLog).Assembly.GetType("SrvIdCaller.Program").GetField("frmServiceLog");
        private readonly Thread ui;
        private Control invoker;
        public readonly int Port = FreePort();
        public readonly FrmServiceLog Form;

        public ProgramRun()
        {
            // The field may still hold the form of an earlier run in this process.
            object before = MainForm.GetValue(null);
            var ready = new ManualResetEventSlim();
            ui = new Thread(() =>
            {
                // This control belongs to the UI thread, so Invoke on it runs there. Reading
                // Handle makes sure the handle exists before other threads call Invoke.
                invoker = new Control();
                invoker.CreateControl();
                IntPtr handle = invoker.Handle;
                // Set before Main, because Main does not return while the program runs.
                ready.Set();
                typeof(FrmServiceLog).Assembly.EntryPoint.Invoke(null, new object[] { new[] { Port.ToString() } });
            }) { IsBackground = true };
            // WinForms needs an STA thread.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ready.Wait();
            Wait(() => MainForm.GetValue(null) != before, "the program's start");
            Form = (FrmServiceLog)MainForm.GetValue(null);
            // Invoke only returns once the UI thread pumps messages, that is once Main has reached
            // its message loop.
            Ui(() => { });
        }

        public bool Ended => !ui.IsAlive;

        /// <summary> Runs on the program's UI thread (after what it has in hand) </summary>
        public T Ui<T>(Func<T> action) => (T)invoker.Invoke(action);

        public void Ui(Action action) => invoker.Invoke(action);

        /// <summary> Clicks an item of the tray icon's menu (by name or text) </summary>
        public void Click(string item, bool modal = false)
        {
            Action click = () => Menu().First(m => m.Name == item || m.Text == item).PerformClick();
            // An item that opens a modal dialog would block Invoke until the dialog closes;
            // BeginInvoke returns at once.
            if (modal)
                invoker.BeginInvoke(click);
            else
                Ui(click);
        }

        private System.Collections.Generic.IEnumerable<MenuItem> Menu()
        {
            // The top-level menu is the parent of MenuDevices; only one level of submenus is
            // searched.
            var top = Form.MenuDevices.Parent.MenuItems.Cast<MenuItem>().ToList();
            return top.Concat(top.SelectMany(m => m.MenuItems.Cast<MenuItem>()));
        }

        /// <summary> Double-clicks the tray icon: the log window shows </summary>
        public void ShowLogWindow()
        {
            // OnLogerShowClick is the icon's private double-click handler.
            Ui(() => typeof(FrmServiceLog).GetMethod("OnLogerShowClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new object[] { null, EventArgs.Empty }));
        }

        public string LogWindowText => Ui(() => ((RichTextBox)typeof(FrmServiceLog).GetField("rTxtLog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form)).Text);

        public static void Box(string device, string message) => File.AppendAllText(Path.Combine(Boxes, device), message + "\n");

        public static void Wait(Func<bool> done, string what, int seconds = 60)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.Now > until)
                    throw new TimeoutException("No " + what);
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Port 0 lets the system pick a free port; the listener stops at once so the program can
        /// bind it.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary> Ends the program through its "close service" item if a test left it running </summary>
        public void Dispose()
        {
            if (!Ended)
                Click("بستن سرویس");
            // Waits at most 30 s for Main to return.
            ui.Join(30000);
        }
    }
}
