namespace Sms.Tray
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.IO.Pipes;
    using System.Threading;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Threading;

    using Calbevan.Communication;
    using Calbevan.Communication.IPC;
    using Calbevan.Loger;
    using Calbevan.Telegram.Core;
    using Calbevan.UnhandledExceptionHandler;

    using Microsoft.Win32;

    using Sms.Common;
    using Sms.DAL;
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public class App : System.Windows.Application
    {
        private static string startupTag = "";
        public static Window1 notificationWin;
        private static SmsSystemTray systemTray;
        private bool _contentLoaded;

        public static void ShowPopupNotify(string BalloonTipText, ImageSource Img = null, double ShowTime = 3)
        {
            (Application.Current).Dispatcher.BeginInvoke((Action)(() => notificationWin.AddMessage(BalloonTipText, Img, ShowTime)), (new object[] { }));
        }

        /// <summary>
        /// اجرا وقتى برنامه اجرا شد
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStartup(StartupEventArgs e)
        {
            byte programMode;
            notificationWin = new Window1();
            AppDomain.CurrentDomain.UnhandledException += OnDomainUnhandledException;
            DispatcherUnhandledException += OnDispatcherUnhandledException;
            Sms.Common.CommonVariables.IpcSysTray = new IPCPipeLineServer(ResourceLookup.StringTable.aUO1ZkuFNR(0), PipeDirection.InOut, 1);
            try
            {
                Sms.Common.CommonVariables.IpcSysTray.Connect();
                Sms.Common.CommonVariables.IpcSysTray.OnMessageResive += OnIpcMessageReceived;
            }
            catch (Exception _message)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, new object[] { _message });
            }
            base.OnStartup(e);

            programMode = 0;
            if (e.Args.Length != 0)
            {
                if (e.Args[0].ToLower() != ResourceLookup.StringTable.aUO1ZkuFNR(26)
                    && e.Args[0].ToLower() != ResourceLookup.StringTable.aUO1ZkuFNR(48))
                {
                    return;
                }

                if (e.Args[1] != null && e.Args[2] != null && e.Args[3] != null)
                {
                    SqlConnectionStringBuilder sqlConnectionStringBuilder = new SqlConnectionStringBuilder();
                    sqlConnectionStringBuilder.DataSource = e.Args[1];
                    sqlConnectionStringBuilder.InitialCatalog = e.Args[2];
                    if (e.Args[3].ToLower() == ResourceLookup.StringTable.aUO1ZkuFNR(68))
                    {
                        sqlConnectionStringBuilder.IntegratedSecurity = true;
                        Settings.Default.FactPrintArguman = e.Args[1] + ResourceLookup.StringTable.aUO1ZkuFNR(86) + e.Args[2] + ResourceLookup.StringTable.aUO1ZkuFNR(86) + e.Args[3];
                    }
                    else
                    {
                        sqlConnectionStringBuilder.UserID = e.Args[3];
                        sqlConnectionStringBuilder.Password = e.Args[4];
                        Settings.Default.FactPrintArguman = e.Args[1] + ResourceLookup.StringTable.aUO1ZkuFNR(86) + e.Args[2] + ResourceLookup.StringTable.aUO1ZkuFNR(86) + e.Args[3] + ResourceLookup.StringTable.aUO1ZkuFNR(86) + e.Args[4];
                    }
                    Settings.Default.CurrentConnectionString = sqlConnectionStringBuilder.ToString();
                    Settings.Default.Save();
                }

                if (e.Args[5] != null)
                {
                    Settings.Default.UserId = Convert.ToInt32(e.Args[5]);
                }

                ApplyResourceDictionary(Convert.ToByte(e.Args[6]));

                if (e.Args.Length >= 8 && e.Args[7] != null)
                {
                    startupTag = e.Args[7].ToString();
                }

                if (e.Args.Length >= 9 && e.Args[8] != null)
                {
                    programMode = Convert.ToByte(e.Args[8]);
                }
            }

            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(ResourceLookup.StringTable.aUO1ZkuFNR(92), true);
            registryKey.SetValue(ResourceLookup.StringTable.aUO1ZkuFNR(186), System.Windows.Forms.Application.ExecutablePath.ToString());

            try
            {
                systemTray = new SmsSystemTray(programMode);
                systemTray.Run();
            }
            catch (Exception _message)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, new object[] { _message });
            }
        }

        /// <summary>
        /// مدیریت پیام های ارسال شده به سرویس
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="msg"></param>
        private void OnIpcMessageReceived(object sender, EventArgIPCMessage msg)
        {
            string message = msg.Message.Message;
            if (message == null)
            {
                return;
            }

            if (message == ResourceLookup.StringTable.aUO1ZkuFNR(352))
            {
                ApplyResourceDictionary((byte)((List<object>)msg.Message.Arguments)[0]);
            }
            else if (message == ResourceLookup.StringTable.aUO1ZkuFNR(216))
            {
                bool ssnM = (bool)((List<object>)msg.Message.Arguments)[1];
                string phoneNumber = ((List<object>)msg.Message.Arguments)[0].ToString();
                TelegramCore.SendAuthPhoneNumber(phoneNumber, ssnM);
            }
            else if (message == ResourceLookup.StringTable.aUO1ZkuFNR(252))
            {
                string code = ((List<object>)msg.Message.Arguments)[0].ToString();
                TelegramCore.SendAuthCode(code);
            }
            else if (message == ResourceLookup.StringTable.aUO1ZkuFNR(286))
            {
                string password = ((List<object>)msg.Message.Arguments)[0].ToString();
                TelegramCore.SendAuthPassword(password);
            }
            else if (message == ResourceLookup.StringTable.aUO1ZkuFNR(320))
            {
                TelegramCore.LogOut();
            }
            else if (message == ResourceLookup.StringTable.aUO1ZkuFNR(394))
            {
                DataAccess.LoadSmsSetting();
                systemTray.LoadSettingAndReRunServices();
            }
            else if (message == ResourceLookup.StringTable.aUO1ZkuFNR(374))
            {
                var shutdownThread = new Thread(new ThreadStart(RequestShutdown));
                shutdownThread.Start();
            }
        }

        private void ApplyResourceDictionary(byte mode)
        {
            Uri source;
            if (mode <= 1)
            {
                source = new Uri(ResourceLookup.StringTable.aUO1ZkuFNR(424), UriKind.RelativeOrAbsolute);
            }
            else
            {
                source = new Uri(ResourceLookup.StringTable.aUO1ZkuFNR(500), UriKind.RelativeOrAbsolute);
            }
            Application.Current.Resources.MergedDictionaries[0].Source = source;
        }

        void RequestShutdown()
        {
            Dispatcher.BeginInvoke((Action)(() => ShutdownApp()), (new object[] { }));
        }

        void ShutdownApp()
        {
            Shutdown();
        }

        /// <summary>
        /// بروز هرنوع خطا در برنامه در صورت گزارش سوال بشود آیا میخواهید ارسال شود؟
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void
        OnDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception exception = e.ExceptionObject as Exception;
            if (exception != null)
            {
                HandleException(exception);
            }
        }

        private static bool HandleException(object ExceptionObject)
        {
            Exception exception = (Exception)(((Exception)ExceptionObject).InnerException ?? ExceptionObject);
            ErrorMessageBox errorMessageBox = ErrorMessageBox.Create(
                Calbevan.UnhandledExceptionHandler.enumProductType.SmsCenter,
                startupTag,
                System.Windows.Forms.Application.ProductVersion.Substring(0, 3),
                Settings.Default.CurrentConnectionString,
                Settings.Default.UserId.ToString(),
                ResourceLookup.StringTable.aUO1ZkuFNR(568));
            errorMessageBox.Show(
                ResourceLookup.StringTable.aUO1ZkuFNR(600),
                exception.Message + ResourceLookup.StringTable.aUO1ZkuFNR(656) + exception.StackTrace,
                exception.GetType().ToString());
            return true;
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            if (e.Exception != null)
            {
                e.Handled = HandleException(e.Exception);
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceLookup.StringTable.aUO1ZkuFNR(674), System.UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }

        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.STAThreadAttribute()]
        public static void Main()
        {
            App app = new Sms.Tray.App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
