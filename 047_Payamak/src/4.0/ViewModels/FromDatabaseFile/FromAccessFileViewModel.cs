/*
 * Lets the user pick an Access database file, run a typed query against it through OLE DB, and
 * turn one chosen column of the result into mobile numbers for the message-sending page.
 * SelectFile fills FilePath and FileName. Load runs the query into DataList and builds ColumnList
 * from the result's columns. Import reads the selected column from each row and hands the numbers
 * to the shared ShowNumberViewModel before navigating. Load needs a path and a query, and Import
 * also needs a loaded table and a selected column, so the commands only work in that order.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Calbevan.Loger;
using Sms.Common;
using Sms.DAL;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Windows;

namespace Sms.Design.ViewModels.FromDatabaseFile
{
    /// <summary>
    /// Takes its services through the constructor and keeps the query result, its column list and
    /// the chosen column as shared state between the load and import steps.
    /// </summary>
    public class FromAccessFileViewModel : ViewModelBase
    {
        private readonly FrameNavigationService _frameNavigationService;
        private readonly IMessageBoxService _messageBoxService;

        private string _filePath;
        private string _fileName;
        private string _query;
        private DataTable _dataList;
        private List<ListItem> _columnList;
        /// <summary>
        /// Holds a column ordinal as an object. GetData sets it to 0, and Import converts it with
        /// Convert.ToInt32 to index each row's ItemArray.
        /// </summary>
        private object _selectedColumnList;
        private RelayCommand _selectFileCommand;
        private RelayCommand _loadCommand;
        private RelayCommand _importCommand;

        public FromAccessFileViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {
            _frameNavigationService = navigationService;
            _messageBoxService = messageBoxService;
        }

        #region Properties

        public string FilePath
        {
            get { return _filePath; }
            set
            {
                if(_filePath == value)
                    return;

                _filePath = value;
                this.RaisePropertyChanged("FilePath");
            }
        }

        public string FileName
        {
            get { return _fileName; }
            set
            {
                if(_fileName == value)
                    return;

                _fileName = value;
                this.RaisePropertyChanged("FileName");
            }
        }

        public string Query
        {
            get { return _query; }
            set
            {
                if(_query == value)
                    return;

                _query = value;
                this.RaisePropertyChanged("Query");
            }
        }

        public DataTable DataList
        {
            get { return _dataList; }
            set
            {
                _dataList = value;
                this.RaisePropertyChanged("DataList");
            }
        }

        public List<ListItem> ColumnList
        {
            get { return _columnList; }
            set
            {
                _columnList = value;
                this.RaisePropertyChanged("ColumnList");
            }
        }

        public object SelColumnList
        {
            get { return _selectedColumnList; }
            set
            {
                _selectedColumnList = value;
                this.RaisePropertyChanged("SelColumnList");
            }
        }

        #endregion Properties

        #region Commands

        public RelayCommand SelectFileCommand
        {
            get
            {
                return _selectFileCommand ??
                       (_selectFileCommand =
                        new RelayCommand(SelectFile));
            }
        }

        public RelayCommand LoadCommand
        {
            get
            {
                return _loadCommand ??
                       (_loadCommand =
                        new RelayCommand(Load, CanLoad));
            }
        }

        /// <summary>
        /// Load is enabled only when both a file path and a query text are present. The checks read
        /// the backing fields directly.
        /// </summary>
        private bool CanLoad()
        {
            if((_filePath == string.Empty || _filePath == null) ||
               (_query == string.Empty || _query == null))
                return false;

            return true;
        }

        /// <summary>
        /// Connects to FilePath with an OLE DB provider chosen from the file extension and fills a
        /// DataSet from Query. It then publishes the first table and one ListItem per column. Any
        /// exception is logged and reported with a message box, so the caller sees no failure.
        /// </summary>
        public void GetData()
        {
            var ds = new DataSet();
            try
            {
                // Clears the previous result first, so a failed query leaves no stale table bound.
                DataList = null;
                var connectionString = "";
                // The extension check is case-insensitive. ".mdb" uses the Jet 4.0 provider and
                // ".accdb" uses ACE 12.0. Any other extension leaves the connection string empty.
                if(FileName.ToLower().EndsWith(".mdb"))
                    connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + FilePath + ";User Id=admin;Password=;";
                else if(FileName.ToLower().EndsWith(".accdb"))
                    connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + FilePath + ";User Id=admin;Password=;";
                using(var conn = new OleDbConnection(connectionString))
                using(var cmd = new OleDbCommand(Query, conn))
                {
                    conn.Open();
                    var adapter = new OleDbDataAdapter(cmd);
                    adapter.Fill(ds);
                    conn.Close();
                }
                // Only the first table is used when the query returns several result sets.
                if(ds != null && ds.Tables.Count > 0 && ds.Tables[0] != null)
                {
                    DataList = ds.Tables[0];
                    _columnList = new List<ListItem>();
                    // Each item carries the column name for display and its zero-based ordinal in
                    // Tag, matching the index Import uses.
                    foreach(DataColumn item in DataList.Columns)
                        _columnList.Add(new ListItem()
                        {
                            Content = item.ColumnName,
                            Tag = item.Ordinal
                        });

                    if(_columnList != null)
                    {
                        // Publishes a new list instance and selects the first column, ordinal 0.
                        ColumnList = new List<ListItem>(_columnList);
                        SelColumnList = 0;
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                _messageBoxService.Show("لطفا تنظيمات سيستم را بررسي نماييد", "خطا", GenericMessageBoxButton.Ok, "Error");
            }
        }

        public RelayCommand ImportCommand
        {
            get
            {
                return _importCommand ??
                       (_importCommand =
                        new RelayCommand(Import, CanImport));
            }
        }

        /// <summary>
        /// Import additionally requires a loaded table and a selected column, so it stays disabled
        /// until Load has succeeded.
        /// </summary>
        private bool CanImport()
        {
            if((_filePath == string.Empty || _filePath == null) ||
               (_query == string.Empty || _query == null) || _selectedColumnList == null || _dataList == null)
                return false;

            return true;
        }

        #endregion Commands

        #region Actions

        private void SelectFile()
        {
            // Uses the WinForms file dialog, filtered to .mdb and .accdb files.
            var t = new System.Windows.Forms.OpenFileDialog();
            t.Filter = "Access Files(*.mdb;*.accdb)|*.mdb;*.accdb";
            t.Title = "فايل مورد نظر را انتخاب کنيد";
            var result = t.ShowDialog() == System.Windows.Forms.DialogResult.OK;
            if(result)
            {
                // FilePath gets the full path for the connection. FileName gets only the name,
                // which GetData checks for the extension.
                FilePath = t.FileName.ToString();
                FileName = t.SafeFileName;
            }
        }

        private void Load()
        {
            GetData();
        }

        private void Import()
        {
            var page = Design.NavigationService.Views.SendMessage;
            // Keeps rows whose selected cell is non-null and passes CommonFunc.IsNumber. Each kept
            // value becomes a Person with Code -1 and an empty name.
            var numbers = DataList.Rows.OfType<DataRow>()
                .Where(i => i.ItemArray[Convert.ToInt32(_selectedColumnList)] != null &&
                            CommonFunc.IsNumber(i.ItemArray[Convert.ToInt32(_selectedColumnList)].ToString()))
                .Select(a =>
                {
                    var number = a.ItemArray[Convert.ToInt32(_selectedColumnList)].ToString();
                    return new Person
                    {
                        Code = -1,
                        Mobile = (number.Substring(0, 1) != "0" ? "0" : "") + number,
                        FullName = ""
                    };
                })
                .ToList();

            if(numbers.Count > 0)
            {
                // Only the first number is checked with ValidMobileNumber. If it fails, the whole
                // import is abandoned with an error message.
                if(!CommonFunc.ValidMobileNumber(numbers[0].Mobile))
                {
                    _messageBoxService.Show("شماره موبايل معتبري يافت نشد", "خطا", GenericMessageBoxButton.Ok);
                    return;
                }

                var addedCount = 0;
                var repeatedCount = 0;
                var invalidCount = 0;
                ((ShowNumberViewModel)((ViewModelLocator)Application.Current.FindResource("Locator")).SendMessage.ShowNumberDataContext)
                    .ClearAndAddNumberRange(numbers, ref addedCount, ref repeatedCount, ref invalidCount);
                // Passes "FromAccessFile" as the navigation parameter along with the send-message
                // page.
                _frameNavigationService.NavigateTo(page, "FromAccessFile");
            }
            else
            {
                // Reached when no row in the chosen column held a numeric value.
                _messageBoxService.Show("شماره موبايل معتبري يافت نشد", "خطا", GenericMessageBoxButton.Ok);
            }
        }

        #endregion Actions
    }
}
