/*
 * Runs a tray icon that starts six endless background loops: they poll the modem and web-service
 * connections, send queued messages, fetch incoming ones, warn about old queued messages and show
 * or hide a progress window. isFirstWsCheck and isFirstModemCheck start true and are cleared in
 * the finally blocks of the two status loops; the send, receive and old-message loops do nothing
 * until both are cleared. Shared fields such as sendingMessageCount, wsConnectionResult,
 * TotalBalance and the previous-status flags are written by one loop or event handler and read by
 * another. SendIpcMessage reports these values, plus the Telegram state, to another process.
 */
using System;
using System.Windows;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Sms.DAL;
using Sms.Common;
using Calbevan.Communication.IPC;

using Calbevan.Loger;
using Calbevan.Telegram.Core;
using System.Windows.Media;
using System.Threading;

namespace Sms.Tray
{
    public class SmsSystemTray : IDisposable
    {
        #region Fields

        /// <summary>
        /// Static, so the progress window and the tray icon are created once and shared by every
        /// instance of the class.
        /// </summary>
        public static ProgressBarWin progressBarWin = new ProgressBarWin();

        public static System.Windows.Forms.NotifyIcon mhkNotifyIcon = new System.Windows.Forms.NotifyIcon();
        /// <summary>
        /// Read and reset by both status loops: 0 lets both loops run, 1 lets only the web-service
        /// loop run, 2 lets only the modem loop run. After the first pass of either loop it becomes
        /// 0.
        /// </summary>
        public byte ShowConnectionStatusFirstRun = 0;

        private bool isFirstWsCheck = true; // اولین بررسی اتصال وب سرویس
        private bool isFirstModemCheck = true; // اولین بررسی اتصال مودم

        /// <summary>
        /// Passed by ref into SendMessageFromQueue, so that call can change the count that
        /// Progress_DoWork reads every second.
        /// </summary>
        private int sendingMessageCount = 0;

        private WebServiceCalbevan oWebServiceCalbevan = null;

        public ModemCalbevan oModemCalbevan = null;
        public TelegramCalbevan oTelegramCalbevan = null;

        private BackgroundWorker worker_connectionStatusDevice;
        private BackgroundWorker worker_sendMessage;
        private BackgroundWorker worker_reciveMessage;
        private BackgroundWorker worker_connectionStatusWS;
        private BackgroundWorker worker_oldMessage;
        private BackgroundWorker worker_progress;

        /// <summary>
        /// These previous states are what SendIpcMessage reports as the current SIM and web-service
        /// status.
        /// </summary>
        private bool sms_connectionStatusBefore = false; // حالت وضعیت قبلی اتصال مودم برای نمایش پیام به کاربر
        private bool ws_connectionStatusBefore = false; // حالت وضعیت قبلی اتصال وب سرویس برای نمایش پیام به کاربر

