/*
 * Runs a caller-ID service object from a system-tray icon and shows its event-log entries in a
 * hidden window. The constructor builds the tray context menu, creates the ClsSrvIdCaller instance
 * and subscribes to its missing-driver events, but the service only runs once Start is called. The
 * form stays invisible until the tray icon is double-clicked, because SetVisibleCore is gated by
 * allowshowdisplay. Closing with the window's close button only hides it. The exit menu sets
 * Terminated and then stops the service.
 */
using SrvIdCaller.Forms;
using SrvIdCaller.Properties;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using EventSource = SrvIdCaller.enCategory;

namespace SrvIdCaller.Forms
{
    public class FrmServiceLog : Form /// Module name :  SrvIdCaller.Forms.FrmServiceLog
    {
        public ClsSrvIdCaller IDCallerService;
        /// <summary>
        /// Visibility gate read by SetVisibleCore; while false, any request to show the form is
        /// turned into a hide.
        /// </summary>
        public bool allowshowdisplay = false;
        ContextMenu contextMenu1 = new System.Windows.Forms.ContextMenu();
        public MenuItem MenuCallerIDService = new MenuItem();
        public MenuItem MenuDevices = new MenuItem();
        /// <summary>
        /// Set only by the exit menu so the closing handler stops the service instead of cancelling
        /// the close and hiding.
        /// </summary>
        public bool Terminated = false;
        private System.ComponentModel.IContainer components = null;
        public FrmServiceLog()
        {
            InitializeComponent();
            NotifyIcon ni = new NotifyIcon();
            ni.Text = "Calbevan CallerID Service";
            ni.DoubleClick += OnLogerShowClick;
            MenuItem mnu = new MenuItem();

            MenuDevices.Index = 1;
            MenuDevices.Text = "لیست دستگاه ها";

            MenuCallerIDService.Index = 2;
            MenuCallerIDService.Text = "سرویس کالرآیدی";
            MenuItem startmenu = new MenuItem("شروع", new EventHandler(ServiceIDCallerStartClick));
            startmenu.Name = "IdCallerStart";
            MenuCallerIDService.MenuItems.Add(startmenu);
            MenuItem stopmenu = new MenuItem("پایان", new EventHandler(ServiceIDCallerStopClick));
            stopmenu.Name = "IdCallerStop";
            MenuCallerIDService.MenuItems.Add(stopmenu);
            MenuItem restartmenu = new MenuItem("راه اندازی مجدد", new EventHandler(ServiceIDCallerRestartClick));
            restartmenu.Name = "IdCallerRestart";
            MenuCallerIDService.MenuItems.Add(restartmenu);
            MenuItem downloadmenu = new MenuItem("دانلود درایور کالرآیدی", new EventHandler(ServiceDownloadDriversClick));
            downloadmenu.Name = "IdCallerDownloadDriver";
            MenuItem dash1 = new MenuItem("-");
            dash1.Name = "MenudashLine1";
            MenuItem dash2 = new MenuItem("-");
            dash2.Name = "MenudashLine2";

            mnu.Index = 3;
            mnu.Text = "بستن سرویس";
            mnu.Click += new EventHandler(Application_Exit);

            // Items appear in the order of this array, so the driver-download item sits at the top
            // level between two separators, not inside the service submenu.
            contextMenu1.MenuItems.AddRange(new MenuItem[] { MenuCallerIDService, MenuDevices, dash1, downloadmenu, dash2, mnu });
            ni.Icon = Resources.CallerID_IXVILOR;
            ni.ContextMenu = contextMenu1;
            ni.Visible = true;
            // The service is created here so its events can be wired before Start runs it.
            IDCallerService = new ClsSrvIdCaller();
            MenuDevices.Click += OnDeviceLinesShowClick;
            // Each missing-driver event opens a modal dialog with a download link and disposes it
            // after it closes.
            IDCallerService.OnPosNotInstalled += MenuDownloadPOS_Click;
            IDCallerService.OnDanjehNotInstalled += MenuDownloadDanjeh_Click;
            Application.ApplicationExit += Application_ApplicationExit;
        }
        protected override void SetVisibleCore(bool value)
        {
            // While allowshowdisplay is false, false is passed whatever was requested, so even
            // Application.Run cannot show the form; after a double-click the requested value
            // passes through.
            base.SetVisibleCore(allowshowdisplay ? value : allowshowdisplay);
        }
        public void Start()
        {
            IDCallerService.OnStart();
        }
        private void ServiceDownloadDriversClick(Object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://drivers.example/مرکز-دانلود/#driver");
        }
        private void MenuDownloadPOS_Click(Object sender, EventArgs e)
        {
            FrmShowDialogWithLink frm = new FrmShowDialogWithLink("درایور کالرآیدی POS نصب نشده است , از لینک ذیل دانلود و نصب نمایید. ", "نصب درایور", "https://drivers.example/Download/POS_95_USB_DRIVER.exe");
            frm.ShowDialog();
            frm.Dispose();

        }
        private void MenuDownloadDanjeh_Click(Object sender, EventArgs e)
        {
            FrmShowDialogWithLink frm = new FrmShowDialogWithLink("درایور کالرآیدی دانژه نصب نشده است , از لینک ذیل دانلود و نصب نمایید. ", "نصب درایور", "https://drivers.example/Download/DDS_Danjeh.rar");
            frm.ShowDialog();
            frm.Dispose();
        }
        private void OnDeviceLinesShowClick(Object sender, EventArgs e)
        {
            FrmDeviceLines frm = new FrmDeviceLines();
            frm.ShowDialog();
        }

