/*
 * A WPF view model for editing up to four kinds of SMS reminder, where each kind is offered only
 * if its feature passes the lock check. Choosing a kind through SelTypeList loads that kind's
 * text, offset, send device and active flag from Settings.Default, and rebuilds the clickable
 * parameter buttons from DataAccess. Clicking a parameter button inserts a bracketed token into
 * Text at the caret offset held in the shared site field, which the selection-changed command
 * keeps current. SaveCommand is enabled only while CheckFildsValid holds; it writes the values
 * back to the matching settings and persists them through Settings.Default.Save and
 * DataAccess.SaveSmsSetting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Calbevan.Communication;
using Sms.Common;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using Sms.DAL;
using Microsoft.Win32;
using Sms.Design.Resources;
using Calbevan.Loger;
using Sms.Controls.MyUserControl;
using Sms.Design.Views;
using Sms.Design.Views.Dialogs;
using Sms.Common.Lock;

namespace Sms.Design.ViewModels
{
	public class ReminderViewModel : ViewModelBase
	{
		#region Private Feilds
		//DialogService
		private ModalDialogService _modalDialogService;
		//NavigationService
		private readonly FrameNavigationService _navigationService;
		//MessageBoxService
		private readonly IMessageBoxService _messageBoxService;
		/// <summary>
		/// The button most recently built by CreatePatternList; it is overwritten on each loop
		/// pass, so it only holds the last button created.
		/// </summary>
		private BasicButton SelBtn;
		// پارامترهای الگو ها
		private List<Parameter> patternMessage;
		//Random کلاس
		private Random random;
		/// <summary>
		/// Caret offset inside Text. TextBoxSelectionChanged sets it, and PatternButton_Click reads
		/// it and advances it past each inserted token.
		/// </summary>
		private int site;		
		private List<BasicButton> _PatternList;
		private string _Text;
		private ObservableCollection<ListItem> _TypeList;
		private object _SelTypeList;
		private ObservableCollection<ListItem> _DeviceTypeList;
		private object _SelDeviceType;
		private bool _Active;
		private ObservableCollection<ListItem> _DayTypeList;
		private object _SelDayTypeList;
		private int _Days;
		private string _CurrentLanguageKeyBoard;
		private string _PartOfMessage;
		private RelayCommand<RoutedEventArgs> _MsgSelectionChanged;
		private RelayCommand<string> _MessageChange;
		private RelayCommand _Save;
		private RelayCommand _ShowTemplate;
		#endregion Private Feilds
		#region Constructor
		/// <summary>
		/// Fills the three option lists and selects the first permitted reminder kind. The Random
		/// is built first because assigning SelTypeList runs CreatePatternList, which reads random
		/// to name the buttons.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public ReminderViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
{
    ListItem item;

    {
        Guid guid = Guid.NewGuid();
        // Seeds the generator from the hash of a fresh Guid string, so each instance gets its own
        // seed.
        random = new Random(guid.ToString().GetHashCode());
    }
    TypeList = new ObservableCollection<ListItem>();
    // Each licensed kind is added with Tag 1 to 4. Save, CreatePatternList and the SelTypeList
    // setter all switch on these same numbers, so the tags must stay in step with them.
    if (Features.CheckAccess(Common.Lock.enumFeatures.CanUse_BirthDayReminder))
    {

        string text = (string)((Application)Application.Current).FindResource(ResourceString.BirthDayReminderString);
        item = new ListItem();
        item.Content = text;
        item.Tag = 1;
        this.TypeList.Add(item);
    }
    if (Features.CheckAccess(Common.Lock.enumFeatures.CanUse_LoanReminder))
    {
        string text2 = (string)((Application)Application.Current).FindResource(ResourceString.LoanReminderString);
        item = new ListItem();
        item.Content = text2;
        item.Tag = 2;
        this.TypeList.Add(item);
    }
    if (Features.CheckAccess(Common.Lock.enumFeatures.CanUse_FactorReminder))
    {
        string text3 = (string)((Application)Application.Current).FindResource(ResourceString.FactorReminderString);
        item = new ListItem();
        item.Content = text3;
        item.Tag = 3;
        this.TypeList.Add(item);
    }
    if (Features.CheckAccess(Common.Lock.enumFeatures.CanUse_ChequeReminder))
    {
        string text4 = (string)((Application)Application.Current).FindResource(ResourceString.ChequeReminderString);
        item = new ListItem();
        item.Content = text4;
        item.Tag = 4;
        this.TypeList.Add(item);
    }
    if (this.TypeList.Count > 0)
    {
        // Assigns the Tag, not the ListItem. This runs the SelTypeList setter, which builds the
        // pattern buttons and loads the stored settings before the remaining lists exist. If no
        // kind is licensed, nothing is selected and Save stays disabled.
        SelTypeList = this.TypeList.FirstOrDefault().Tag;
    }

    {
        string text5 = (string)((Application)Application.Current).FindResource(ResourceString.SMSLocalAndOperatorString);
        item = new ListItem();
        item.Content = text5;
        // Device tags are strings, matching the string form that Save stores in the *SendDevice
        // settings and that the SelTypeList setter assigns back.
        item.Tag = "0";
        this.DeviceTypeList = new ObservableCollection<ListItem>();
        this.DeviceTypeList.Add(item);
    }
    {

        string text6 = (string)((Application)Application.Current).FindResource(ResourceString.SMSLocalString);
        item = new ListItem();
        item.Content = text6;
        item.Tag = "1";
        this.DeviceTypeList.Add(item);
    }

    {
        string text9 = (string)((Application)Application.Current).FindResource(ResourceString.Day);
        item = new ListItem();
        item.Content = text9;
        // Day-type tags are ints 0 and 1. Tag 0 forces a zero offset; tag 1 requires a positive
        // Days value (see CheckFildsValid and Save).
        item.Tag = 0;
        this.DayTypeList = new ObservableCollection<ListItem>();
        this.DayTypeList.Add(item);
    }
    {
        string text10 = (string)((Application)Application.Current).FindResource(ResourceString.Minute);
        item = new ListItem();
        item.Content = text10;
        item.Tag = 1;
        this.DayTypeList.Add(item);
    }
    _navigationService = navigationService;
    _messageBoxService = messageBoxService;
    site = 0;
}
		#endregion Constructor
		#region Private Method
		/// <summary>
		/// Rebuilds the parameter buttons for the selected kind. It returns without touching the
		/// old list when nothing is selected.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void CreatePatternList()
{
    if (this.SelTypeList == null)
    {
        return;
    }
    this._PatternList = new List<BasicButton>();
    // SelTypeList holds a boxed Tag from 1 to 4, which is cast straight to enumPatternMode to
    // choose which parameters to load.
    this.patternMessage = DataAccess.GetPatternMessage((enumPatternMode)this.SelTypeList);
    if (((this.patternMessage != null) ? this.patternMessage.Count : 0) > 0)
    {
        foreach (Parameter param in this.patternMessage)
        {
            this.SelBtn = new BasicButton
            {
                Name = "btnParam" + this.random.Next(1000).ToString(),
                Width = (double)(param.Name.Length * 5 + 40),
                Content = param.Name,
                HiddenValueMe = param.ParameterID.ToString() + "",
                IsSelected = false,
                Style = (Style)((Application)Application.Current).FindResource("buttonListStyle"),
                Margin = new Thickness(0.0, 2.5, 0.0, 0.0),
                IsTabStop = false
            };
            // Every button shares one click handler, which tells the buttons apart by their
            // Content.
            this.SelBtn.Click += this.PatternButton_Click;
            this._PatternList.Add(this.SelBtn);
        }
        // Passing a new list reference makes the PatternList setter detect a change and raise
        // PropertyChanged.
        this.PatternList = new List<BasicButton>(this._PatternList);
    }
}

		/// <summary>
		/// Inserts "[name]" into Text at the caret offset held in site. Example: Text "Hello" with
		/// site 2 and token "[Name]" gives "He[Name]llo" and moves site to 8.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void PatternButton_Click(object sender, RoutedEventArgs e)
{
    // The button's Content goes through CommonFunc.EditCharacters before the brackets are added.
    string parameter = "[" + CommonFunc.EditCharacters(((BasicButton)sender).Content.ToString()) + "]";
    if (this.Text == null)
    {
        this.Text = "";
    }
    // The insertion point is captured before Text changes, so the new caret offset is computed
    // from it whatever site holds after the update.
    int position = this.site;
    // An offset equal to or past the end appends the token instead. Example: "Hi " with site 3
    // becomes "Hi [Name]".
    if (this.site < this.Text.Length)
    {
        this.Text = this.Text.Substring(0, this.site) + parameter + this.Text.Substring(this.site, this.Text.Length - this.site);
    }
    else
    {
        this.Text = this.Text + parameter;
    }
    // Runs the same refresh as typing, so PartOfMessage and CurrentLanguageKeyBoard reflect the
    // inserted token.
    this.MessageChangeCommand.Execute(this.Text);
    // Places the caret just after the token, so repeated clicks insert tokens one after another.
    this.site = position + parameter.Length;
}

		/// <summary>
		/// Records the caret position of the message TextBox that raised the event. That position
		/// is where the next parameter token goes.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
protected virtual void TextBoxSelectionChanged(RoutedEventArgs _args)
{
    TextBox textBox = ((_args != null) ? _args.OriginalSource : null) as TextBox;
    this.site = textBox.SelectionStart;
}

		/// <summary>
		/// Refreshes the keyboard-language name and the SMS part count for the given text. Null or
		/// empty text leaves both values as they were.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void SetMessageChanged(string text)
{
    if ((text != null) && (text != string.Empty))
    {
        this.CurrentLanguageKeyBoard = (System.Windows.Forms.InputLanguage.CurrentInputLanguage.Culture.Name);
        // PartOfMessage is the string form of what CommonFunc.PartOfSMS returns for the full text.
        this.PartOfMessage = CommonFunc.PartOfSMS(text).ToString();
    }
}

		/// <summary>
		/// Gives SaveCommand its can-execute result. All three selections must be set, Days must
		/// not be negative and Text must not be empty.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private bool CheckFildsValid()
{
    bool flag;
    flag = (this.SelTypeList != null) && ((this.SelDeviceTypeList != null) && ((this.SelDayTypeList != null) && ((this.Days >= 0) && ((this.Text != null) && (this.Text != string.Empty)))));
    if (flag)
    {
        // With day type 1, a zero offset is rejected. Example: type 1 with Days 0 gives false,
        // while type 0 with Days 0 gives true.
        if (Convert.ToByte(this.SelDayTypeList) == 1)
        {
            flag = this.Days > 0;
        }
    }
    return flag;
}

		/// <summary>
		/// Writes the edited values into the settings of the selected kind, then persists them. Any
		/// exception is logged and shown in a message box, so nothing propagates to the command.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void Save()
{
    try
    {
        byte type = Convert.ToByte(this.SelTypeList);
        // True when day type 0 is selected; in that case the stored offset is 0 whatever Days
        // holds.
        bool flag1 = Convert.ToByte(this.SelDayTypeList) == 0;
        switch (type)
        {
            case 1:
                Settings.Default.BirthDayBit = this.Active;
                Settings.Default.BirthDayText = this.Text;
                if (flag1)
                {
                    Settings.Default.BirthDayDays = 0;
                }
                else
                {
                    // Offsets are stored negated and read back with Math.Abs. Example: Days 3 is
                    // saved as -3 and reloads as Days 3 with day type 1.
                    Settings.Default.BirthDayDays = this.Days * -1;
                }
                // The device tag is stored as its string form, "0" or "1" for the two list
                // entries.
                Settings.Default.BirthDaySendDevice = (string)this.SelDeviceTypeList.ToString();
                break;

            case 2:
                Settings.Default.LoanBit = this.Active;
                Settings.Default.LoanText = this.Text;
                if (flag1)
                {
                    Settings.Default.LoanDays = 0;
                }
                else
                {
                    Settings.Default.LoanDays = this.Days * -1;
                }
                Settings.Default.LoanSendDevice = (string)this.SelDeviceTypeList.ToString();
                break;

            case 3:
                Settings.Default.FactorReciveBit = this.Active;
                Settings.Default.FactorReciveText = this.Text;
                if (flag1)
                {
                    Settings.Default.FactorReciveDays = 0;
                }
                else
                {
                    Settings.Default.FactorReciveDays = this.Days * -1;
                }
                Settings.Default.FactorSendDevice = (string)this.SelDeviceTypeList.ToString();
                break;

            case 4:
                Settings.Default.ChequeBit = this.Active;
                Settings.Default.ChequeText = this.Text;
                if (flag1)
                {
                    Settings.Default.ChequeDays = 0;
                }
                else
                {
                    Settings.Default.ChequeDays = this.Days * -1;
                }
                Settings.Default.ChequeSendDevice = (string)this.SelDeviceTypeList.ToString();
                break;
        }
        // Settings.Default.Save runs before DataAccess.SaveSmsSetting. If either call throws, the
        // catch block reports it instead of the success box.
        Settings.Default.Save();
        DataAccess.SaveSmsSetting();
        this._messageBoxService.Show("", "", GenericMessageBoxButton.Ok);
    }
    catch (Exception exception)
    {
        Log.Instance.WriteNew(LogMesssageType.Error, new object[] { exception });
        this._messageBoxService.Show(exception.Message, "خطا در ذخیره", GenericMessageBoxButton.Ok);
    }
}

		/// <summary>
		/// Opens the template picker as a modal dialog with its own TemplateViewModel. When the
		/// dialog closes with a true DialogResult, the selected template's text replaces Text.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void ShowTemplate()
{
    Templates view = new Templates();
    // Marks the header bar as belonging to a dialog window; the size is fixed at 698 by 623.
    view.HeaderBar1.DialogWindow = true;
    view.Height = 623.0;
    view.Width = 698.0;
    TemplateViewModel templateViewModel = new TemplateViewModel(_messageBoxService, this._navigationService);
    DialogViewBase viewbase = new DialogViewBase(view);
    _modalDialogService = new ModalDialogService();
    this._modalDialogService.ShowDialog<TemplateViewModel>(viewbase, templateViewModel, delegate (TemplateViewModel vm)
    {
        bool response = viewbase.DialogResult;
        if (response)
        {
            // Reads the selection straight from the view's grid once the dialog closes. Only the
            // text is copied; site is left unchanged.
            SMSTemplate selectTemplet = (SMSTemplate)view.grdTemplateList.SelectedItem;
            this.Text = selectTemplet.Text;
        }
    }, true);
}
		#endregion Private Method
		#region Propertyes
		/// <summary>
		/// Buttons bound to the view for inserting parameters; the view is notified only when a
		/// different list instance is assigned.
		/// </summary>
		public List<BasicButton> PatternList
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        return this._PatternList;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    set
    {
        if (this._PatternList != value)
        {
            this._PatternList = value;
            base.RaisePropertyChanged("PatternList");
        }
    }
}

/// <summary>
/// The message being edited. The setter raises a change only for a different string value.
/// </summary>
public string Text
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        return this._Text;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    set
    {
        if (value != this._Text)
        {
            this._Text = value;
            base.RaisePropertyChanged("Text");
        }
    }
}

public ObservableCollection<ListItem> TypeList
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        return this._TypeList;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    set
    {
        if (this._TypeList != value)
        {
            this._TypeList = value;
            base.RaisePropertyChanged("TypeList");
        }
    }
}

/// <summary>
/// Changing the selected kind rebuilds the parameter buttons and then reloads that kind's text,
/// offset, day type, device and active flag from Settings.Default.
/// </summary>
public object SelTypeList
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        return this._SelTypeList;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    set
    {
        bool isRaise = this._SelTypeList != value;
        if (isRaise)
        {
            // The field is assigned before CreatePatternList runs, because that method reads
            // SelTypeList to load the new parameters.
            this._SelTypeList = value;
            this.CreatePatternList();
            switch (Convert.ToByte(this._SelTypeList))
            {
                case 1:
                    this.Text = (string)Settings.Default.BirthDayText;
                    // Days is set before SelDayTypeList. When the stored offset is 0, day type 0
                    // is chosen and its setter zeroes Days again, which matches the stored value.
                    this.Days = Convert.ToInt32(Math.Abs(Settings.Default.BirthDayDays));
                    // A stored offset of 0 maps to day type 0; any other value maps to day type 1.
                    // This is the reverse of the sign handling in Save.
                    if (Settings.Default.BirthDayDays == 0)
                    {
                        this.SelDayTypeList = 0;
                    }
                    else
                    {
                        this.SelDayTypeList = 1;
                    }
                    this.SelDeviceTypeList = Settings.Default.BirthDaySendDevice;
                    this.Active = Settings.Default.BirthDayBit;
                    break;

                case 2:
                    this.Text = (string)Settings.Default.LoanText;
                    this.Days = Convert.ToInt32(Math.Abs(Settings.Default.LoanDays));
                    if (Settings.Default.LoanDays == 0)
                    {
                        this.SelDayTypeList = 0;
                    }
                    else
                    {
                        this.SelDayTypeList = 1;
                    }
                    this.SelDeviceTypeList = Settings.Default.LoanSendDevice;
                    this.Active = Settings.Default.LoanBit;
                    break;

                case 3:
                    this.Text = (string)Settings.Default.FactorReciveText;
                    this.Days = Convert.ToInt32(Math.Abs(Settings.Default.FactorReciveDays));
                    if (Settings.Default.FactorReciveDays == 0)
                    {
                        this.SelDayTypeList = 0;
                    }
                    else
                    {
                        this.SelDayTypeList = 1;
                    }
                    this.SelDeviceTypeList = Settings.Default.FactorSendDevice;
                    this.Active = Settings.Default.FactorReciveBit;
                    break;

                case 4:
                    this.Text = (string)Settings.Default.ChequeText;
                    this.Days = Convert.ToInt32(Math.Abs(Settings.Default.ChequeDays));
                    if (Settings.Default.ChequeDays == 0)
                    {
                        this.SelDayTypeList = 0;
                    }
                    else
                    {
                        this.SelDayTypeList = 1;
                    }
                    this.SelDeviceTypeList = Settings.Default.ChequeSendDevice;
                    this.Active = Settings.Default.ChequeBit;
                    break;
            }
            // Notification for SelTypeList is raised last, after every dependent property has been
            // reloaded.
            base.RaisePropertyChanged("SelTypeList");
        }
    }
}
		

public ObservableCollection<ListItem> DeviceTypeList
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        return this._DeviceTypeList;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    set
    {
        if (this._DeviceTypeList != value)
        {
            this._DeviceTypeList = value;
            base.RaisePropertyChanged("DeviceTypeList");
        }
    }
}

/// <summary>
/// Holds the device tag as a string, both from the list's Tag and from the *SendDevice settings.
/// </summary>
public object SelDeviceTypeList
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        return this._SelDeviceType;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    set
    {
        bool isRaise = this._SelDeviceType != value;
        if (isRaise)
        {
            this._SelDeviceType = value;
            base.RaisePropertyChanged("SelDeviceTypeList");
        }
    }
}

public bool Active
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        return this._Active;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    set
    {
        bool isRaise = this._Active != value;
        if (isRaise)
        {
            this._Active = value;
            base.RaisePropertyChanged("Active");
        }
    }
}

public ObservableCollection<ListItem> DayTypeList
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        return this._DayTypeList;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    set
    {
        if (this._DayTypeList != value)
        {
            this._DayTypeList = value;
            base.RaisePropertyChanged("DayTypeList");
        }
    }
}

/// <summary>
/// Choosing day type 0 resets Days to 0, so a zero offset is what gets validated and saved.
/// </summary>
public object SelDayTypeList
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        return this._SelDayTypeList;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    set
    {
        bool isRaise = this._SelDayTypeList != value;
        if (isRaise)
        {
            this._SelDayTypeList = value;
            if (Convert.ToByte(this._SelDayTypeList) == 0)
            {
                this.Days = 0;
                base.RaisePropertyChanged("Days");
            }
            base.RaisePropertyChanged("SelDayTypeList");
        }
    }
}

/// <summary>
/// The reminder offset count; it is stored negated when day type 1 is saved.
/// </summary>
public int Days
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        return this._Days;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    set
    {
        bool isRaise = this._Days != value;
        if (isRaise)
        {
            this._Days = value;
            base.RaisePropertyChanged("Days");
        }
    }
}

/// <summary>
/// Culture name of the current Windows Forms input language, refreshed by SetMessageChanged.
/// </summary>
public string CurrentLanguageKeyBoard
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        return this._CurrentLanguageKeyBoard;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    set
    {
        bool isRaise = this._CurrentLanguageKeyBoard != value;
        if (isRaise)
        {
            this._CurrentLanguageKeyBoard = value;
            base.RaisePropertyChanged("CurrentLanguageKeyBoard");
        }
    }
}

/// <summary>
/// String form of the SMS part count for the current Text.
/// </summary>
public string PartOfMessage
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        return this._PartOfMessage;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    set
    {
        bool isRaise = this._PartOfMessage != value;
        if (isRaise)
        {
            this._PartOfMessage = value;
            base.RaisePropertyChanged("PartOfMessage");
        }
    }
}

		#region Commands
		
		/// <summary>
		/// Created on first access and cached. It forwards the TextBox's selection event so the
		/// caret offset stays current.
		/// </summary>
		public RelayCommand<RoutedEventArgs> MsgSelectionChangedCommand
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        return this._MsgSelectionChanged ?? (this._MsgSelectionChanged = new RelayCommand<RoutedEventArgs>(delegate (RoutedEventArgs e)
        {
            this.TextBoxSelectionChanged(e);
        }, (RoutedEventArgs r) => true));
    }
}

/// <summary>
/// Created on first access; it is bound to text changes and also run directly after each token
/// insertion.
/// </summary>
public RelayCommand<string> MessageChangeCommand
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        return this._MessageChange ?? (this._MessageChange = new RelayCommand<string>(delegate (string e)
        {
            this.SetMessageChanged(e);
        }));
    }
}

/// <summary>
/// Enabled only while CheckFildsValid returns true; running it calls Save.
/// </summary>
public RelayCommand SaveCommand
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        return this._Save ?? (this._Save = new RelayCommand(delegate
        {
            this.Save();
        }, () => this.CheckFildsValid()));
    }
}

/// <summary>
/// Created on first access and cached; it opens the template dialog.
/// </summary>
public RelayCommand ShowTemplateCommand
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        return this._ShowTemplate ?? (this._ShowTemplate = new RelayCommand(delegate
        {
            this.ShowTemplate();
        }));
    }
}

		#endregion Commands
		#endregion Propertyes
	}
}
