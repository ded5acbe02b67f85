 /*
  * Backs a screen for writing, editing and deleting SMS templates that are grouped into template
  * groups. The constructor loads insertable parameters from DataAccess and turns each into a
  * styled button; clicking one inserts the parameter name between percent signs at the last known
  * caret position in Message. Choosing a group through SelTemplateGroup reloads TemplatesList.
  * ShowCancelButton also acts as the mode flag: Collapsed means save inserts a new template, and
  * Visible means save updates the one loaded by the edit command, whose ID is kept in _ID. A modal
  * dialog edits the groups and then refreshes this screen's group list and selection.
  */
 using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Common;
using Sms.Controls.MyUserControl;
using Sms.DAL;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using Sms.Design.Views.Dialogs;
using Sms.Design.Views;

namespace Sms.Design.ViewModels
{
    public class TemplateViewModel : ViewModelBase
    {
        #region New variables & fields

        /// <summary>
        /// Scratch reference used only inside the constructor loop while each parameter button is
        /// built.
        /// </summary>
        private BasicButton _tag;
        /// <summary>
        /// Only used to build the random suffix of each pattern button's Name.
        /// </summary>
        private Random _rand;
        private readonly FrameNavigationService _NavigationService;
        private readonly IMessageBoxService MessageBox_;
        private ModalDialogService _modalDialogService;

        #endregion

        #region Variables & fields

        /// <summary>
        /// Caret position in the message box, updated by TextBoxSelectionChanged and advanced after
        /// each parameter insertion so that the next insertion lands after the previous one.
        /// </summary>
        private int _CaretNewIndex = 0;
        /// <summary>
        /// ID of the template loaded by ExecuteEditCommand. It is only read when the view model is
        /// in edit mode.
        /// </summary>
        private int _ID = 0;
        /// <summary>
        /// Besides showing the cancel button, Visible marks edit mode and Collapsed marks add mode
        /// for ExecuteOpenCommand.
        /// </summary>
        private Visibility _ShowCancelButton;
        private List<BasicButton> _PatternList;
        private string _Title;
        private string _Message;
        private ObservableCollection<SMSTemplateGroup> _TemplateGroup;
        private object _SelTemplateGroup;
        private ObservableCollection<SMSTemplate> _TemplatesList;
        private object _SelTemplatesList;
        private string _CurrentLanguageKeyBoard;
        private string _PartOfMessage;
        RelayCommand<RoutedEventArgs> _MsgSelectionChanged;
        RelayCommand<string> _MessageChangeCommand;
        RelayCommand _AddOrEditTemplate;
        RelayCommand _EditTemplate;
        RelayCommand _DeleteTemplate;
        RelayCommand _Cancel;
        RelayCommand _ShowTemplateGroup;


        #endregion

        #region Constructor
        public TemplateViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {
            MessageBox_ = messageBoxService;
            _NavigationService = navigationService;
            _ShowCancelButton = Visibility.Collapsed;
            // The seed is the hash of a fresh Guid string, so two instances created at almost the
            // same moment do not start from the same sequence.
            _rand = new Random(Guid.NewGuid().ToString().GetHashCode());

            #region Patternها را لیست کردن
            _PatternList = new List<BasicButton>();
            var li = DataAccess.GetPatternMessage(enumPatternMode.TemplatePattern);
            if (li != null && li.Count > 0)
            {
                foreach (Parameter pm in li)
                {
                    _tag = new BasicButton();
                    // Suffix is a random number from 0 to 999.
                    _tag.Name = "q" + _rand.Next(1000).ToString();
                    // Width grows with the text length. For example, a six-character name gives 6
                    // * 5 + 40 = 70.
                    _tag.Width = pm.Name.Length * 5 + 40;
                    _tag.Content = pm.Name;
                    _tag.HiddenValueMe = pm.ParameterID.ToString() + "م"; ;
                    _tag.IsSelected = false;
                    _tag.Style = (Style)Application.Current.FindResource("BasicButtonStyle1");
                    _tag.Margin = new Thickness(0, 2.5, 0, 0);
                    _tag.IsTabStop = false;
                    _tag.Click += new RoutedEventHandler(QuantityButtonClick);
                    _PatternList.Add(_tag);
                }
                // Assigned through the property so that a change notification is raised for the
                // copied list. When no parameters come back, PatternList stays as the empty list
                // created above.
                PatternList = new List<BasicButton>(_PatternList);
            }
            #endregion

            _Message = "";
        }
        #endregion

        #region Properties & Commands

