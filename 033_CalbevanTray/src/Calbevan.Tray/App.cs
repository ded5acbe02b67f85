/*
 * Runs a WPF application that shows a notification-area icon for watching and controlling the
 * Windows service Calbevan.Service. OnStartup exits when another instance is detected, then builds
 * the icon, menu and timer in startTrayUI, and only then tries to start the service. The 5-second
 * timer and the start and stop actions all pass the refreshed status to the ServiceStatus setter,
 * which shows a balloon on each change and enables the matching menu button, so the tray objects
 * must exist before any status is assigned.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows;
using System.Windows.Forms;

using Calbevan.Loger;
using Application = System.Windows.Application;


namespace Calbevan.Tray
{
    public class App: Application
    {
        /// <summary>
        /// Name of a machine-wide mutex that OnStartup opens or creates to tell whether another
        /// tray instance is alive.
        /// </summary>
        private string mutex_id = @"{98B9AECD-7662-4327-AFF4-A81ACFE1B041}";
        private readonly string section = "App";
        /// <summary>
        /// Shared by StartServices and the timer tick; Refresh must run before reading Status, as
        /// the controller caches it.
        /// </summary>
        ServiceController sc = new ServiceController("Calbevan.Service");
        private ServiceControllerStatus _ServiceStatus;
        /// <summary>
        /// Ignores a value equal to the last one, so balloons appear only on transitions. The
        /// backing field starts at 0, which is no named ServiceControllerStatus (Stopped is 1), so
        /// the first assignment, e.g. Running (4) from the first tick, always passes.
        /// </summary>
        public ServiceControllerStatus ServiceStatus
        {
            set
            {
                if (value == _ServiceStatus)
                    return;
                _ServiceStatus = value;
                string balloonTipMessage = "";
                TrayIcon.BalloonTipIcon = ToolTipIcon.Info;
                switch (_ServiceStatus)
                {
                    case ServiceControllerStatus.Paused:
                        TrayIcon.BalloonTipIcon = ToolTipIcon.Warning;
                        balloonTipMessage = "سرویس موقتا متوقف شده است";
                        break;
                    case ServiceControllerStatus.Running:
                        balloonTipMessage = "سرویس شروع بکار کرده است";
                        break;
                    case ServiceControllerStatus.Stopped:
                        TrayIcon.BalloonTipIcon = ToolTipIcon.Warning;
                        balloonTipMessage = "سرویس متوقف شده است";
                        break;
                     
                    default:
                        balloonTipMessage = "";
                        break;
                }
                if (!string.IsNullOrEmpty(balloonTipMessage))
                {
                    TrayIcon.BalloonTipText = balloonTipMessage;
                    TrayIcon.BalloonTipTitle = "سرویس";
                    TrayIcon.ShowBalloonTip(5000);
                }

                // Start is usable only when Stopped and Stop only when Running; when Paused or in
                // any pending state both are disabled, and such states get no balloon.
                tsBtnServiceStart.Enabled = value == ServiceControllerStatus.Stopped ? true : false;
                tsBtnServiceStop.Enabled = value == ServiceControllerStatus.Running ? true : false;

            }
        }
        public ToolStripButton tsBtnServiceStart { get; private set; }
        public ToolStripButton tsBtnServiceStop { get; private set; }
        public System.ComponentModel.Container components { get; private set; }
        public System.Windows.Forms.Timer timerServiceStatus { get; private set; }
        public ContextMenuStrip MainMenu { get; private set; }

        /// <summary>
        /// Startup order: reject duplicate instances, build the tray UI, then start the service;
        /// each return after Shutdown keeps the later steps from running.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Process[] processes = Process.GetProcessesByName("Calbevan.Tray");
            if (processes.Count() > 1)
            {
                Current.Shutdown();
                return;
            }
            bool created = false;
            Process process = null;
            // Among other processes with the same name, the first responsive one is kept in
            // process; unresponsive ones and any later ones are asked to close, given 5 seconds,
            // then killed.
            foreach (Process item in processes)
            {
                if (item.Id != Process.GetCurrentProcess().Id)
                {
                    if (item.Responding == false || process != null)
                    {
                        item.CloseMainWindow();
                        item.WaitForExit(5000);
                        if (!item.HasExited)
                        {
                            item.Kill();
                        }
                    }
                    else
                    {
                        process = item;
                    }
                }
            }
            // If the named mutex already exists, created becomes true and a release is attempted
            // with any error ignored; any failure of OpenExisting, such as no mutex yet, leaves
            // created false.
            try
            {
                Mutex mutexToOpen = Mutex.OpenExisting(mutex_id, System.Security.AccessControl.MutexRights.FullControl);
                try
                {
                    mutexToOpen.ReleaseMutex();
                }
                catch { }
                created = true;
            }
            catch
            {

            }
            // No mutex was found, so this instance creates it, releases ownership at once, and
            // counts itself as the running process.
            if (!created)
            {
                Mutex mut = new Mutex(true, mutex_id);
                mut.ReleaseMutex();
                process = Process.GetCurrentProcess();

            }
            else if (process != null && process.Responding)
            {
                Log.Instance.WriteNew(LogMesssageType.Warning, "OnStartup", "Run Another instance of application ");
                Current.Shutdown();
                return;
            }

            // The tray icon must exist before StartServices, whose error path and status refresh
            // write to it.
            startTrayUI();

            StartServices();
        }

        /// <summary>
        /// Starts the service only when it is not already Running. Start failures are shown in an
        /// error balloon and logged; a failure reading Status, such as when the service is not
        /// installed, is only logged.
        /// </summary>
        private void StartServices()
        {
            try
            {
                if (sc.Status != ServiceControllerStatus.Running)
                {
                    try
                    {
                        sc.Start();
                        // Start does not wait for the service to reach Running, so this immediate
                        // refresh may report a pending state; the timer reports the later change.
                        TimerServiceStatus_Tick(this, new EventArgs());
                    }
                    catch (Exception ex)
                    {
                        TrayIcon.BalloonTipIcon = ToolTipIcon.Error;
                        TrayIcon.BalloonTipText = ex.Message;
                        TrayIcon.BalloonTipTitle = "شروع سرویس";
                        TrayIcon.ShowBalloonTip(5000);
                        Log.Instance.WriteNew(ex);
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Instance.WriteNew(exp);

            }
        }



        private void tsBtnStop_Click(object sender, EventArgs e)
        {
            StopServices();
        }

        private void CntxMenu_DoubleClick(object sender, EventArgs e)
        {

        }

        private void FrmMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
 
        }

        /// <summary>
        /// Unlike the exit menu item, this handler stops the service before shutting down.
        /// </summary>
        private void tsBtnExit_Click(object sender, EventArgs e)
        {
            StopServices();
            Current.Shutdown();
        }

        private void TrayIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {

        }


        private void FrmMain_Shown(object sender, EventArgs e)
        {

        }

        private void ToolStripMenuItemSendProductByItems_Click(object sender, EventArgs e)
        {

        }

        //Start Tray Supporting
        public NotifyIcon TrayIcon;
        /// <summary>
        /// Every tray object is created with the components container as its owner, and the icon is
        /// shown with MainMenu as its right-click menu.
        /// </summary>
        private void startTrayUI()
        {
            this.components = new System.ComponentModel.Container();
            this.timerServiceStatus = new System.Windows.Forms.Timer(this.components);
            this.TrayIcon = new NotifyIcon(this.components);
            this.MainMenu = new ContextMenuStrip(this.components);

            TrayIcon = new NotifyIcon(this.components);

            TrayIcon.Icon = Calbevan.Tray.Properties.Resources.systemtray_256_Jzf_icon;
            TrayIcon.ContextMenuStrip = this.MainMenu;
            TrayIcon.Visible = true;

            // Items.Add(string) returns a ToolStripMenuItem, so index 0 can be cast to
            // ToolStripDropDownItem to hold the start and stop buttons; index 1 is the exit item,
            // so the add order matters.
            MainMenu.Items.Add("سرویس ها");

            MainMenu.Items.Add("خروج");
            MainMenu.Items[1].Click += MainMenu_Exit_Click;

            tsBtnServiceStart = new ToolStripButton("راه اندازی سرویس");
            tsBtnServiceStart.Click += TsBtnServiceStart_Click;

            tsBtnServiceStop = new ToolStripButton("توقف سرویس");
            tsBtnServiceStop.Click += TsBtnServiceStop_Click;

            ((MainMenu.Items[0] as ToolStripDropDownItem).DropDownItems).Add(tsBtnServiceStart);
            ((MainMenu.Items[0] as ToolStripDropDownItem).DropDownItems).Add(tsBtnServiceStop);

            this.timerServiceStatus.Enabled = true;
            this.timerServiceStatus.Interval = 5000;
            this.timerServiceStatus.Tick += new System.EventHandler(this.TimerServiceStatus_Tick);
        }


        /// <summary>
        /// Refresh clears the cached state so Status is read from the service; the setter then
        /// decides whether anything changed.
        /// </summary>
        private void TimerServiceStatus_Tick(object sender, EventArgs e)
        {
            sc.Refresh();
            ServiceStatus = sc.Status;
        }

        private void TsBtnServiceStop_Click(object sender, EventArgs e)
        {
            StopServices();

        }

        private void TsBtnServiceStart_Click(object sender, EventArgs e)
        {
            StartServices();

        }

        private void MainMenu_Restart_Services_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Wired to the exit menu item; it shuts the application down and hides the icon but leaves
        /// the service in its current state.
        /// </summary>
        private void MainMenu_Exit_Click(object sender, EventArgs e)
        {
            Current.Shutdown();
            TrayIcon.Visible = false;
        }

        /// <summary>
        /// Uses its own controller for the stop, while the follow-up refresh goes through the
        /// shared sc field. A service that is Paused or pending is left alone; errors are shown in
        /// a balloon and logged.
        /// </summary>
        private void StopServices()
        {
            ServiceController sc = new ServiceController("Calbevan.Service");

                try
                {
                    if (sc.Status == ServiceControllerStatus.Running)
                    {
                        sc.Stop();
                        TimerServiceStatus_Tick(this, new EventArgs());
                    }

                }
                catch (Exception ex)
                {
                    TrayIcon.BalloonTipIcon = ToolTipIcon.Error;
                    TrayIcon.BalloonTipText = ex.Message;
                    TrayIcon.BalloonTipTitle = "توقف سرویس";
                    TrayIcon.ShowBalloonTip(5000);
                    Log.Instance.WriteNew(ex);

                }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            this.StartupUri = new System.Uri("TrayUI/Views/MainWindow.xaml", System.UriKind.Relative);
        }

        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [global::System.STAThreadAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main()
        {
            // InitializeComponent sets StartupUri so WPF loads TrayUI/Views/MainWindow.xaml; Run
            // raises Startup, which calls OnStartup.
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }


}