        /// <summary>
        /// Written by ReceiveMessage_DoWork from the state that ReceiveMessage returns, and read by
        /// the web-service status loop; null means no result yet.
        /// </summary>
        private bool? wsConnectionResult = null;
        private long TotalBalance = 0;
        /// <summary>
        /// Set by a click on the notification window, cleared when the old-message warning is
        /// shown, and passed to SendMessageFromQueue.
        /// </summary>
        private bool isNotifyClicked = false;
        #endregion
        /// <summary>
        /// با تنظیم 0 به معنی شروع نشدن نمایش پیام اتصال و با تنظیم 1 به معنی نمایش پیام اتصال وب سرویس و با تنظیم 2 به معنی نمایش پیام اتصال مودم می باشد
        /// </summary>
        /// <param name="_ShowConnectionStatusFirstRun">با تنظیم 0 به معنی شروع نشدن نمایش پیام اتصال و با تنظیم 1 به معنی نمایش پیام اتصال وب سرویس و با تنظیم 2 به معنی نمایش پیام اتصال مودم می باشد</param>
        public SmsSystemTray(byte _ShowConnectionStatusFirstRun)
        { 
            // Both status loops read this value, so it is stored before any worker starts.
            ShowConnectionStatusFirstRun = _ShowConnectionStatusFirstRun;

            System.Windows.Forms.Application.ApplicationExit += delegate { };

            mhkNotifyIcon.Text = Sms.Tray.Properties.Resources.SysTryText;
            mhkNotifyIcon.Icon = Sms.Tray.Properties.Resources.active;

            
            mhkNotifyIcon.Visible = true;

            mhkNotifyIcon.ContextMenuStrip = new ContextMenuStrip();
            // The open item does not show a window here; it reloads settings and reconfigures the
            // modem.
            mhkNotifyIcon.ContextMenuStrip.Items.Add("باز کردن برنامه ارسال و دریافت پیام خودکار تحت وب").Click += (s, e) => LoadSettingAndReRunServices();
            mhkNotifyIcon.ContextMenuStrip.Items.Add("خروج").Click += ExitMenuItem_Click;

            //  ظاهر وب سرویس
            oWebServiceCalbevan = new WebServiceCalbevan();

            oTelegramCalbevan = new TelegramCalbevan();
            oTelegramCalbevan.OnAuthorizationStateChange += oTelegramCalbevan_OnAuthorizationStateChange;
            oTelegramCalbevan.OnConnectionStateChange += oTelegramCalbevan_OnConnectionStateChange;
            oTelegramCalbevan.OnError += oTelegramCalbevan_OnError;

            // Settings are loaded and the lock features are read before the modem object is
            // created and its events are wired.
            DataAccess.LoadSmsSetting();
            Sms.DAL.LockOperation.GetFeaturesFromLock();

            oModemCalbevan = new ModemCalbevan();
            oModemCalbevan.NewDeliveryReport += oModemCalbevan_NewDeliveryReport;
            oModemCalbevan.UssdReceived += oModemCalbevan_UssdReceived;

            // The handler only sets a flag; the send loop passes the flag on in its next pass.
            App.notificationWin.NotifyClick += () =>
            {
                isNotifyClicked = true;
            };
        }

       
        /// <summary>
        /// Shows the message of the exception reported by the Telegram component as a 3-second
        /// popup.
        /// </summary>
        private void oTelegramCalbevan_OnError(object sender, UnhandledExceptionEventArgs e)
        {
            string error = (e.ExceptionObject as Exception).Message;
            App.ShowPopupNotify(error, null, 3);
        }
        /// <summary>
        /// Loading, Error and ConnectionFail produce a popup prefixed for Telegram. Ready and the
        /// two login-input states have popups of their own. Any other state shows nothing. IPC
        /// state is sent in every case.
        /// </summary>
        private void oTelegramCalbevan_OnAuthorizationStateChange(EventArgTLAuthorizationState e)
        {
            String message = "";
            switch (e.AuthorizationStatus)
            {
                case enTelegramAuthStatus.Loading:
                    message = "در حال بارگیری .";
                    break;
                case enTelegramAuthStatus.Error:
                    message = "خطا رخ داد مجدد تلاش کنید";
                    break;
                case enTelegramAuthStatus.ConnectionFail:
                    message ="برقکراری ارتباط ناموفق بود متصل به اینترنت و فیلترفن متصل شوید";
                    break;
            }
            if (message != "")
            {
                App.ShowPopupNotify("تلگرام : " + message, null, 3);
            }
            else if (e.AuthorizationStatus == enTelegramAuthStatus.Ready)
            {
                App.ShowPopupNotify("ورود به حساب تلگرام انجام شد", null, 3);
            }
            else if (e.AuthorizationStatus == enTelegramAuthStatus.enterCode || e.AuthorizationStatus == enTelegramAuthStatus.enterPhoneNumber)
            {
                App.ShowPopupNotify("برای استفاده از تلگرام وارد حساب کاربری شوید", null, 3);
            }
            SendIpcMessage();
        }
        /// <summary>
        /// Any status not matched below leaves message empty, and that empty string is still passed
        /// to ShowPopupNotify. The IPC update always follows.
        /// </summary>
        private void oTelegramCalbevan_OnConnectionStateChange(EventArgTLConnectionState e)
        {
            string message = "";
            if (e.Status == enTelegramStatus.Ready)
            {
                message = "تلگرام آماده ارسال و دریافت";
            }
            else if (e.Status == enTelegramStatus.Loading)
            {
                message = "درحال بارگذاری تلگرام....";
            }
            else if (e.Status == enTelegramStatus.connectionProgress)
            {
                message = "در حال اتصال به اینترنت";
            }
            else if (e.Status == enTelegramStatus.failed)
            {
                message = "اتصال ناموفق !";
            }
            App.ShowPopupNotify(message, null, 3);

            SendIpcMessage();
        }
        /// <summary>
        /// Stores a modem delivery report. The message reference is turned into a string key, and
        /// each timestamp keeps only its time of day, so 14:05:30 on any date becomes "14:05:30".
        /// Failures are logged and do not reach the modem component.
        /// </summary>
        private void oModemCalbevan_NewDeliveryReport(object sender, Sms.DAL.ObveLin.Adapter.NorleRiaNewDeliveryReportEventArgs e)
        {
            try
            {
                DateTime sentTimeStamp = e.SentTimeStamp;
                string timeSent = sentTimeStamp.TimeOfDay.ToString();

                DateTime deliverStamp = e.DeliveryTimeStamp;
                string timeDelever = deliverStamp.TimeOfDay.ToString();

                int messageReciptNumber = e.MessageReference;

                DataAccess.UpdateFreeSmsDeliveryStatusModem(messageReciptNumber.ToString(), timeSent, timeDelever, e.Status);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }
        /// <summary>
        /// Copies the modem's charge value into TotalBalance and sends IPC code 7. It returns true
        /// even when reading the value threw, and in that case the previous balance is sent.
        /// </summary>
        private bool oModemCalbevan_UssdReceived()
        {
            bool ret = false;
            byte co = 0;
            try
            {
                TotalBalance = oModemCalbevan.sharj;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
            co = 7;
            SendIpcMessage(co);
            ret = true;
            return ret;
        }
        /// <summary>
        /// نمایش پنجره پیشرفت با متن داده شده
        /// </summary>
        public static void ShowProgressBarWin(string BalloonTipText)
        {
            // Worker threads call this, so the show is queued on the WPF dispatcher instead of
            // touching the window directly.
            System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)delegate()
            {
                progressBarWin.Show(BalloonTipText);
            });
        }
        public static void HideProgressBarWin()
        {
            // Queued on the WPF dispatcher for the same reason as ShowProgressBarWin.
            System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)delegate()
            {
                progressBarWin.Hide();
            });
        }

        /// <summary>
        /// اجرای ترد های سیستم تری
        /// </summary>
        public void Run()
        {
            // Stores the WPF dispatcher in shared state before the workers start.
            CommonVariables.Dispatcher = System.Windows.Application.Current.Dispatcher;

            #region رویداد ها

            // Each worker runs an endless loop with no cancellation. They all start at once, and
            // the ordering between them comes only from the first-check flags.
            worker_connectionStatusDevice = new BackgroundWorker();
            worker_connectionStatusDevice.DoWork += new DoWorkEventHandler(worker_connectionStatus_DoWork);
            worker_connectionStatusDevice.RunWorkerAsync();

            worker_connectionStatusWS = new BackgroundWorker();
            worker_connectionStatusWS.DoWork += new DoWorkEventHandler(worker_connectionStatusWS_DoWork);
            worker_connectionStatusWS.RunWorkerAsync();

            worker_oldMessage = new BackgroundWorker();
            worker_oldMessage.DoWork += new DoWorkEventHandler(OldMessage_DoWork);
            worker_oldMessage.RunWorkerAsync();

            worker_sendMessage = new BackgroundWorker();
            worker_sendMessage.DoWork += new DoWorkEventHandler(TextAndVoice_DoWork);
            worker_sendMessage.RunWorkerAsync();

            worker_reciveMessage = new BackgroundWorker();
            worker_reciveMessage.DoWork += new DoWorkEventHandler(ReceiveMessage_DoWork);
            worker_reciveMessage.RunWorkerAsync();

            worker_progress = new BackgroundWorker();
            worker_progress.DoWork += new DoWorkEventHandler(Progress_DoWork);
            worker_progress.RunWorkerAsync();

            #endregion
        }
        #region ارسال و دریافت پیام
        /// <summary>
        /// Checks sendingMessageCount once a second. For example, a count of 3 queues a show of the
        /// progress window with that count, and a count of 0 queues a hide, even when the window is
        /// already hidden.
        /// </summary>
        private void Progress_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                if (sendingMessageCount > 0)
                {
                    ShowProgressBarWin("در حال ارسال " + sendingMessageCount.ToString() + " پیام");
                }
                else
                {
                    HideProgressBarWin();
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Does nothing until both first checks are done. After that each cycle waits one minute,
        /// counts the old queued messages and shows a 20-second popup if there are any, then sleeps
        /// 10,800,000 ms, which is three hours.
        /// </summary>
        private void OldMessage_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                try
                {
                    if (!isFirstWsCheck && !isFirstModemCheck)
                    {
                        Thread.Sleep(60000);
                        int oldMessageCount = DataAccess.GetCountOldMessageQueue();
                        if (oldMessageCount > 0)
                        {
                            // Resets the click flag just before the warning popup, so a later
                            // click on it can be seen by the send loop.
                            isNotifyClicked = false;
                            App.ShowPopupNotify("تعداد " + oldMessageCount.ToString() + " پیام قدیمی در صف ارسال وجود دارد", null, 20);
                        }
                        Thread.Sleep(10800000);
                    }
                    else
                    {
                        Thread.Sleep(1000);
                    }
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                }
            }
        }

        /// <summary>
        /// Once both first checks are done, tries to send from the queue once a second. Errors go
        /// to ShowErrorOrSetIcon, popups report what was sent, and IPC reports which channel was
        /// used.
        /// </summary>
        private void TextAndVoice_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                try
                {
                    if (!isFirstWsCheck && !isFirstModemCheck)
                    {
                        string errorMessage = "";
                        string messageText = "";
                        string receiver = "";
                        bool isWebService = false;
                        bool isModem = false;
                        bool isTelegram = false;

                        // A new TextAndVoiceMessage is created on every pass. The ref arguments
                        // return the last error, text, receiver and the channels used.
                        int sentCount = new TextAndVoiceMessage().SendMessageFromQueue(oWebServiceCalbevan, oModemCalbevan, oTelegramCalbevan, isNotifyClicked, ref errorMessage, ref messageText, ref receiver, ref isWebService, ref isModem, ref isTelegram, ref sendingMessageCount);

                        ShowErrorOrSetIcon(errorMessage);

                        // One message gives a popup naming the receiver and text; two or more give
                        // a single popup with a count and an icon.
                        if (sentCount == 1)
                        {
                            App.ShowPopupNotify("پیام به " + receiver + " ارسال شد : " + messageText, null, 3);
                        }
                        else if (sentCount > 0)
                        {
                            App.ShowPopupNotify(sentCount.ToString() + " پیام ارسال شد", (ImageSource)System.Windows.Application.Current.FindResource("MessageIcon"), 3);
                        }

                        if (sentCount > 0)
                        {
                            // Maps the channels to an IPC code: web service and modem give 3, web
                            // service alone gives 4, Telegram gives 6, modem gives 5, and none
                            // gives 0. Telegram is checked before modem, so when both are true and
                            // the web service is not, the code is 6.
                            byte co = 0;
                            if (isWebService && isModem)
                                co = 3;
                            else if (isWebService)
                                co = 4;
                            else if (isTelegram)
                                co = 6;
                            else if (isModem)
                                co = 5;
                            SendIpcMessage(co);
                        }
                    }
                    Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                }
            }
        }

        /// <summary>
        /// Polls for incoming messages every 5 seconds once both first checks are done. The sleep
        /// sits outside the try, so the loop also waits after an exception.
        /// </summary>
        private void ReceiveMessage_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                try
                {
                    if (!isFirstWsCheck && !isFirstModemCheck)
                    {
                        Log.Instance.WriteNew(LogMesssageType.Information, "دریافت پیام", "بررسی پیام های دریافتی");
                        string errorMessage = "";
                        string messageText = "";
                        string senderNumber = "";
                        bool? wsState = false;

                        int receivedCount = new TextAndVoiceMessage().ReceiveMessage(oWebServiceCalbevan, oModemCalbevan, oTelegramCalbevan, ref errorMessage, ref messageText, ref senderNumber, ref wsState);
                        // This is how the web-service status loop learns about connectivity: it
                        // has no check of its own and compares this value with its last one.
                        wsConnectionResult = wsState;

                        ShowErrorOrSetIcon(errorMessage);

                        if (receivedCount == 1)
                        {
                            App.ShowPopupNotify("پیام از " + senderNumber + " دریافت شد : " + messageText, null, 3);
                        }
                        else if (receivedCount > 0)
                        {
                            App.ShowPopupNotify(receivedCount.ToString() + " پیام دریافت شد", (ImageSource)System.Windows.Application.Current.FindResource("MessageIcon"), 3);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                }
                Thread.Sleep(5000);
            }
        }

        /// <summary>
        /// An empty error sets the active icon. An error whose text contains the connection word
        /// checked here sets the inactive icon and shows no popup. Any other error is shown as a
        /// popup and leaves the icon unchanged.
        /// </summary>
        private void ShowErrorOrSetIcon(string errorMessage)
        {
            if (errorMessage != "")
            {
                if (!errorMessage.Contains("اتصال"))
                    App.ShowPopupNotify(errorMessage, null, 3);
                else
                    mhkNotifyIcon.Icon = Sms.Tray.Properties.Resources.un_active;
            }
            else
            {
                mhkNotifyIcon.Icon = Sms.Tray.Properties.Resources.active;
            }
        }
        #endregion
        #region سرویس تست اتصال و یا دریافت پیام
        /// <summary>
        /// Runs only after the modem loop's first pass, when the web service is set up and active
        /// and the first-run mode allows it. It reacts only when wsConnectionResult differs from
        /// the last value it saw.
        /// </summary>
        private void worker_connectionStatusWS_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                try
                {
                    if (!isFirstModemCheck && oWebServiceCalbevan != null && Sms.Common.Settings.Default.IsActiveWebServiceSms && (ShowConnectionStatusFirstRun == 0 || ShowConnectionStatusFirstRun == 1))
                    {
                        // The bool? comparison is lifted. While wsConnectionResult is null, null
                        // != false is true, so this branch runs on every 5-second pass and sends
                        // IPC code 0 with no popup.
                        if (this.isFirstWsCheck || this.wsConnectionResult != this.ws_connectionStatusBefore)
                        {
                            byte co = 0;
                            if (wsConnectionResult == true)
                            {
                                App.ShowPopupNotify("برنامه به آدرس وب سرویس ارتباط دارد", null, 3);
                                co = 1;
                            }
                            else if (wsConnectionResult == false)
                            {
                                App.ShowPopupNotify("خطا در ارتباط با آدرس وب سرویس", null, 3);
                            }
                            // Convert.ToBoolean on a boxed null returns false, so an unknown
                            // result is stored as disconnected.
                            ws_connectionStatusBefore = Convert.ToBoolean(wsConnectionResult);
                            SendIpcMessage(co);
                        }
                    }
                    Thread.Sleep(5000);//تاخیر برای بار بعدی تست اتصال وب سرویس
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                    Thread.Sleep(2000);
                }
                finally
                {
                    // This runs after the first pass whether or not the check ran. It opens the
                    // message loops and drops the first-run mode back to 0.
                    isFirstWsCheck = false;
                    ShowConnectionStatusFirstRun = 0;
                }
            }
        }

        /// <summary>
         /// ارتباط مودم
         /// </summary>
        private void worker_connectionStatus_DoWork(object sender, DoWorkEventArgs e)
        {

            // Reads the modem's IsConnected every 5 seconds when the modem is enabled. A popup
            // appears on the first check and on each change, and IPC code 2 is sent on every pass
            // that gets past the condition, whether or not anything changed.
            while (true)
            {
                try
                {
                    if (oModemCalbevan != null && Common.Settings.Default.ModemDevice && (ShowConnectionStatusFirstRun == 0 || ShowConnectionStatusFirstRun == 2))
                    {
                        bool isConnected = oModemCalbevan.IsConnected;
                        if (this.isFirstModemCheck || isConnected != this.sms_connectionStatusBefore)
                        {
                            if (isConnected)
                            {
                                App.ShowPopupNotify("برنامه با مودم برقرار است", null, 3);
                                // On a new connection it requests the charge over USSD.
                                // TotalBalance changes only in the UssdReceived handler.
                                oModemCalbevan.SendUssdChargeCommand();
                            }
                            else
                            {
                                App.ShowPopupNotify("ارتباط با مودم برقرار نیست", null, 3); 
                            }
                            sms_connectionStatusBefore = isConnected;
                        }
                        SendIpcMessage(2);
                    }
                    Thread.Sleep(5000);//تاخیر برای بار بعدی تست اتصال مودم

                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                    Thread.Sleep(2000);
                }
                finally
                {
                    // Clearing this flag is what lets the web-service loop and the message loops
                    // start, even if the modem check was skipped or threw.
                    isFirstModemCheck = false;
                    ShowConnectionStatusFirstRun = 0;
                }
            }
        }
        /// <summary>
        /// Sends six IPC messages in a fixed order: SIM status, web-service status, balance,
        /// Telegram state, Telegram auth state, then the code co. If one write throws, the rest are
        /// skipped and the error is logged.
        /// </summary>
        private void SendIpcMessage(byte co = 0)
        {
            try
            {
                CommonVariables.IpcSysTray.WriteMessage(new IPCMessage("SetSimStatus", new object[] { sms_connectionStatusBefore }));
                CommonVariables.IpcSysTray.WriteMessage(new IPCMessage("SetWebServiceState", new object[] { ws_connectionStatusBefore }));
                CommonVariables.IpcSysTray.WriteMessage(new IPCMessage("simCharje", new object[] { TotalBalance }));
                CommonVariables.IpcSysTray.WriteMessage(new IPCMessage("TelegramState", new object[] { TelegramCore.Status }));
                CommonVariables.IpcSysTray.WriteMessage(new IPCMessage("AOPAccountSattus", new object[] { TelegramCore.AuthStatus }));
                CommonVariables.IpcSysTray.WriteMessage(new IPCMessage("recivedMessageCount", new object[] { co }));
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
            
        }
        #endregion
        /// <summary>
        /// Disposes only the Telegram component. Errors are logged, not thrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                oTelegramCalbevan.Dispose();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }
        #region Method

        /// <summary>
        /// Disconnects and disposes the modem only if it is connected, and disposes Telegram only
        /// if it is ready. Errors are logged, and the WPF application is shut down in every case.
        /// </summary>
        private void ExitMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (oModemCalbevan != null && oModemCalbevan.IsConnected)
                {
                    oModemCalbevan.Disconnect();
                    oModemCalbevan.Dispose();
                }
                if (oTelegramCalbevan != null &&  oTelegramCalbevan.is_ready)
                {
                    oTelegramCalbevan.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
            System.Windows.Application.Current.Shutdown();
        }

        #region Methods

        /// <summary>
        /// تنظیمات پیامک مجددا بارگذاری و مودم دوباره پیکربندی می شود
        /// </summary>
        public void LoadSettingAndReRunServices()
        {
            try
            {
                Sms.DAL.DataAccess.LoadSmsSetting();
                try
                {
                    oModemCalbevan.ConfigModem(null);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                App.ShowPopupNotify(ex.Message, null, 3);
            }
        }
        #endregion
        #endregion   
    }
}