        public Visibility ShowCancelButton
        {
            get { return _ShowCancelButton; }
            set
            {
                if (_ShowCancelButton == value) return;
                _ShowCancelButton = value;
                RaisePropertyChanged("ShowCancelButton");
            }
        }
        public List<BasicButton> PatternList
        {
            get { return _PatternList; }
            set
            {
                if (_PatternList == value) return;
                _PatternList = value;
                RaisePropertyChanged("PatternList");
            }
        }
        public string Title
        {
            get { return _Title; }
            set
            {
                if (_Title == value) return;
                _Title = value;
                RaisePropertyChanged("Title");
            }
        }
        public string Message
        {
            get { return _Message; }
            set
            {
                if (_Message == value) return;
                _Message = value;
                RaisePropertyChanged("Message");
            }
        }
        public ObservableCollection<SMSTemplateGroup> TemplateGroup
        {
            get
            {
                // With no stored collection, every read queries DataAccess and returns a new
                // collection without keeping it. A stored collection exists only after the setter
                // runs, for example after the group dialog closes.
                if (_TemplateGroup == null)
                    return new ObservableCollection<SMSTemplateGroup>(DataAccess.GetSmsTemplateGroup());
                else
                    return _TemplateGroup;
            }
            set
            {
                if (_TemplateGroup == value) return;
                _TemplateGroup = value;
                RaisePropertyChanged("TemplateGroup");
            }
        }
        public object SelTemplateGroup
        {
            get { return _SelTemplateGroup; }
            set
            {
                // The old and new values are compared as integers, so setting the same group ID
                // again (for example 3 over 3) skips the reload. The first assignment always goes
                // through because the stored value is null.
                if (_SelTemplateGroup != null && Convert.ToInt32(_SelTemplateGroup) == Convert.ToInt32(value))
                {
                    return;
                }
                _SelTemplateGroup = value;
                // Reloads the templates of the newly chosen group before listeners hear that the
                // selection changed.
                FillTemplateMethod();
                RaisePropertyChanged("SelTemplateGroup");
            }
        }
        public ObservableCollection<SMSTemplate> TemplatesList
        {
            get { return _TemplatesList; }
            set
            {
                if (_TemplatesList == value) return;
                _TemplatesList = value;
                RaisePropertyChanged("TemplatesList");
            }
        }
        public object SelTemplatesList
        {
            get { return _SelTemplatesList; }
            set
            {
                if (_SelTemplatesList == value) return;
                _SelTemplatesList = value;
                RaisePropertyChanged("SelTemplatesList");
            }
        }
        public string CurrentLanguageKeyBoard
        {
            get { return _CurrentLanguageKeyBoard; }
            set
            {
                if (_CurrentLanguageKeyBoard == value) return;
                _CurrentLanguageKeyBoard = value;
                RaisePropertyChanged("CurrentLanguageKeyBoard");
            }
        }
        public string PartOfMessage
        {
            get { return _PartOfMessage; }
            set
            {
                if (_PartOfMessage == value) return;
                _PartOfMessage = value;
                RaisePropertyChanged("PartOfMessage");
            }
        }
        //------------------------------ Commands --------------------------------------------
        public RelayCommand<RoutedEventArgs> MsgSelectionChangedCommand
        {
            get { return _MsgSelectionChanged ?? (_MsgSelectionChanged = new RelayCommand<RoutedEventArgs>(TextBoxSelectionChanged, (h) => true)); }
        }
        public RelayCommand<string> MessageChangeCommand
        {
            get
            {
                return _MessageChangeCommand ?? (_MessageChangeCommand = new RelayCommand<string>(ExecuteMessageChangeCommand));
            }
        }
        public RelayCommand AddOrEditTemplateCommand
        {
            get
            {
                return _AddOrEditTemplate ?? (_AddOrEditTemplate = new RelayCommand(ExecuteOpenCommand, CanExecuteOpen));
            }
        }
        private void ExecuteOpenCommand()
        {
            // Add mode. SelTemplateGroup must hold a boxed int here. CanExecuteOpen has already
            // made sure it is not null and that Title and Message are non-empty.
            if (ShowCancelButton == Visibility.Collapsed) //add new
            {
                DataAccess.InsertSmsTemplate((int)SelTemplateGroup, Title, Message);
            }
            else
            {
                // Leaving edit mode before saving means the next save is an insert again.
                ShowCancelButton = Visibility.Collapsed;
                DataAccess.EditSmsTemplate(_ID, (int)SelTemplateGroup, Title, Message);
            }
            // The list is refreshed and the inputs are cleared after either the insert or the
            // edit.
            FillTemplateMethod();
            Title = "";
            Message = "";
        }
        private bool CanExecuteOpen()
        {
            // Save is allowed only when a group is selected and both Title and Message have text.
            bool can = true;
            if (SelTemplateGroup == null ||
                Title == null || Title == "" ||
                Message == null || Message == "") can = false;
            return can;
        }