        private void OnLogerShowClick(Object sender, EventArgs e)
        {
            // The flag must be set before Show, or SetVisibleCore would turn the Show back into a
            // hide.
            allowshowdisplay = true;
            Show();
        }
        private void ServiceIDCallerRestartClick(Object sender, EventArgs e)
        {
            // Restart is a stop followed by a start on the same service instance.
            IDCallerService.OnStop();
            IDCallerService.OnStart();
        }
        private void ServiceIDCallerStopClick(Object sender, EventArgs e)
        {
            IDCallerService.OnStop();
        }
        private void ServiceIDCallerStartClick(Object sender, EventArgs e)
        {
            IDCallerService.OnStart();
        }
        private void Application_Exit(Object sender, EventArgs e)
        {
            //  فلگ زیر  نشان می دهد که از  برنامه مستقیماً خروج کرده ایم 
            //  نه از طریق کلیک روی ایکس
            Terminated = true;
            // Calls the closing handler directly with Terminated already true, so that handler
            // stops the service rather than cancelling.
            Form1_FormClosing(this, new FormClosingEventArgs(CloseReason.UserClosing, true));

            Application.Exit();
            Dispose();
        }
        private void Application_ApplicationExit(Object sender, EventArgs e)

        {
            // Runs on every application exit. On the menu-exit path OnStop is therefore reached
            // both here and in the closing handler.
            IDCallerService.OnStop();
        }
        private void MyLog_EntryWritten(object sender, EntryWrittenEventArgs e)
        {
            // EntryWritten can arrive on a non-UI thread, so the append is marshalled with Invoke.
            // The check skips forms without a handle or already disposed. The empty catch drops
            // failures such as the form being disposed between the check and the Invoke.
            if (this.IsHandleCreated && !this.IsDisposed)
            {
                try
                {
                    this.Invoke((MethodInvoker)(() =>
                    AddLogToList(e.Entry)));
                }
                catch { }
            }
        }

        private void AddLogToList(System.Diagnostics.EventLogEntry entry)
        {
            try
            {
                // A sample line this builds is "[time-Information-5]:Name - message". The category
                // number is cast to enCategory so the enum member name is printed, or the bare
                // number if no member matches.
                if (entry == null) return;
                if (rTxtLog != null)
                    rTxtLog.AppendText(
                        "[" +
                        entry.TimeWritten + "-" +
                        entry.EntryType + "-" +
                        entry.EventID + "]:" +
                       (EventSource)entry.CategoryNumber + " - " +
                        entry.Message + Environment.NewLine);
            }
            catch { }
        }
        private void connectToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        private void Form1_Load(object sender, EventArgs e)
        {

            // Selects the first listed rate, 1200.
            tscBaudRate.SelectedIndex = 0;

            // Subscribed only when the form loads, so entries written before then are never
            // listed.
            Program.myLog.EntryWritten += MyLog_EntryWritten;
        }

        private void connectToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!Terminated)
            {
                // Only a user close is cancelled. Other reasons, such as a system shutdown, let
                // the form close even without Terminated.
                e.Cancel = (e.CloseReason == CloseReason.UserClosing);
                Hide();
            }
            else
            {
                // When a window handle exists, OnStop is run on the UI thread through Invoke.
                // Without one it is called directly.
                if (IsHandleCreated)
                    Invoke((MethodInvoker)(() =>
                    { IDCallerService.OnStop(); })
                    );
                else IDCallerService.OnStop();

            }

        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmServiceLog));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.portToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tscBaudRate = new System.Windows.Forms.ToolStripComboBox();
            this.tsmPortList = new System.Windows.Forms.ToolStripComboBox();
            this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rTxtLog = new System.Windows.Forms.RichTextBox();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.portToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(553, 24);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Visible = false;
            // 
            // portToolStripMenuItem
            // 
            this.portToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.connectToolStripMenuItem});
            this.portToolStripMenuItem.Name = "portToolStripMenuItem";
            this.portToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.portToolStripMenuItem.Text = "Port";
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tscBaudRate,
            this.tsmPortList});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.settingsToolStripMenuItem.Text = "Settings";
            // 
            // tscBaudRate
            // 
            this.tscBaudRate.Items.AddRange(new object[] {
            "1200",
            "9600",
            "57600"});
            this.tscBaudRate.Name = "tscBaudRate";
            this.tscBaudRate.Size = new System.Drawing.Size(121, 23);
            // 
            // tsmPortList
            // 
            this.tsmPortList.Name = "tsmPortList";
            this.tsmPortList.Size = new System.Drawing.Size(181, 23);
            // 
            // connectToolStripMenuItem
            // 
            this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
            this.connectToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.connectToolStripMenuItem.Text = "Connect";
            this.connectToolStripMenuItem.Click += new System.EventHandler(this.connectToolStripMenuItem_Click_1);
            // 
            // rTxtLog
            // 
            this.rTxtLog.BackColor = System.Drawing.Color.White;
            this.rTxtLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rTxtLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rTxtLog.Location = new System.Drawing.Point(0, 24);
            this.rTxtLog.Name = "rTxtLog";
            this.rTxtLog.ReadOnly = true;
            this.rTxtLog.Size = new System.Drawing.Size(553, 256);
            this.rTxtLog.TabIndex = 3;
            this.rTxtLog.Text = "";
            // 
            // FrmServiceLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(553, 280);
            this.Controls.Add(this.rTxtLog);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmServiceLog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Service log";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MenuStrip menuStrip1;
        private ToolStripMenuItem portToolStripMenuItem;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripComboBox tscBaudRate;
        private ToolStripComboBox tsmPortList;
        private ToolStripMenuItem connectToolStripMenuItem;
        private RichTextBox rTxtLog;
    }
}
