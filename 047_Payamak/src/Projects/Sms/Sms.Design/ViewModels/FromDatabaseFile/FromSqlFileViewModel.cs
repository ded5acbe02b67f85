/*
 * Lets the user run a query against a SQL Server database over OLE DB, shows the result table, and
 * passes the values of one chosen column as mobile numbers to the send-message screen. The
 * connection-type selection switches between integrated and SQL login and clears the credential
 * fields. LoadCommand runs GetData, which fills DataList, rebuilds ColumnList and sets
 * SelColumnList to the first column. ImportCommand reads DataList using SelColumnList as a column
 * ordinal, so a successful load has to come before an import. Load errors are logged and shown in
 * a message box instead of being thrown.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Common;
using Sms.DAL;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Windows;
using Calbevan.Loger;

namespace Sms.Design.ViewModels.FromDatabaseFile
{
    using Views = Sms.Design.NavigationService.Views;
    public class FromSqlFileViewModel : ViewModelBase
    {
        #region fields

        private readonly FrameNavigationService _navigationService;
        private readonly IMessageBoxService _messageBoxService;

        #endregion

        #region prop


        /// <summary>
        /// Adds two connection modes with Tag 0 for Windows and 1 for SQL, both labelled from
        /// application resources. It starts in SQL mode by writing the backing fields directly, so
        /// no change notification is raised and the credentials are not cleared at construction.
        /// </summary>
        public FromSqlFileViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {
            ConnectionTypeList = new System.Collections.ObjectModel.ObservableCollection<ListItem>();
            ConnectionTypeList.Add(new ListItem() { Content = Application.Current.FindResource("V_ConnectionTypeModeWindow").ToString(), Tag = 0 });
            ConnectionTypeList.Add(new ListItem() { Content = Application.Current.FindResource("V_ConnectionTypeModeSQL").ToString(), Tag = 1 });
            _navigationService = navigationService;
            _selConnectionTypeList = 1;
            _sqlConType = true;
            _messageBoxService = messageBoxService;
        }

        private System.Collections.ObjectModel.ObservableCollection<ListItem> connectionTypeList;
        public System.Collections.ObjectModel.ObservableCollection<ListItem> ConnectionTypeList
        {
            get { return connectionTypeList; }
            set { connectionTypeList = value; RaisePropertyChanged("ConnectionTypeList"); }
        }

        /// <summary>
        /// Holds the selected mode value, which is read through Convert.ToBoolean. A numeric 0
        /// gives false, meaning integrated security, and a numeric 1 gives true, meaning SQL login.
        /// </summary>
        private object _selConnectionTypeList;
        public object SelConnectionTypeList
        {
            /*0 - windows
             1 - sql */
            get { return _selConnectionTypeList; }
            set
            {
                _selConnectionTypeList = value;
                SqlConType = Convert.ToBoolean(_selConnectionTypeList);
                // Clears the credentials on every assignment, even when the same mode is picked
                // again. The chain sets UserName to empty and then gives Password that same value.
                Password = UserName = string.Empty;
                RaisePropertyChanged("SelConnectionTypeList");
            }
        }

        private bool _sqlConType;

        public bool SqlConType
        {
            get
            {
                return _sqlConType;
            }
            set
            {
                // Notifies only on a real change, but it stores the value in either case.
                var isChange = _sqlConType != value;
                _sqlConType = value;
                if (isChange)
                    RaisePropertyChanged("SqlConType");

            }
        }

        private string _serverName;

        public string ServerName
        {
            get
            {
                return _serverName;
            }
            set
            {
                bool change = _serverName != value;
                if (!change)
                    return;
                _serverName = value;
                RaisePropertyChanged("ServerName");
            }
        }

        private string _databaseName;

        public string DatabaseName
        {
            get
            {
                return _databaseName;
            }
            set
            {
                bool change = _databaseName != value;
                if (!change)
                    return;
                _databaseName = value;
                RaisePropertyChanged("DatabaseName");
            }
        }

        private string _userName;

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                bool change = _userName != value;
                if (!change)
                    return;
                _userName = value;
                RaisePropertyChanged("UserName");
            }
        }

        private string _password;

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                // Unlike the other text setters, this one stores the value before the change
                // check. Only the notification is skipped when nothing changed.
                bool change = _password != value;
                _password = value;
                if (!change)
                    return;
                RaisePropertyChanged("Password");
            }
        }

        private string _query;

        public string Query
        {
            get
            {
                return _query;
            }
            set
            {
                bool change = _query != value;
                if (!change)
                    return;
                _query = value;
                RaisePropertyChanged("Query");
            }
        }

        /// <summary>
        /// Raises a notification on every set, including null, so clearing it in GetData empties
        /// the bound grid before a reload.
        /// </summary>
        private DataTable _dataList;

        public DataTable DataList
        {
            get
            {
                return _dataList;
            }
            set
            {
                _dataList = value;
                RaisePropertyChanged("DataList");
            }
        }

        /// <summary>
        /// Built in GetData from the loaded table's columns. Each item carries the column name as
        /// Content and its ordinal as Tag.
        /// </summary>
        private System.Collections.Generic.List<ListItem> _columnList;

        public System.Collections.Generic.List<ListItem> ColumnList
        {
            get
            {
                return _columnList;
            }
            set
            {
                _columnList = value;
                RaisePropertyChanged("ColumnList");
            }
        }

        /// <summary>
        /// Treated as a column ordinal: ImportCommandExecute converts it with Convert.ToInt32 to
        /// index each row's ItemArray.
        /// </summary>
        private object _selColumnList;

        public object SelColumnList
        {
            get
            {
                return _selColumnList;
            }
            set
            {
                _selColumnList = value;
                RaisePropertyChanged("SelColumnList");
            }
        }
        #endregion

        #region Command

        private RelayCommand _LoadCommand;
        public RelayCommand LoadCommand
        {
            get
            {
                return _LoadCommand ??
                       (_LoadCommand = new RelayCommand(LoadCommandExecute, LoadCommandCanExecute));
            }
        }

        /// <summary>
        /// Returns false until a mode is selected. In SQL mode, server, database, user name,
        /// password and query must all be non-empty. In Windows mode, only server, database and
        /// query are required, because integrated security needs no credentials.
        /// </summary>
        private bool LoadCommandCanExecute()
        {
            if (SelConnectionTypeList == null)
                return false;
            if (SqlConType == true)
            {
                if (ServerName == null || ServerName == string.Empty
                    || DatabaseName == null || DatabaseName == string.Empty
                    || UserName == null || UserName == string.Empty
                    || Password == null || Password == string.Empty
                    || Query == null || Query == string.Empty)
                    return false;
                else
                    return true;
            }
            else
            {
                if (ServerName == null || ServerName == string.Empty
                    || DatabaseName == null || DatabaseName == string.Empty
                    || Query == null || Query == string.Empty)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Runs the query and exposes its first result table plus a column list for picking the
        /// number column.
        /// </summary>
        public void GetData()
        {
            try
            {
                DataList = null;
                var tmp = "";
                // For example, Windows mode with server "srv" and database "db" gives
                // "Provider=SQLOLEDB;Data Source=srv;Initial Catalog=db;Trusted_Connection=Yes".
                // SQL mode with user "u" and password "p" gives the same prefix followed by
                // "UID=u;PWD=p;".
                var conType = (Convert.ToBoolean(SelConnectionTypeList) == false ? "Trusted_Connection=Yes" : string.Concat("UID=", UserName, ";PWD=", Password, ";"));
                tmp = string.Concat("Provider=SQLOLEDB;Data Source=", ServerName, ";Initial Catalog=", DatabaseName, ";", conType);
                DataSet ds = new DataSet();
                // The using blocks dispose the connection and the command even when Fill throws.
                // Fill loads every result set into ds, each as its own table.
                using (OleDbConnection cnn = new OleDbConnection(tmp))
                using (OleDbCommand cmd = new OleDbCommand(Query, cnn))
                {
                    var da = new OleDbDataAdapter(cmd);
                    cnn.Open();
                    da.Fill(ds);
                    cnn.Close();
                }

                // Only the first table is used, so any further result sets from a multi-statement
                // query are ignored.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0] != null)
                {
                    DataList = (DataTable)ds.Tables[0];
                    // Filled on the backing field to avoid a notification per column. It is then
                    // copied into a new list assigned to ColumnList, which raises a single change
                    // for the binding.
                    _columnList = new System.Collections.Generic.List<ListItem>();
                    foreach (DataColumn column in DataList.Columns)
                    {
                        ListItem l = new ListItem() { Content = column.ColumnName, Tag = column.Ordinal };
                        _columnList.Add(l);
                    }

                    if (_columnList != null)
                    {
                        ColumnList = new System.Collections.Generic.List<ListItem>(_columnList);
                        // Preselects the first column by ordinal, stored as an int and not as a
                        // ListItem.
                        SelColumnList = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and shown but not rethrown. DataList stays null after a
                // failed load.
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                _messageBoxService.Show(ex.Message, Application.Current.FindResource("V_ErrorToast").ToString(), GenericMessageBoxButton.Ok);
            }
        }

        private void LoadCommandExecute()
        {
            GetData();
        }

        private RelayCommand _ImportCommand;
        public RelayCommand ImportCommand
        {
            get
            {
                return _ImportCommand ??
                       (_ImportCommand = new RelayCommand(ImportCommandExecute, ImportCommandCanExecute));
            }
        }
        /// <summary>
        /// Applies the same field rules as LoadCommandCanExecute and also requires a selected
        /// column. SelColumnList is set only by a successful GetData, so this stays false until
        /// data has loaded.
        /// </summary>
        private bool ImportCommandCanExecute()
        {
            if (SelConnectionTypeList == null)
                return false;
            if (SqlConType == true)
            {
                if (ServerName == null || ServerName == string.Empty
                    || DatabaseName == null || DatabaseName == string.Empty
                    || UserName == null || UserName == string.Empty
                    || Password == null || Password == string.Empty
                    || Query == null || Query == string.Empty
                    || SelColumnList == null)
                    return false;
                else
                    return true;
            }
            else
            {
                if (ServerName == null || ServerName == string.Empty
                    || DatabaseName == null || DatabaseName == string.Empty
                    || Query == null || Query == string.Empty
                    || SelColumnList == null)
                    return false;
                else
                    return true;
            }
        }

        private void ImportCommandExecute()
        {
            // Keeps rows whose selected cell is non-null and whose text passes
            // CommonFunc.IsNumber. A leading "0" is added when the text does not already start
            // with one. For example, "9123456789" becomes "09123456789", while "09123456789" is
            // kept as is. Each Person gets Code -1 and an empty FullName.
            var list = DataList.Rows.OfType<DataRow>().Where(e => e.ItemArray[Convert.ToInt32(SelColumnList)] != null && CommonFunc.IsNumber(e.ItemArray[Convert.ToInt32(SelColumnList)].ToString())).Select(e => new Person()
            {
                Code = -1,
                Mobile = (e.ItemArray[Convert.ToInt32(SelColumnList)].ToString().Substring(0, 1) != "0" ? "0" : "") + e.ItemArray[Convert.ToInt32(SelColumnList)].ToString(),
                FullName = ""
            }).ToList();
            // Only the first converted number goes through ValidMobileNumber. An empty list, or an
            // invalid first entry, leads to the notification below.
            if (list.Count > 0 && CommonFunc.ValidMobileNumber(list[0].Mobile))
            {
                // The three counters are passed by reference as ClearAndAddNumberRange requires,
                // and their values are not read afterwards. The list goes to the
                // ShowNumberViewModel reached through the "Locator" resource. Navigation to the
                // SendMessage view in the "MainWindow" frame then follows.
                int im = 0, ea = 0, tn = 0;
                ((ShowNumberViewModel)((ViewModelLocator)Application.Current.FindResource("Locator")).SendMessage.ShowNumberDataContext).ClearAndAddNumberRange(list, ref im, ref ea, ref tn);
                _navigationService.NavigateTo(Views.SendMessage, "MainWindow");
                return;
            }
            // Reached when no row gave a usable number, or when the first number failed
            // validation.
            _messageBoxService.Show(Application.Current.FindResource("V_NotificationSendEmpty").ToString(), Application.Current.FindResource("V_ErrorToast").ToString(), GenericMessageBoxButton.Ok);
            return;
        }
        #endregion
    }
}
