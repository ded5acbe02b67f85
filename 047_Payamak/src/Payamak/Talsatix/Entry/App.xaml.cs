/*
 * Runs the WPF client's startup and shutdown and catches unhandled exceptions. OnStartup quits if
 * another matching process is already running or the first argument is not an accepted launch key.
 * Otherwise it builds the SQL connection string, user id and theme from positional arguments and
 * saves them in Settings. It then starts a background version check and the data-access, IPC and
 * tray steps. Both unhandled-exception hooks send errors to RemoveMsg, which logs them, reports
 * them to analytics and shows an error dialog.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using Sms.Common;
using System.Diagnostics;
using System.Threading;
using System.ComponentModel;
using System.Windows.Threading;
using Sms.Design.DialogService;
using Calbevan.Analytics.Classes;
using Calbevan.Communication.IPC;
using Calbevan.Loger;
using Calbevan.UnhandledExceptionHandler;
using GalaSoft.MvvmLight.Threading;
using Sms.DAL;
using Sms.Common.Utilities;

namespace Sms.Design
{
    public partial class App : Application
    {
        private BackgroundWorker bwCheckVersionFile;

        /// <summary>
        /// Static so that the static RemoveMsg can pass it to the error dialog; it stays empty
        /// unless an eighth argument is given.
        /// </summary>
        private static string VersionInfo = "";
        private BindingListener _bindingErrorListener;
        
        
        /// <summary>
        /// Runs before any App instance exists, so DispatcherHelper binds to the startup thread and
        /// later Convert parsing of arguments uses en-US rules.
        /// </summary>
        static App()
        {
            DispatcherHelper.Initialize();
            // Set Language to en-US
            Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
        }
        protected override void OnStartup(StartupEventArgs e)
        {
            var processes = Process.GetProcesses();
            // Counts other processes whose upper-cased name contains the constant, leaving out
            // this process by Id. For example, with two such processes runningCount is 2: no
            // message is shown, but the app still shuts down.
            int runningCount = processes.Where(p => p.ProcessName.ToUpper().Contains(Constants.CallerIdProcessName) && p.Id != Process.GetCurrentProcess().Id).Count();
            if (runningCount > 0)
            {
                if (runningCount == 1)
                {
                    MessageBoxService messageBoxService = new MessageBoxService();
                    messageBoxService.Show("Application has been run");
                }
                Shutdown(0);
                return;
            }

            // The handlers are attached only after the instance check passes, so a process that
            // shuts down early never reports errors.
            AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionHandler;
            DispatcherUnhandledException += OnDispatcherUnhandledException;
            base.OnStartup(e);

            // Expected argument order: launch key, server, database, "true" or a SQL user name,
            // password, user id, theme byte, and an optional version string.
            if (e.Args.Length == 0)
            {
                Shutdown(0);
                return;
            }

            string launchKey = e.Args[0].ToLower();
            if (launchKey != "<launch-key-1>" && launchKey != "<launch-key-2>")
            {
                Shutdown(0);
                return;
            }

            if (e.Args[1] != null && e.Args[2] != null && e.Args[3] != null)
            {
                #region new connection string 
                var sqlBuilder = new SqlConnectionStringBuilder();
                sqlBuilder.DataSource = e.Args[1];
                sqlBuilder.InitialCatalog = e.Args[2];
                // ToLower makes the check case-insensitive, so "True" selects integrated security
                // and the password argument is not used.
                if (e.Args[3].ToLower() == "true")
                {
                    sqlBuilder.IntegratedSecurity = true;
                }
                else
                {
                    sqlBuilder.UserID = e.Args[3];
                    sqlBuilder.Password = e.Args[4];
                }
                #endregion

                // Saved so RemoveMsg can later rebuild this connection string without its
                // password.
                Settings.Default.CurrentConnectionString = sqlBuilder.ToString();
            }

            #region set UserID
            if (e.Args[5] != null)
                Settings.Default.UserId = Convert.ToInt32(e.Args[5]);
            #endregion

            #region set themeColor
            // ApplyTheme picks the dark styles for 0 or 1 and the light styles for any higher
            // byte.
            Settings.Default.ThemeColor = Convert.ToByte(e.Args[6]);
            ApplyTheme(Settings.Default.ThemeColor);
            #endregion

            if (e.Args.Length >= 8 && e.Args[7] != null)
                VersionInfo = e.Args[7].ToString();

            // Set Program Arg

            string[] secondLaunchedArgs = new string[9];

            // RemoveMsg splits the joined string on spaces and reads slot 5 as the user id, so
            // each slot must keep its position. Slot 7 holds the version, which may be empty, and
            // slot 8 is always "false".
            secondLaunchedArgs[0] = e.Args[0];
            secondLaunchedArgs[1] = e.Args[1];
            secondLaunchedArgs[2] = e.Args[2];
            secondLaunchedArgs[3] = e.Args[3];
            secondLaunchedArgs[4] = e.Args[4];   
            secondLaunchedArgs[5] = e.Args[5]; 
            secondLaunchedArgs[6] = e.Args[6];
            secondLaunchedArgs[7] = VersionInfo;
            secondLaunchedArgs[8] = "false";

            Settings.Default.ProgramArgs = string.Join(" ",  secondLaunchedArgs);

            // If analytics setup fails, the error is logged and startup continues.
            try
            {
                Sms.Common.Utilities.GoogleAnalytics.gaCore = new GoogleAnalyticCore("GOOGLE_ANALYTICS_TRACKING_ID", VersionInfo);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }

            bwCheckVersionFile = new BackgroundWorker();

            bwCheckVersionFile.DoWork += new DoWorkEventHandler(bwCheckVersionFile_DoWork);

            // RunWorkerAsync returns at once, so the steps below run while the version check is
            // still running.
            bwCheckVersionFile.RunWorkerAsync();

            Sms.DAL.DataAccess.SetBraketForOldTextMessage();
            CommonFunc.StartIpcClient();
            CommonFunc.ExecuteAgainSmsTrayAndRunIPCPipeLine(0);
            DataAccess.LoadSmsSetting();
            CommonFunc.WriteToSystemTray(new IPCMessage("AppStarted", new object[0]));
        }
        /// <summary>
        /// Stops the tray process started during startup before the application exits.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            CommonFunc.KillSmsTray();
            base.OnExit(e);
        }
        private void ApplyTheme(byte themeColor)
        {
            Uri uri;
            bool Value = themeColor <= 1;
            Uri uri2;
            if (Value)
            {
                uri = new Uri("Styles/DarkColor/Generic.xaml", UriKind.RelativeOrAbsolute);
                uri2 = new Uri("Colors/DarkRed.xaml", UriKind.RelativeOrAbsolute);
            }
            else
            {
                uri = new Uri("Styles/LightColor/Generic.xaml", UriKind.RelativeOrAbsolute);
                uri2 = new Uri("Colors/LightRed.xaml", UriKind.RelativeOrAbsolute);
            }
            // Assumes the merged dictionaries declared in XAML have the style dictionary in slot 0
            // and the color dictionary in slot 1. Changing Source reloads that slot.
            Application.Current.Resources.MergedDictionaries[0].Source = uri;
            Application.Current.Resources.MergedDictionaries[1].Source = uri2;
        }
        private void bwCheckVersionFile_DoWork(object sender, DoWorkEventArgs e)
        {


            try
            {
                // Takes the folder of the executable by cutting at the last backslash, then starts
                // the version-info program with the product version as its argument. Errors are
                // logged and not rethrown.
                string AppPath = System.Windows.Forms.Application.ExecutablePath.Substring(0, System.Windows.Forms.Application.ExecutablePath.LastIndexOf(@"\"));
                string sourceMasterCD = AppPath + Constants.ReadVersionInfoFile;
                Process.Start(sourceMasterCD, System.Windows.Forms.Application.ProductVersion);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }
        /// <summary>
        /// Returns true once the dialog has been shown, or false if reporting itself fails. The
        /// dispatcher handler uses this value to decide whether the exception counts as handled.
        /// </summary>
        private static bool RemoveMsg(object dataObject)
        {
            try
            {
                // Uses the inner exception when there is one, looking only one level deep.
                var error = (Exception)(((Exception)dataObject).InnerException ?? dataObject);
                Log.Instance.WriteNew(LogMesssageType.Error, error);

                try
                {
                    // The analytics screen key is "Source:MethodName". Analytics errors are
                    // swallowed so the dialog still appears.
                    var errorMessage = error.Source;
                    if (error.TargetSite != null)
                        errorMessage = errorMessage + ":" + error.TargetSite.Name;

                    var screen = GoogleAnalytics.gaCore.GetScreen(errorMessage);
                    if (screen != null)
                        screen.HitException((Exception)dataObject, 0);
                }
                catch { }


                var arges = Settings.Default.ProgramArgs.Split(' ');
                var reportConnection = new SqlConnectionStringBuilder(Settings.Default.CurrentConnectionString);
                // The password is removed before the connection string goes into the error report.
                reportConnection.Remove("Password");
                var msgbox = ErrorMessageBox.Create(enumProductType.Pashiz2, VersionInfo, System.Windows.Forms.Application.ProductVersion.Substring(0, 3), reportConnection.ToString(), arges[5], "Payamak");
                msgbox.Show("Unhandled Exception Occured", error.Message + "\r\n\r\n" + error.StackTrace, error.GetType().ToString());

                return true;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                return false;
            }
        }
        /// <summary>
        /// An AppDomain handler cannot mark the exception as handled, so RemoveMsg's return value
        /// is ignored here. Objects that are not Exceptions are skipped.
        /// </summary>
        private void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = args.ExceptionObject as Exception;
            if (e != null)
            {
                RemoveMsg(e);
            }
        }
        void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs args)
        {
            Exception e = args.Exception;
            if (e != null)
            {
                // True lets the application keep running after the dialog; false lets WPF treat
                // the exception as unhandled.
                args.Handled = RemoveMsg(args.Exception);
            }
        }
    }

}
