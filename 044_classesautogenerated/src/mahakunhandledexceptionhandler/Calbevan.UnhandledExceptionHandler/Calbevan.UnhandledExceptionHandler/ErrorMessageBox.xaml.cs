/*
 * A modal WPF window that records an unhandled error and offers ways to report it. Create sets up
 * one shared instance with connection, user, package, version and an optional backup folder, and
 * Show fills in the caption, message and error type, then blocks in ShowDialog. On load, the
 * window reads the SQL Server machine name and takes the database name from the connection string.
 * It then builds a ticket number, captures the screen and inserts a SoftwareErrorLog row, keeping
 * that row's identity. The buttons back up the database, open a support page, or upload the error
 * and screenshot, write back the returned tracking number and end the process.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using Calbevan.Loger;

namespace Calbevan.UnhandledExceptionHandler
{
    public partial class ErrorMessageBox
    {
        #region PrivateFields

        /// <summary>
        /// The shared window returned by Create; the Closed handler resets it to null so the next
        /// Create builds a new window.
        /// </summary>
        private static ErrorMessageBox _instance;
        /// <summary>
        /// _ticketNo is built in Window_Loaded and is the base file name for both the screenshot
        /// PNG and the database backup.
        /// </summary>
        private string _connectionString = "<connection-string>", _ticketNo = "", _machineCode = "";
        private string _softwareUserID = "", _softwarePackageNo = "", _softwareTitle = "", _databaseName = "";
        /// <summary>
        /// Stays -1 until Window_Loaded inserts the log row; btnSendErr_Click uses it to find that
        /// row for the tracking-number update.
        /// </summary>
        private long _ticketRowId = -1;
        private byte[] _screenshot;
        /// <summary>
        /// _currentPath is set by Create only for a non-default backup folder, then replaced by the
        /// normalised result of GetBackupPath on load.
        /// </summary>
        private string _errorType = "", _currentPath = "";
        private enumProductType _productType;

        #endregion

        #region Constructor & ElementEvents

        private ErrorMessageBox()
        {
            ApplyTheme(this);
            InitializeComponent();
            // Clearing the static field here means a closed window is never handed out again by
            // Create.
            Closed += (o, args) => { _instance = null; };
        }

        /// <summary>
        /// Runs once the dialog opens, after Show has set the message and _errorType. Any failure
        /// before the insert jumps to the outer catch, so no row is written and _ticketRowId stays
        /// -1. Example ticket: database "Shop", Persian date 1402/05/07, 9:05, machine "SRV" gives
        /// "Shop-1402-05-07-9-5-SRV"; hour and minute are not zero-padded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            const string insertValues =
                    "@ErrorMessage, @ErrorType, @Comment, @OccurrenceDate, @Screenshot, @CompanyName, @UserID";
            var conn = new SqlConnection(_connectionString);
            var cmd = new SqlCommand();
            try
            {
            cmd.CommandText = "SELECT SERVERPROPERTY('MachineName')";
            cmd.CommandType = CommandType.Text;
            cmd.Connection = conn;
            // The same connection is opened and closed around each command so it can be reused for
            // the insert below.
            if (conn.State == ConnectionState.Closed) conn.Open();
            _machineCode = cmd.ExecuteScalar().ToString();
            if (conn.State == ConnectionState.Open) conn.Close();
            _databaseName = GetDatabaseName();
            _currentPath = GetBackupPath();
            _ticketNo = _databaseName + "-" + MiladiToShamsi(DateTime.Now).Replace('/', '-') + "-" +
                        DateTime.Now.Hour + "-" + DateTime.Now.Minute + "-" + _machineCode;
            //فعال کردن اسکرین شات
            try
            {
                // The size comes from the primary screen's working area, copied from origin 0,0,
                // so only that region of the primary display is captured.
                var bmp = new Bitmap(Screen.PrimaryScreen.WorkingArea.Width,
                    Screen.PrimaryScreen.WorkingArea.Height);
                var gfx = Graphics.FromImage(bmp);
                gfx.CopyFromScreen(0, 0, 0, 0, bmp.Size);
                using (var stream = new MemoryStream())
                {
                    bmp.Save(stream, ImageFormat.Png);
                    _screenshot = stream.ToArray();
                }
                // The PNG is also written into the backup folder; a failure here is only logged,
                // and _screenshot has already been set.
                bmp.Save(_currentPath + _ticketNo + ".png");
            }
            catch (Exception exc)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, exc);
            }
            // USE cannot take a parameter, so the database name is bracket-quoted with ] doubled;
            // SCOPE_IDENTITY returns the new row's id for later updates.
            cmd.CommandText = "USE [" + _databaseName.Replace("]", "]]") + $@"]; INSERT INTO SoftwareErrorLog (ErrorMessage,ErrorType,Comment,OccurrenceDate,Screenshot,CompanyName,UserID) VALUES ({insertValues}); SELECT SCOPE_IDENTITY();";
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@ErrorMessage", ErrorMessage);
            cmd.Parameters.AddWithValue("@ErrorType", _errorType);
            cmd.Parameters.AddWithValue("@Comment", "");
            // Same date as the ticket, with the time after a slash, e.g. "1402-05-07/9-5".
            cmd.Parameters.AddWithValue("@OccurrenceDate", MiladiToShamsi(DateTime.Now).Replace('/', '-') + "/" + DateTime.Now.Hour + "-" + DateTime.Now.Minute);
            if (_screenshot != null)
                cmd.Parameters.AddWithValue("@Screenshot", _screenshot);
            cmd.Parameters.AddWithValue("@CompanyName", _machineCode);
            cmd.Parameters.AddWithValue("@UserID", _softwareUserID);
            cmd.Connection = conn;
            if (conn.State == ConnectionState.Closed) conn.Open();
            _ticketRowId = Convert.ToInt64(cmd.ExecuteScalar());
            if (conn.State == ConnectionState.Open) conn.Close();
            conn.Dispose();
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, exception);
            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }

        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Only opens the support page through the shell; no error data is passed to it.
        /// </summary>
        private void btnSendTicket_OnClick(object sender, RoutedEventArgs e)
        {
            Process.Start(new ProcessStartInfo("http://support.example/onlineComplaint/"));
        }

        /// <summary>
        /// Writes a full backup to the ticket-named .bak file. It does nothing when the database
        /// name or folder is unknown, or when that file already exists, so repeated clicks do not
        /// overwrite it. BACKUP DATABASE accepts variables for both the name and the disk path,
        /// which is why they are parameters here.
        /// </summary>
        private void btnBackup_Click(object sender, RoutedEventArgs e)
        {
            var conn = new SqlConnection(_connectionString);
            var cmd = new SqlCommand();
            try
            {
                if (_databaseName == "") return;
                if (_currentPath == "") return;
                if (File.Exists(_currentPath + _ticketNo + ".bak")) return;

                cmd.CommandText = "BACKUP DATABASE @DatabaseName TO DISK = @BackupFile";
                cmd.Parameters.AddWithValue("@DatabaseName", _databaseName);
                cmd.Parameters.AddWithValue("@BackupFile", _currentPath + _ticketNo + ".bak");
                cmd.CommandType = CommandType.Text;
                cmd.Connection = conn;
                conn.Open();
                cmd.ExecuteNonQuery();
                conn.Close();
                conn.Dispose();
            }
            catch (SqlException sqlEx)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, sqlEx);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }

        #endregion

        #region PublicProperties

        /// <summary>
        /// The getter adds a fixed prefix to the label text, so reading back does not return the
        /// value that was set.
        /// </summary>
        public string HeaderCaption
        {
            get { return string.Format("گزارش نا موفقیت {0} ", lblTitle.Content); }
            set { lblTitle.Content = value; }
        }

        /// <summary>
        /// As with HeaderCaption, the prefixed text is what gets stored in the log row and
        /// uploaded.
        /// </summary>
        public string ErrorMessage
        {
            get { return string.Format("گزارش نا موفقیت {0} ", txtMessage.Text); }
            set { txtMessage.Text = value; }
        }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Returns the existing window if there is one. Passing the default backup-path literal
        /// means no folder was given, and _currentPath is left as it was.
        /// </summary>
        public static ErrorMessageBox Create(enumProductType pProductType, string pPackageNo,
            string pProductVersion, string pConnectionString, string pUserId,
            string pBackupPath = @"~\Mahak\Backup")
        {
            if (_instance == null) _instance = new ErrorMessageBox();
            _instance._softwareUserID = pUserId;

            var isRoot = pBackupPath != @"~\Mahak\Backup";
            _instance._productType = pProductType;

            _instance._connectionString = pConnectionString;

            if (isRoot)
                _instance._currentPath = pBackupPath;

            _instance._softwarePackageNo = pPackageNo;

            // Pads with spaces, then keeps exactly five characters: "3.2" becomes "3.2  " and
            // "10.4.1" becomes "10.4.".
            _instance._softwareTitle = (pProductVersion + "     ").Substring(0, 5);

            return _instance;
        }

        /// <summary>
        /// The fields are set before ShowDialog so that Window_Loaded sees them; the call blocks
        /// until the window closes.
        /// </summary>
        public void Show(string pHeaderCaption, string pErrorMessage, string pErrorType)
        {
            HeaderCaption = pHeaderCaption;
            ErrorMessage = pErrorMessage;
            Topmost = true;
            _errorType = pErrorType;
            txtCustomerComment.Focus();
            ShowDialog();
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Falls back to a fixed subfolder beside the executable, creating it if needed, when no
        /// folder was given or it does not exist. A given folder gets a trailing backslash added so
        /// file names can be appended directly.
        /// </summary>
        private string GetBackupPath()
        {
            var path = "";
            if (_currentPath == "" || !Directory.Exists(_currentPath))
            {
                path = System.Windows.Forms.Application.ExecutablePath.Substring(0,
                    System.Windows.Forms.Application.ExecutablePath.LastIndexOf(@"\", StringComparison.Ordinal));
                try
                {
                    path = Path.Combine(path, "(TempTitle)");
                    path = Path.GetFullPath(path) + @"\";
                }
                catch (Exception exception)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, exception);
                }
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                return path;
            }

            path = _currentPath;
            if (!path.EndsWith(@"\"))
                path = path + @"\";
            return path;
        }
        /// <summary>
        /// Finds "dbfiles" case-insensitively, takes the last '=' before it, and returns the
        /// trimmed text between that '=' and the case-sensitive folder marker. If the marker's case
        /// differs, IndexOf gives -1 and Substring throws, which is logged, and "" is returned.
        /// </summary>
        private string GetDatabaseName()
        {
            var indexOfTempSql = _connectionString.ToLower().IndexOf(@"dbfiles");
            if (indexOfTempSql < 0)
                return "";
            try
            {
                var indexOfStart = _connectionString.LastIndexOf("=", indexOfTempSql, StringComparison.Ordinal);
                return _connectionString.Substring(indexOfStart + 1,
                    _connectionString.IndexOf(@"\Mahak\DbFiles", indexOfStart + 1, StringComparison.Ordinal) - indexOfStart - 1).Trim();
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, exception);
                return "";
            }
        }
        #endregion
        #region CompanyEvents

        /// <summary>
        /// Posts a multipart form with a "params" text part and a "files" part named FirstFile
        /// holding the screenshot. Caption and message are UTF-8 then Base64 encoded, and the
        /// customer comment travels inside the message as SYSID. A non-success status returns
        /// without exiting.
        /// </summary>
        private async void btnSendErr_Click(object sender, RoutedEventArgs e)
        {
            var err = "";
            try
            {
                var title = Encoding.UTF8.GetBytes(HeaderCaption);
                var serverTitle = Convert.ToBase64String(title);

                var message = Encoding.UTF8.GetBytes("GetLockAppMessage&ERROR=" + ErrorMessage + "&SYSID=" + txtCustomerComment.Text);
                var serverMessage = Convert.ToBase64String(message);

                var dataToSend = $"ServerProductType={(int)_productType}" +
                                 $"&ServerProductVersion={_softwareTitle}" +
                                 $"&ServerTitle={serverTitle}" +
                                 "&ServerOsVersion=nullOs" +
                                 $"&ServerPackageNo={_softwarePackageNo}" +
                                 $"&ServerError={serverMessage}";

                var c = new StringContent(dataToSend);
                var d = new ByteArrayContent(_screenshot ?? new byte[0]);
                using (var httpClient = new HttpClient())
                {
                    using (var formData = new MultipartFormDataContent())
                    {
                        formData.Add(c, "params");
                        formData.Add(d, "files", "FirstFile");
                        HttpResponseMessage response;
                        response = await httpClient.PostAsync("https://update.example/Controller/UpdateSoftware.ashx", formData);
                        if (!response.IsSuccessStatusCode)
                            return;
                        var result = await response.Content.ReadAsStringAsync();
                        var indexOfTracking = result.ToLower().IndexOf("trackingno");
                        if (indexOfTracking > 0)
                        {
                            // Skips the 10 letters plus two more characters, then keeps the first
                            // run of digits. Example: {"TrackingNo":4521} matches at 2,
                            // Substring(14) gives "4521}", and the result is "4521".
                            result = result.Substring(indexOfTracking + 12);
                            err = new string(result.SkipWhile(ch => !char.IsDigit(ch)).TakeWhile(char.IsDigit).ToArray());
                        }
                    }
                }

                using (var conn = new SqlConnection(_connectionString))
                {
                    try
                    {
                        // When no tracking number was found, err is "", so the conversion throws
                        // and only a log entry is written.
                        var i = Convert.ToInt32(err);
                        if (i > 0)
                        {
                            var cmd = new SqlCommand();
                            cmd.CommandText = "USE [" + _databaseName.Replace("]", "]]") + "]; UPDATE SoftwareErrorLog SET IsSend=1,TrackingNo=@TrackingNo WHERE SoftwareErrorLogID=@SoftwareErrorLogID";
                            cmd.Parameters.AddWithValue("@TrackingNo", err);
                            cmd.Parameters.AddWithValue("@SoftwareErrorLogID", _ticketRowId);
                            cmd.CommandType = CommandType.Text;
                            cmd.Connection = conn;
                            if (conn.State == ConnectionState.Closed) conn.Open();
                            _ticketRowId = Convert.ToInt64(cmd.ExecuteScalar());
                            if (conn.State == ConnectionState.Open) conn.Close();
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.Instance.WriteNew(LogMesssageType.Error, exception);
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, exception);
            }
            // Terminates the whole application after a successful HTTP response, whether or not
            // the database update worked.
            Environment.Exit(0);
        }

     #endregion

        #region MethodsDate
        /// <summary>
        /// Returns the Persian-calendar date as zero-padded "yyyy/MM/dd", e.g. "1402/05/07";
        /// callers swap '/' for '-' when building file names.
        /// </summary>
        public static string MiladiToShamsi(DateTime date)
        {
            int Year, Month, Day;
            var pc = new PersianCalendar();
            var s = new StringBuilder();
            Year = pc.GetYear(date);
            s.Append(Year.ToString("0000") + "/");
            Month = pc.GetMonth(date);
            s.Append(Month.ToString("00") + "/");
            Day = pc.GetDayOfMonth(date);
            s.Append(Day.ToString("00"));
            return s.ToString();
        }
        #endregion
    }

}
