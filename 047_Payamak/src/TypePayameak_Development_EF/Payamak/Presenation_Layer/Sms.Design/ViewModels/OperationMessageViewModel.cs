/*
 * Backs a WPF settings screen that edits two SMS setups for each operation type the user's
 * features allow: a "new" setup and an "edit" setup, each with an active flag, a duration, a
 * device type and a text. Choosing a type through SelTypeList rebuilds the parameter buttons and
 * loads both setups from DataAccess. Clicking a parameter button inserts its pattern, in angle
 * brackets, into the matching text at the last recorded caret position. Both text boxes share one
 * caret field, which MsgSelectionChangedCommand updates. SaveCommand writes both setups back once
 * CanSave's checks pass.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using Calbevan.Loger;
using Sms.Common;
using Sms.Common.Lock;
using Sms.Controls.MyUserControl;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using Sms.Design.Views;
using Sms.Design.Views.Dialogs;
using Sms.DAL;

namespace Sms.Design.ViewModels
{
    public class OperationMessageViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        public OperationMessageViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {
            _messageBoxService = messageBoxService;
            _navigationService = navigationService;

            Guid gid = Guid.NewGuid();
            // The generator is seeded from the hash of a fresh GUID string, so each instance gets
            // a different sequence. The generator is only used to build button names.
            rand = new Random(gid.ToString().GetHashCode());

            selectionStart = 0;
            // Each Features check below removes one operation type by its fixed ID when the
            // feature is not licensed. For example, without eBirthday the entry with ID 207 is
            // dropped. A missing ID is skipped because of the null check.
            olvTypeList = DataAccess.GetOperatinTypes();

            OperatinType ot = null;

            if (!Features.CheckAccess(enumFeatures.eAffairs))
            {
                ot = olvTypeList.Where(x => x.OperationTypeID == 201).FirstOrDefault();
                if (ot != null) olvTypeList.Remove(ot);
            }
            if (!Features.CheckAccess(enumFeatures.eLendMoney))
            {
                ot = olvTypeList.Where(x => x.OperationTypeID == 204).FirstOrDefault();
                if (ot != null) olvTypeList.Remove(ot);
            }
            if (!Features.CheckAccess(enumFeatures.eOffice))
            {
                ot = olvTypeList.Where(x => x.OperationTypeID == 206).FirstOrDefault();
                if (ot != null) olvTypeList.Remove(ot);
            }
            if (!Features.CheckAccess(enumFeatures.eBirthday))
            {
                ot = olvTypeList.Where(x => x.OperationTypeID == 207).FirstOrDefault();
                if (ot != null) olvTypeList.Remove(ot);
            }
            if (!Features.CheckAccess(enumFeatures.eAppointment))
            {
                ot = olvTypeList.Where(x => x.OperationTypeID == 208).FirstOrDefault();
                if (ot != null) olvTypeList.Remove(ot);
            }

            // Assigning SelTypeList here runs its setter, which builds the pattern buttons and
            // loads both setups for the first remaining type. If every type was filtered out,
            // nothing is selected and both texts stay null.
            if (olvTypeList.Count > 0)
                SelTypeList = olvTypeList.FirstOrDefault().OperationTypeID;

            ListItem citem;

            // Both device-type lists hold the same two choices. Each Tag is the numeric value of
            // an enumVarType member, stored as a string.
            olvNewType = new ObservableCollection<ListItem>();

            citem = new ListItem();
            citem.Content = Application.Current.FindResource("eCustomerTitle").ToString();
            citem.Tag = ((int)enumVarType.eVariable).ToString();
            olvNewType.Add(citem);

            citem = new ListItem();
            citem.Content = Application.Current.FindResource("eCheckCashTitle").ToString();
            citem.Tag = ((int)enumVarType.eVariableDouble).ToString();
            olvNewType.Add(citem);

            olvEditType = new ObservableCollection<ListItem>();

            citem = new ListItem();
            citem.Content = Application.Current.FindResource("eCustomerTitle").ToString();
            citem.Tag = ((int)enumVarType.eVariable).ToString();
            olvEditType.Add(citem);

            citem = new ListItem();
            citem.Content = Application.Current.FindResource("eCheckCashTitle").ToString();
            citem.Tag = ((int)enumVarType.eVariableDouble).ToString();
            olvEditType.Add(citem);
        }

        #region Properies & Fields

        public List<Sms.DAL.OperatinType> TypeList
        {
            get { return olvTypeList; }
            set
            {
                if (olvTypeList == value)
                    return;
                olvTypeList = value;
                RaisePropertyChanged("TypeList");
            }
        }

        /// <summary>
        /// Holds the chosen operation type ID as an object. The setter runs its steps in a fixed
        /// order: it rebuilds the pattern buttons first, then reads the "new" setup (flag true),
        /// then the "edit" setup (flag false), and only then raises the change notification.
        /// </summary>
        public object SelTypeList
        {
            get { return SelectedType; }
            set
            {
                // The comparison is by reference, because both sides are typed object.
                if (SelectedType == value)
                    return;

                SelectedType = value;
                InitPatternTemplate();

                SearchType stype;
                // Convert.ToInt32 expects SelectedType to hold a numeric value such as the
                // OperationTypeID set by the constructor.
                stype = DataAccess.GetSearchType(Convert.ToInt32(SelectedType), true);

                // This assigns the stored device type as the selected value. CanSave needs it to
                // be non-null.
                SelNewDeviceTypeList = stype.DeviceType;
                NewActive = stype.Active;
                NewDuration = stype.Duration;
                NewText = stype.Text;

                stype = DataAccess.GetSearchType(Convert.ToInt32(SelectedType), false);

                SelEditDeviceTypeList = stype.DeviceType;
                EditActive = stype.Active;
                EditDuration = stype.Duration;
                EditText = stype.Text;

                RaisePropertyChanged("SelTypeList");
            }
        }

        public ObservableCollection<ListItem> NewDeviceTypeList
        {
            get { return olvNewType; }
            set
            {
                if (olvNewType == value)
                    return;

                olvNewType = value;
                RaisePropertyChanged("NewDeviceTypeList");
            }
        }

        public object SelNewDeviceTypeList
        {
            get { return selectedNewOption; }
            set
            {
                if (selectedNewOption == value)
                    return;

                selectedNewOption = value;
                RaisePropertyChanged("SelNewDeviceTypeList");
            }
        }

        public int NewDuration
        {
            get { return _newDuration; }
            set
            {
                if (_newDuration == value)
                    return;

                _newDuration = value;

                RaisePropertyChanged("NewDuration");
            }
        }

        public bool NewActive
        {
            get { return _newActive; }
            set
            {
                if (_newActive == value)
                    return;

                _newActive = value;
                RaisePropertyChanged("NewActive");
            }
        }

        public List<BasicButton> NewPatternList
        {
            get { return _newPatternList; }
            set
            {
                if (_newPatternList == value)
                    return;

                _newPatternList = value;

                RaisePropertyChanged("NewPatternList");
            }
        }

        public string NewText
        {
            get { return _newText; }
            set
            {
                if (_newText == value)
                    return;

                _newText = value;

                RaisePropertyChanged("NewText");
            }
        }

        public List<BasicButton> EditPatternList
        {
            get { return _editPatternList; }
            set
            {
                if (_editPatternList == value)
                    return;

                _editPatternList = value;

                RaisePropertyChanged("EditPatternList");
            }
        }

        public bool EditActive
        {
            get { return _editActive; }
            set
            {
                if (_editActive == value)
                    return;

                _editActive = value;

                RaisePropertyChanged("EditActive");
            }
        }

        public ObservableCollection<ListItem> EditDeviceTypeList
        {
            get { return olvEditType; }
            set
            {
                if (olvEditType == value)
                    return;
                olvEditType = value;
                RaisePropertyChanged("EditDeviceTypeList");
            }
        }

        public object SelEditDeviceTypeList
        {
            get { return selectedEditOption; }
            set
            {
                if (selectedEditOption == value)
                    return;

                selectedEditOption = value;
                RaisePropertyChanged("SelEditDeviceTypeList");
            }
        }

        public int EditDuration
        {
            get { return _editDuration; }
            set
            {
                if (_editDuration == value)
                    return;

                _editDuration = value;

                RaisePropertyChanged("EditDuration");
            }
        }

        public string EditText
        {
            get { return _editText; }
            set
            {
                if (_editText == value)
                    return;

                _editText = value;
                RaisePropertyChanged("EditText");
            }
        }

        public string CurrentLanguageKeyBoard
        {
            get
            {
                return _currentLanguageKeyBoard;
            }
            set
            {
                if (_currentLanguageKeyBoard == value)
                    return;

                _currentLanguageKeyBoard = value;
                RaisePropertyChanged("CurrentLanguageKeyBoard");
            }
        }

        public string PartOfMessage
        {
            get { return _partOfLAnguage; }
            set
            {
                if (_partOfLAnguage == value)
                    return;

                _partOfLAnguage = value;
                RaisePropertyChanged("PartOfMessage");
            }
        }

        /// <summary>
        /// The command is created lazily on first access, and its can-execute always returns true.
        /// It feeds every caret move into the shared selectionStart field.
        /// </summary>
        public RelayCommand<RoutedEventArgs> MsgSelectionChangedCommand
        {
            get { return this._msgSelectionChangedCommand ?? (this._msgSelectionChangedCommand = new RelayCommand<RoutedEventArgs>(TextBoxSelectionChanged, (x) => true)); }
        }

        /// <summary>
        /// Receives a message text and refreshes the keyboard-language and part-count display. The
        /// pattern-insert handlers also call it directly after they change a text.
        /// </summary>
        public RelayCommand<string> MessageChangeCommand
        {
            get { return this._messageChangeCommand ?? (this._messageChangeCommand = new RelayCommand<string>(ShellTabControlMessageChange)); }
        }

        public RelayCommand SaveCommand
        {
            // RelayCommand asks CanSave before it allows Save to run.
            get { return this._saveCommand ?? (this._saveCommand = new RelayCommand(Save, CanSave)); }
        }

        #endregion

        #region method

        /// <summary>
        /// Saving is allowed only when all of these hold: an operation type above zero is chosen,
        /// the "new" setup has a device type, and the "new" setup has non-empty text. The "edit"
        /// setup is checked only when it is active. In that case it also needs a device type and
        /// non-empty text. For example, with EditActive false and EditText empty, the result is
        /// still true.
        /// </summary>
        private bool CanSave()
        {
            bool result = false;

            if (SelectedType != null)
            {
                if (Convert.ToInt32(SelectedType) > 0 && SelNewDeviceTypeList != null)
                {
                    if (NewText != null && !String.Equals(NewText, ""))
                    {
                        if (!EditActive)
                        {
                            result = true;
                        }
                        else if (SelEditDeviceTypeList != null && EditText != null && !String.Equals(EditText, ""))
                        {
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        private void Save()
        {
            try
            {

                // Both setups are written to the same operation type ID; the final boolean selects
                // "new" (true) or "edit" (false). A null device selection is stored as an empty
                // string.
                DataAccess.UpdateSearchType(Convert.ToInt32(SelectedType), NewActive, NewDuration, SelNewDeviceTypeList == null ? "" : SelNewDeviceTypeList.ToString(), NewText, true);
                DataAccess.UpdateSearchType(Convert.ToInt32(SelectedType), EditActive, EditDuration, SelEditDeviceTypeList == null ? "" : SelEditDeviceTypeList.ToString(), EditText, false);
                _messageBoxService.Show("SuccessMessage", "Info", GenericMessageBoxButton.Ok);
            }
            catch (Exception ex)
            {
                // An exception from either update skips the success box. The exception is logged
                // and its message is shown instead.
                Log.Instance.WriteNew(LogMesssageType.Normal, ex);
                _messageBoxService.Show(ex.Message, "Info1", GenericMessageBoxButton.Ok);
            }

        }

        /// <summary>
        /// Null or empty text is ignored, so the previous language and part values stay on screen.
        /// </summary>
        private void ShellTabControlMessageChange(string message)
        {
            if (message == null || String.Equals(message, ""))
                return;

            // Records the culture name of the active Windows Forms input language, so the view can
            // show which keyboard layout is in use.
            CurrentLanguageKeyBoard = System.Windows.Forms.InputLanguage.CurrentInputLanguage.Culture.Name;
            PartOfMessage = CommonFunc.PartOfSMS(message).ToString();
        }

        public RelayCommand ShowTemplateCommand
        {
            get { return _showTemplateCommand ?? (_showTemplateCommand = new RelayCommand(ShowTemplate)); }
        }

        #endregion

        #region Event Handlers

        protected virtual void TextBoxSelectionChanged(RoutedEventArgs e)
        {
            // The caret position is stored in one field that both text boxes share. Whichever box
            // last raised the event decides where the next pattern is inserted.
            selectionStart = (e.OriginalSource as System.Windows.Controls.TextBox).SelectionStart;
        }

        /// <summary>
        /// Inserts the clicked parameter's pattern into EditText. The caret value is copied first,
        /// so the new caret position is computed from the insertion point even if selectionStart
        /// changes while the text is replaced.
        /// </summary>
        private void AddPatternButtonClick(object sender, RoutedEventArgs e)
        {
            int redifinedSelectionStart = selectionStart;
            // The button's Content is the parameter name. CommonFunc.EditCharacters transforms it
            // before it is wrapped in angle brackets.
            string pattern = CommonFunc.EditCharacters(((System.Windows.Controls.ContentControl)sender).Content.ToString());
            if (EditText == null)
            {
                EditText = "";
            }
            // A caret at or past the end appends the pattern. Otherwise the text is split at the
            // caret. Example: EditText "Hello world", caret 6, pattern "Name" gives "Hello
            // <Name>world".
            if (selectionStart >= EditText.Length)
            {
                EditText = EditText + "<" + pattern + ">";
            }
            else
            {
                EditText = EditText.Substring(0, selectionStart) + "<" + pattern + ">" + EditText.Substring(selectionStart, EditText.Length - selectionStart);
            }
            MessageChangeCommand.Execute(EditText);
            // In the example above, the caret moves to 6 + 6 = 12, just after the inserted
            // "<Name>", so the next pattern follows it.
            selectionStart = redifinedSelectionStart + ("<" + pattern + ">").Length;
        }

        /// <summary>
        /// Same insertion logic as AddPatternButtonClick, but it targets NewText. It uses the same
        /// shared caret field.
        /// </summary>
        private void AddNewPatternButtonClick(object sender, RoutedEventArgs e)
        {
            int redifinedSelectionStart = selectionStart;
            string pattern = CommonFunc.EditCharacters(((System.Windows.Controls.ContentControl)sender).Content.ToString());

            if (NewText == null)
            {
                NewText = "";
            }
            if (selectionStart >= NewText.Length)
            {
                NewText = NewText + "<" + pattern + ">";
            }
            else
            {
                NewText = NewText.Substring(0, selectionStart) + "<" + pattern + ">" + NewText.Substring(selectionStart, NewText.Length - selectionStart);
            }
            MessageChangeCommand.Execute(NewText);
            selectionStart = redifinedSelectionStart + ("<" + pattern + ">").Length;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds two parallel button sets from the parameters of the selected type. Each parameter
        /// gets one button wired to the "new" text and one wired to the "edit" text. Without a
        /// selected type it returns early and the old lists stay as they are.
        /// </summary>
        private void InitPatternTemplate()
        {
            if (SelectedType == null)
                return;

            _newPatternList = new List<BasicButton>();
            _editPatternList = new List<BasicButton>();

            // Casting the boxed type ID directly to enumPatternMode needs the object to hold a
            // value whose type matches the enum's underlying type.
            olvParamterType = DataAccess.GetPatternMessage((enumPatternMode)SelectedType);

            Style style;
            style = (Style)Application.Current.FindResource("PatternButtonStyle");

            Thickness margin = new Thickness(0, 2.5, 0, 0);
            if (olvParamterType != null && olvParamterType.Count() > 0)
            {
                foreach (Parameter p in olvParamterType)
                {
                    // The width grows with the name. For example, a 6-character name gives 6 × 5 +
                    // 40 = 70. The name is "NewButton" followed by a random number from 0 to 999,
                    // so two buttons can get the same name.
                    btn = new BasicButton()
                    {
                        Name = "NewButton" + rand.Next(1000).ToString(),
                        Width = p.Name.Length * 5 + 40,
                        Content = p.Name,
                        HiddenValueMe = p.ParameterID.ToString(),
                        IsSelected = false,
                        Style = style,
                        Margin = margin,
                        IsTabStop = false
                    };

                    // The button is wired to the handler that inserts into NewText. Its twin below
                    // is wired to the handler for EditText.
                    btn.Click += new RoutedEventHandler(AddNewPatternButtonClick);

                    _newPatternList.Add(btn);

                    btn = new BasicButton()
                    {
                        Name = "NewButton" + rand.Next(1000).ToString(),
                        Width = p.Name.Length * 5 + 40,
                        Content = p.Name,
                        HiddenValueMe = p.ParameterID.ToString(),
                        IsSelected = false,
                        Style = style,
                        Margin = margin,
                        IsTabStop = false
                    };

                    btn.Click += new RoutedEventHandler(AddPatternButtonClick);

                    _editPatternList.Add(btn);
                }

                // The fields already point at the freshly built lists. Passing copies gives the
                // setters a different reference, so their equality checks pass and PropertyChanged
                // is raised.
                NewPatternList = new List<BasicButton>(_newPatternList);
                EditPatternList = new List<BasicButton>(_editPatternList);
            }
        }

        #endregion

        #region Field

        private readonly IMessageBoxService _messageBoxService;
        /// <summary>
        /// The field is created each time the template dialog opens.
        /// </summary>
        private ModalDialogService _modalDialogService;

        private RelayCommand<RoutedEventArgs> _msgSelectionChangedCommand;
        private RelayCommand<string> _messageChangeCommand;
        private RelayCommand _saveCommand;
        private RelayCommand _showTemplateCommand;
        private readonly FrameNavigationService _navigationService;
        /// <summary>
        /// The most recently built pattern button. It is reused as scratch space while
        /// InitPatternTemplate runs its loop.
        /// </summary>
        private BasicButton btn;
        private Random rand;
        private string _currentLanguageKeyBoard;
        private string _partOfLAnguage;

        private List<BasicButton> _newPatternList;
        private List<Sms.DAL.Parameter> olvParamterType;

        private List<Sms.DAL.OperatinType> olvTypeList;

        /// <summary>
        /// The chosen operation type ID, boxed. CanSave, Save and InitPatternTemplate all read this
        /// field.
        /// </summary>
        private object SelectedType;
        /// <summary>
        /// The caret index of the last text box that reported a selection change. It is read and
        /// advanced by both pattern-insert handlers.
        /// </summary>
        private int selectionStart;
        private string _editText;
        private int _editDuration;
        private object selectedEditOption;
        private ObservableCollection<ListItem> olvEditType;
        private bool _editActive;
        private List<BasicButton> _editPatternList;
        private string _newText;
        private bool _newActive;
        private int _newDuration;
        private object selectedNewOption;
        private ObservableCollection<ListItem> olvNewType;

        #endregion

        /// <summary>
        /// Opens the template list modally at a fixed size of 698 × 623. The view is wrapped in a
        /// DialogViewBase, and a new TemplateViewModel shares this instance's message box and
        /// navigation services.
        /// </summary>
        private void ShowTemplate()
        {
            Templates view = new Templates();
            view.HeaderBar1.DialogWindow=true;
            view.Height = 623;
            view.Width = 698;

            _modalDialogService = new ModalDialogService();
            var viewbase = new DialogViewBase(view);
            TemplateViewModel vm = new TemplateViewModel(_messageBoxService, _navigationService);

            // The callback runs after the dialog closes. It reads the grid's selected template
            // only when the dialog's result is true.
            _modalDialogService.ShowDialog<TemplateViewModel>(viewbase, vm, (TemplateViewModel vm1) =>
            {
                if (viewbase.DialogResult.Equals(true))
                {
                    SMSTemplate id = (SMSTemplate)view.grdTemplateList.SelectedItem;
                }
            }, true);
        }
    }
}
