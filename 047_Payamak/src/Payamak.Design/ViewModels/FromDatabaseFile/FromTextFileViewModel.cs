/*
 * Lets the user pick a .txt file, choose a comma, tab or custom separator, load the file into a
 * DataTable through the Jet OLE DB text driver, and send the numbers from one chosen column to the
 * message-sending view. SelectFileCommand sets FilePath and FileName. LoadCommand runs GetData,
 * which first calls GetSeprator to write a schema.ini beside the file and then queries the file's
 * folder to fill DataList and ColumnList. ImportCommand reads the selected column out of DataList,
 * builds Person entries, passes them to the ShowNumberViewModel and navigates on. The separator
 * choice is compared as an integer against the tags 1, 2 and 3 set in the constructor, where 3
 * means a custom separator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.OleDb;
using System.Data;
using System.IO;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Calbevan.Loger;
using Sms.Common;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using Sms.DAL;

namespace Sms.Design.ViewModels.FromDatabaseFile
{
    public class FromTextFileViewModel : ViewModelBase
    {
        private readonly FrameNavigationService _service;
        private readonly IMessageBoxService _messageBoxService;

        #region Properties
        private string _filePath;
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                if (_filePath != value)
                {
                    _filePath = value;
                    RaisePropertyChanged("FilePath");
                }
            }
        }
        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
            set
            {
                if (_fileName != value)
                {
                    _fileName = value;
                    RaisePropertyChanged("FileName");
                }
            }
        }

        private string _seprator;
        public string Seprator
        {
            get { return _seprator; }
            set
            {
                if (_seprator != value)
                {
                    _seprator = value;
                    RaisePropertyChanged("Seprator");
                }
            }
        }

        private bool _enableCustomSeprator;
        public bool EnableCustomSeprator
        {
            get { return _enableCustomSeprator; }
            set
            {
                if (_enableCustomSeprator != value)
                {
                    _enableCustomSeprator = value;
                    RaisePropertyChanged("EnableCustomSeprator");
                }

            }
        }

        private bool _firstRowForTitle;
        public bool FirstRowForTitle
        {
            get { return _firstRowForTitle; }
            set
            {
                if (_firstRowForTitle != value)
                {
                    _firstRowForTitle = value;
                    RaisePropertyChanged("FirstRowForTitle");
                }
            }
        }

        private ObservableCollection<ListItem> _sepratorList;
        public ObservableCollection<ListItem> SepratorList
        {
            get
            {
                return _sepratorList;
            }
            set
            {
                _sepratorList = value;
                RaisePropertyChanged("SepratorList");
            }
        }

        private object _selSepratorList;
        public object SelSepratorList
        {
            get
            {
                return _selSepratorList;
            }

            set
            {
                _selSepratorList = value;

                // Tag 3 ("Other") turns on custom separator entry. Any other choice clears
                // Seprator, so after switching back to 3 the user must type it again, and CanLoad
                // blocks loading until they do.
                if (Convert.ToInt32(_selSepratorList) == 3)
                    EnableCustomSeprator = true;
                else
                {
                    Seprator = "";
                    EnableCustomSeprator = false;
                }

                RaisePropertyChanged("SelSepratorList");
            }

        }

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

        private List<ListItem> _columnList;
        public List<ListItem> ColumnList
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


        private RelayCommand _selectFileCommand;
        public RelayCommand SelectFileCommand
        {
            get
            {
                // Created once on first access. If the dialog is cancelled, FilePath and FileName
                // stay as they were. FilePath holds the full path and FileName only the name;
                // GetData and GetSeprator strip the name from the path to get the folder.
                return _selectFileCommand ?? (_selectFileCommand = new RelayCommand(() =>
                {
                    System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog();
                    fd.Filter = "Text files (*.txt)|*.txt";
                    fd.Title = "SelectTextFile";

                    bool result = fd.ShowDialog() == System.Windows.Forms.DialogResult.OK;

                    if (!result)
                        return;

                    FilePath = fd.FileName.ToString();
                    FileName = fd.SafeFileName;
                }));
            }
        }

        private RelayCommand _loadCommand;
        public RelayCommand LoadCommand
        {
            get
            {
                // CanLoad is the CanExecute predicate, so loading is offered only once a file and
                // a usable separator are chosen.
                return _loadCommand ?? (_loadCommand = new RelayCommand(() =>
                {
                    GetData();
                }, () => CanLoad()));
            }

        }

        /// <summary>
        /// Needs a file path and a separator selection. For tag 3 it also needs a non-empty
        /// Seprator; tags 1 and 2 need nothing more.
        /// </summary>
        private bool CanLoad()
        {
            if (!string.IsNullOrEmpty(FilePath))
                if (SelSepratorList != null)
                    if (Convert.ToInt32(SelSepratorList) != 3)
                        return true;
                    else
                        return !string.IsNullOrEmpty(Seprator);
            return false;
        }

        public void GetData()
        {
            DataSet ds = new DataSet();
            // Runs before the connection opens, so the schema.ini describing the file already
            // exists in the folder when the driver reads it. Its return value also goes into the
            // FMT property below.
            string exte = GetSeprator();
            try
            {
                // Reset first so that a failed load leaves no stale table and no selected column,
                // which makes CanImport return false.
                DataList = null;
                SelColumnList = null;
                // The data source is the folder and the table is the file name. For example,
                // "C:\data\nums.txt" with FileName "nums.txt" gives the folder "C:\data\" and the
                // query SELECT * FROM [nums.txt].
                using (OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=\"" + FilePath.Replace(FileName, "") + "\";Extended Properties=\"text;HDR=NO;IMEX=" + 1 + ";FMT=" + exte + "\""))
                using (OleDbCommand cmd = new OleDbCommand(string.Format("SELECT * FROM [{0}]", FileName), conn))
                {
                    conn.Open();

                    OleDbDataAdapter adapter = new OleDbDataAdapter(cmd);
                    adapter.Fill(ds);

                    conn.Close();
                }

                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0] != null)
                    {
                        DataList = ds.Tables[0];

                        // Each column becomes an item with its name as Content and its ordinal as
                        // Tag.
                        _columnList = new List<ListItem>();
                        foreach (var item in DataList.Columns)
                        {
                            ListItem li;
                            _columnList.Add(li = new ListItem()
                             {
                                 Content = ((DataColumn)item).ColumnName,
                                 Tag = ((DataColumn)item).Ordinal
                             });
                        }
                        if (_columnList != null)
                        {
                            // Assigning a new list through the property raises ColumnList's change
                            // notification, and setting SelColumnList to 0 selects the first
                            // column by index.
                            ColumnList = new List<ListItem>(_columnList);

                            SelColumnList = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown to the user, and DataList stays null.
                Log.Instance.WriteNew(LogMesssageType.Info, ex);
                _messageBoxService.Show(ex.Message, "Error", GenericMessageBoxButton.Ok);
            }

        }

        /// <summary>
        /// Maps the separator tag to a text-driver Format value: 1 gives Delimited(,), 2 gives
        /// Delimited({Tab}), and anything else uses the typed Seprator, so ";" gives Delimited(;).
        /// It then writes schema.ini into the file's folder.
        /// </summary>
        private string GetSeprator()
        {
            string strRes = "";
            try
            {
                if (Convert.ToInt32(SelSepratorList) == 1)
                    strRes = "Delimited(,)";
                else if (Convert.ToInt32(SelSepratorList) == 2)
                    strRes = "Delimited({Tab})";
                else
                    strRes = "Delimited(" + this.Seprator + ")";

                // FileMode.Create overwrites any schema.ini already in that folder.
                using (FileStream cnt = new FileStream((FilePath.Replace(FileName, "")).Trim() + "\\schema.ini", FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter tWriter = new StreamWriter(cnt))
                    {
                        // The section name is the file name, e.g. [nums.txt], which ties these
                        // settings to the file being queried. ColNameHeader writes the bool as
                        // True or False.
                        string fName = "[" + FileName + "]";
                        string colNameHeader = "ColNameHeader=" + FirstRowForTitle;
                        string fFormat = "Format=" + strRes;
                        string maxsize = "MaxScanRows=0";
                        string charSet = "CharacterSet=1256";
                        tWriter.WriteLine(fName.ToString() + "\r\n" + colNameHeader.ToString() + "\r\n" + fFormat.ToString() + "\r\n" + maxsize.ToString() + "\r\n" + charSet.ToString());
                        tWriter.Close();
                        cnt.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed write is only logged, and the Format string is still returned for the
                // connection string.
                Log.Instance.WriteNew(LogMesssageType.Info, ex);
            }
            return strRes;
        }

        private RelayCommand _importCommand;

        /// <summary>
        /// Gets the ImportCommand.
        /// </summary>
        public RelayCommand ImportCommand
        {
            get
            {
                return _importCommand
                    ?? (_importCommand = new RelayCommand(ExecuteImportCommand, () => CanImport()));
            }
        }

        /// <summary>
        /// Same conditions as CanLoad, plus a selected column, which exists only after a successful
        /// GetData.
        /// </summary>
        private bool CanImport()
        {
            if (!string.IsNullOrEmpty(FilePath))
                if (SelSepratorList != null)
                    if (Convert.ToInt32(SelSepratorList) != 3 || !string.IsNullOrEmpty(Seprator))
                        return _selColumnList != null;
            return false;
        }

        private void ExecuteImportCommand()
        {
            var view = NavigationService.Views.SendMessage;

            // The selected column index picks one value from each row's ItemArray. Rows whose
            // value is non-null and passes CommonFunc.IsNumber are kept. A leading "0" is added
            // when the value does not already start with one, so "9121234567" becomes
            // "09121234567" and "09121234567" is unchanged.
            var people = DataList.Rows.OfType<DataRow>().Where(w => ((object[])w.ItemArray)[Convert.ToInt32(_selColumnList)] != null && CommonFunc.IsNumber(((object[])w.ItemArray)[Convert.ToInt32(_selColumnList)].ToString())).Select(e =>
                new Person()
                {
                    Code = -1,
                    Mobile = ((((object[])e.ItemArray)[Convert.ToInt32(_selColumnList)].ToString()).Substring(0, 1) != "0" ? "0" : "") + ((object[])e.ItemArray)[Convert.ToInt32(_selColumnList)].ToString(),
                    FullName = "",
                }).ToList();

            bool exists = people.Count > 0;

            if (exists)
            {
                // Only the first number is checked with ValidMobileNumber; if it fails, the whole
                // import stops with an error.
                if (!CommonFunc.ValidMobileNumber(people[0].Mobile))
                {
                    _messageBoxService.Show("EnterCorrectNumbers", "Error", GenericMessageBoxButton.Ok);
                    return;
                }

                // The three counters exist to satisfy the ref parameters of
                // ClearAndAddNumberRange, which is reached through the application's "Locator"
                // resource.
                int total = 0, success = 0, fail = 0;

                ((ShowNumberViewModel)((ViewModelLocator)System.Windows.Application.Current.FindResource("Locator")).SendMessage.ShowNumberDataContext).ClearAndAddNumberRange(people, ref total, ref success, ref fail);

                // Moves to the SendMessage view, passing "EnterSMSText" as the parameter.
                _service.NavigateTo(view, "EnterSMSText");
            }
            else
                _messageBoxService.Show("EnterCorrectNumbers", "Error", GenericMessageBoxButton.Ok);
        }
        #endregion
        /// <summary>
        /// Builds the three separator items, with labels from application resources and tags 1 to
        /// 3. The backing field is set to 1 directly, so comma is the default and the
        /// SelSepratorList setter does not run. As a result, Seprator stays null and
        /// EnableCustomSeprator stays false.
        /// </summary>
        public FromTextFileViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {
            _service = navigationService;
            _messageBoxService = messageBoxService;
            _sepratorList = new ObservableCollection<ListItem>();
            var list1 = new ListItem();
            list1.Content = (string)System.Windows.Application.Current.FindResource("Comma");
            list1.Tag = 1;
            SepratorList.Add(list1);
            var list2 = new ListItem();
            list2.Content = (string)System.Windows.Application.Current.FindResource("Tab");
            list2.Tag = 2;
            SepratorList.Add(list2);
            var list3 = new ListItem();
            list3.Content = (string)System.Windows.Application.Current.FindResource("Other");
            list3.Tag = 3;
            SepratorList.Add(list3);
            _selSepratorList = 1;
        }
    }
}