        public RelayCommand EditTemplateCommand
        {
            get
            {
                return _EditTemplate ?? (_EditTemplate = new RelayCommand(ExecuteEditCommand));
            }
        }
        private void ExecuteEditCommand()
        {
            if (SelTemplatesList != null)
            {
                SMSTemplate item = (SMSTemplate)SelTemplatesList;
                Title = item.Title;
                Message = item.Text;
                _ID = item.ID;
                // Setting the group this way also reloads that group's templates through the
                // property setter. Edit mode starts only after the fields are filled.
                SelTemplateGroup = item.GroupID;
                ShowCancelButton = Visibility.Visible;
            }
        }
        public RelayCommand DeleteTemplateCommand
        {
            get
            {
                return _DeleteTemplate ?? (_DeleteTemplate = new RelayCommand(ExecuteDeleteCommand));
            }
        }
        private void ExecuteDeleteCommand()
        {
            if (SelTemplatesList != null)
            {
                SMSTemplate item = (SMSTemplate)SelTemplatesList;
                // The template is deleted only when the user confirms with Ok. With Cancel nothing
                // changes.
                GenericMessageBoxResult result = MessageBox_.Show(language.picture("delete"), language.caption("pay"), GenericMessageBoxButton.OkCancel);
                if (result == GenericMessageBoxResult.Ok)
                {
                    DataAccess.DeleteSmsTemplate(item.ID);
                    FillTemplateMethod();
                    Title = "";
                    Message = "";
                }
            }
        }
        public RelayCommand CancelCommand
        {
            get
            {
                return _Cancel ?? (_Cancel = new RelayCommand(ExecuteCancelCommand));
            }
        }
        private void ExecuteCancelCommand()
        {
            // Returns to add mode and clears the inputs without touching stored data.
            ShowCancelButton = Visibility.Collapsed;
            Title = "";
            Message = "";
        }
        public RelayCommand ShowTemplateGroupCommand
        {
            get
            {
                return _ShowTemplateGroup ?? (_ShowTemplateGroup = new RelayCommand(ExecuteShowTemplateGroupCommand));
            }
        }
        private void ExecuteShowTemplateGroupCommand()
        {
            var view = new TemplateGroup();
            var vm = new TemplateGroupViewModel(MessageBox_, _NavigationService);
            _modalDialogService = new ModalDialogService();
            view.HeaderBar1.DialogWindow = true;
            DialogViewBase dlg = new DialogViewBase(view);
            // The callback runs when the dialog closes. It takes over the dialog grid's collection
            // as this screen's group list, so groups added or removed there show up here.
            _modalDialogService.ShowDialog(dlg, vm, (groupVm) =>
            {
                TemplateGroup = (ObservableCollection<SMSTemplateGroup>)view.grdTemplateGroupList.ItemsSource;
                try
                {
                    // If no row is selected, reading ID throws. The exception is logged, and the
                    // previous group selection is kept.
                    SMSTemplateGroup GroupOptions = (SMSTemplateGroup)view.grdTemplateGroupList.SelectedItem;
                    SelTemplateGroup = GroupOptions.ID;
                }
                catch (Exception ex)
                {
                    Calbevan.Loger.Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.ErrorShowAlways, ex);
                }
                // Reloads templates even when the selection stayed the same, because the equal-ID
                // check in SelTemplateGroup would otherwise skip the reload.
                FillTemplateMethod();
            }, true);
        }
        #endregion

        #region Methods

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sender")]
        protected virtual void TextBoxSelectionChanged(RoutedEventArgs _args)
        {
            // Only the selection start is kept. It becomes the insertion point used by
            // QuantityButtonClick.
            _CaretNewIndex = (_args.OriginalSource as TextBox).SelectionStart;
        }
        private void QuantityButtonClick(object sender, RoutedEventArgs e)
        {
            if (Message == null)
            {
                Message = "";
            }
            int TempIndex = _CaretNewIndex;
            // A caret inside the text splits Message around it. A caret at or past the end appends
            // instead. For example, with Message "Hi you", caret 3 and token T, the result is "Hi
            // %T%you".
            if (TempIndex < Message.Length)
            {
                Message = Message.Substring(0, TempIndex) + "%" +
                    CommonFunc.EditCharacters(((BasicButton)sender).Content.ToString()) + "%" +
                    Message.Substring(TempIndex, Message.Length - TempIndex);
            }
            else
            {
                Message = Message + "%" + CommonFunc.EditCharacters(((BasicButton)sender).Content.ToString()) + "%";
            }
            // The insertion is passed through the same command as typed text, so the keyboard
            // language and PartOfMessage update too.
            MessageChangeCommand.Execute(Message);
            // The caret moves past the inserted token. Using the earlier example, 3 + length of
            // "%T%" = 6 when T is one character.
            _CaretNewIndex = TempIndex + ("%" + CommonFunc.EditCharacters(((BasicButton)sender).Content.ToString()) + "%").Length;
        }
        private void ExecuteMessageChangeCommand(string p)
        {
            // Empty text leaves the keyboard language and the part count unchanged.
            if (p == null || p == "")
                return;
            // Records the culture name of the current Windows Forms input language.
            CurrentLanguageKeyBoard = System.Windows.Forms.InputLanguage.CurrentInputLanguage.Culture.Name;
            PartOfMessage = CommonFunc.PartOfSMS(p).ToString();
        }
        private void FillTemplateMethod()
        {
            // SelTemplateGroup is cast to int, so it must hold a boxed int. With no group
            // selected, the list is cleared.
            if (SelTemplateGroup != null)
                TemplatesList = new ObservableCollection<SMSTemplate>(DataAccess.GetSmsTemplates((int)SelTemplateGroup));
            else
                TemplatesList = null;
        }

        #endregion
    }
}
