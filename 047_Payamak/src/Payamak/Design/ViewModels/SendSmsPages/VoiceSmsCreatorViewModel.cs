/*
 * View model for a page that creates a voice message. It holds the chosen audio file path, the
 * message title, the send date and the choice of an already uploaded voice file, and raises change
 * notifications so a view can bind to them. TypeList rebuilds its list from the data layer on
 * every read: a "new" entry tagged -1 comes first, then one entry per uploaded file tagged with
 * its id. Reading TypeList also resets the selection to -1 and enables upload. Choosing an entry
 * enables upload only for the -1 entry and clears FileTitle. Commands open a file picker and
 * launch an external recorder, or its help, from the application's folder.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using Sms.DAL;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Sms.Common;
using CommonResources = Sms.Common.Constants.CommonResources;

namespace Sms.Design.ViewModels
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class VoiceSmsCreatorViewModel : ViewModelBase
    {
        private readonly FrameNavigationService _navigationService;
        private readonly IMessageBoxService _messageBoxService;

        #region CTor

        /// <summary>
        /// Initializes a new instance of the VoiceSmsCreatorViewModel class.
        /// </summary>
        public VoiceSmsCreatorViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {
            _navigationService = navigationService;
            _messageBoxService = messageBoxService;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a new list on each call and replaces _typeList with it. For example, uploaded
        /// files with ids 5 and 8 give three items tagged -1, 5 and 8, in that order.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ListItem> RefreshTypeFileListFromDatabase()
        {
            _typeList = new ObservableCollection<ListItem>();

            // The -1 tag marks the "new file" entry that SelTypeList treats as enabling upload.
            // FindResource throws if the resource key is missing.
            ListItem li = new ListItem { Content = (string)System.Windows.Application.Current.FindResource("NewVoiceCometitle"), Tag = -1 };
            _typeList.Add(li);

            var res = Sms.DAL.DataAccess.GetUploadedVoiceFile();

            foreach (VoiceFile r in res)
            {
                li = new ListItem { Content = r.Name, Tag = r.Id };
                _typeList.Add(li);
            }
            return _typeList;
        }

        #endregion

        #region Properties

        private string _wavFilePath;
        public string WavFilePath
        {
            get { return _wavFilePath; }
            set
            {
                if (_wavFilePath != value)
                {
                    _wavFilePath = value;
                    RaisePropertyChanged("WavFilePath");
                }
            }
        }

        private string _title;
        public string MessageTitle
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    RaisePropertyChanged("MessageTitle");
                }
            }
        }

        private DateTime _sendDate;
        public DateTime SendDate
        {
            get
            {
                DateTime value;
                // An unassigned DateTime field has year 1, so until a date is set each read
                // returns the current time. The field itself stays unset.
                if (_sendDate.Year == 1)
                    value = DateTime.Now;
                else
                    value = _sendDate;

                return value;
            }
            // Unlike the other setters, this one raises the notification even when the value is
            // unchanged.
            set
            {
                _sendDate = value;
                RaisePropertyChanged("SendDate");
            }
        }

        private ObservableCollection<ListItem> _typeList;
        public ObservableCollection<ListItem> TypeList
        {
            get
            {
                // These assignments go to the backing fields directly, so no change notification
                // is raised for SelTypeList or EnableUpload. Each read of TypeList queries the
                // data layer again, so a list assigned through the setter is never returned.
                _selTypeList = -1;
                _enableUpload = true;

                return RefreshTypeFileListFromDatabase();
            }
            set
            {
                _typeList = value;
                RaisePropertyChanged("TypeList");
            }
        }

        private object _selTypeList;
        public object SelTypeList
        {
            get { return _selTypeList; }
            set
            {
                _selTypeList = value;

                // Convert.ToInt32 turns a null selection into 0, which disables upload, and throws
                // on a non-numeric string. Selecting the entry tagged 5 sets EnableUpload to
                // false.
                if (Convert.ToInt32(_selTypeList) == -1)
                    EnableUpload = true;
                else
                    EnableUpload = false;
                // Cleared on every assignment, including when the same entry is set again.
                FileTitle = "";

                RaisePropertyChanged("SelTypeList");
            }
        }

        private bool _enableUpload;
        public bool EnableUpload
        {
            get { return _enableUpload; }
            set
            {
                if (_enableUpload != value)
                {
                    _enableUpload = value;
                    RaisePropertyChanged("EnableUpload");
                }
            }
        }

        private string _fileTitle;
        public string FileTitle
        {
            get { return _fileTitle; }
            set
            {
                if (_fileTitle != value)
                {
                    _fileTitle = value;
                    RaisePropertyChanged("FileTitle");
                }
            }
        }
        #endregion

        #region Commands

        private RelayCommand _selectFileCommand;
        public RelayCommand SelectFileCommand
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards.
                return _selectFileCommand ?? (_selectFileCommand = new RelayCommand(SelectFile));
            }
        }

        private void SelectFile()
        {
            OpenFileDialog fs = new OpenFileDialog();
            fs.DefaultExt = "";
            fs.Filter = CommonResources.AudioFileFormats;
            fs.Title = CommonResources.OpenAudioFileDialogTitle;

            // Cancelling the dialog leaves WavFilePath unchanged.
            if (fs.ShowDialog() != DialogResult.OK) return;
            WavFilePath = fs.FileName.ToString();
        }

        private RelayCommand _executeAudioRecorderCommand;
        public RelayCommand ExecuteAudioRecorderCommand
        {
            get
            {
                // Cutting the executable path at its last backslash drops the file name and that
                // backslash, so C:\App\x.exe becomes C:\App and the recorder location is appended
                // directly to it.
                return _executeAudioRecorderCommand ?? (_executeAudioRecorderCommand = new RelayCommand(
                                                                                           () => System.Diagnostics.Process.Start(System.Windows.Forms.Application.ExecutablePath.Substring(0, System.Windows.Forms.Application.ExecutablePath.LastIndexOf("\\")) + CommonResources.AudioRecorderLocation)));
            }
        }

        private RelayCommand _helpAudioRecorderCommand;
        public RelayCommand HelpAudioRecorderCommand
        {
            get
            {
                // Builds the path the same way as the recorder command, but appends the help
                // location instead.
                return _helpAudioRecorderCommand ?? (_helpAudioRecorderCommand = new RelayCommand(
                                                                                           () => System.Diagnostics.Process.Start(System.Windows.Forms.Application.ExecutablePath.Substring(0, System.Windows.Forms.Application.ExecutablePath.LastIndexOf("\\")) + CommonResources.AudioRecorderHelpLocation)));
            }
        }

        #endregion
    }
}
