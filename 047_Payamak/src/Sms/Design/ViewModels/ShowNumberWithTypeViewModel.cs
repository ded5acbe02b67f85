/*
 * Backs a WPF screen where the user builds a list of mobile numbers to send SMS to. Numbers can
 * come from manual entry, the person, member, staff and phone book dialogs, a number-creator
 * dialog or a text file. Each number becomes a BasicButton whose HiddenValueMe holds
 * "personCode;mobile", and every source appends to the shared _NumberList. After a change, a fresh
 * copy of that list is assigned to NumberList so bindings see a new reference, and CountNumber is
 * refreshed. The AddNumber event lets a subscriber cancel the manual, creator and file paths by
 * returning true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Common;
using Sms.Controls.MyUserControl;
using Sms.DAL;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using Sms.Design.Views;
using Sms.Design.Views.Dialogs;

namespace Sms.Design.ViewModels
{
    public class ShowNumberWithTypeViewModel : ViewModelBase
    {
        #region PrivateMember
        /// <summary>
        /// Used only for button names; Next(1000) returns 0 to 999, so names run from button0 to
        /// button999.
        /// </summary>
        private Random rnd = new Random();
        /// <summary>
        /// Holds the button most recently built by the manual-entry or text-file path; it is a
        /// field shared by both commands, not a local.
        /// </summary>
        private BasicButton newButton;
        /// <summary>
        /// Each dialog command replaces this with a new ModalDialogService before showing its
        /// dialog.
        /// </summary>
        private ModalDialogService modalDialogService;

        private readonly FrameNavigationService _navigationService;
        private readonly IMessageBoxService _messageBoxService;
        #endregion


        #region Constructor & Initial

        /// <summary>
        /// Fills the list-type choices and enables all four add sources. NumberList starts as an
        /// empty list, so later Add and AddRange calls on _NumberList have a list to work on.
        /// </summary>
        public ShowNumberWithTypeViewModel( IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {
            _messageBoxService = messageBoxService;

            SetNumberListType(enumPhoneListType.Manual,
                              enumPhoneListType.Person,
                              enumPhoneListType.File);

            EnableAddManualNumber = true;
            EnableAddPersonNumber = true;
            EnableAddWithNumberCreator = true;
            EnableAddNumberFromTxtFile = true;

            NumberList = new List<BasicButton>();
            _navigationService = navigationService;
        }

        #endregion

        /// <summary>
        /// A handler returns true to tell the calling command that the addition was handled or
        /// refused, and the command then stops.
        /// </summary>
        public delegate bool AddNumberHandler();

        /// <summary>
        /// This is a multicast delegate, so with several subscribers the invocation returns only
        /// the last handler's result.
        /// </summary>
        public event AddNumberHandler AddNumber;


        #region Methods

        /// <summary>
        /// Each enum value becomes a ListItem whose Content is the application resource keyed
        /// "NumerListType" plus the enum name, and whose Tag is its integer value. For example,
        /// Manual looks up "NumerListTypeManual". FindResource throws if a key is missing.
        /// </summary>
        public void SetNumberListType(params enumPhoneListType[] phonelisttypes)
        {
            // Writes the backing field directly, so no change notification fires while items are
            // added one at a time.
            _NumerListType = new ObservableCollection<ListItem>();

            foreach (var item in phonelisttypes)
            {
                var listitem = new ListItem { Content = (string)Application.Current.FindResource(@"NumerListType" + item.ToString()), Tag = (int)item };
                NumerListType.Add(listitem);
            }

            // Assigning a copy gives the property a new reference, so its setter passes the
            // equality check and raises a single NumerListType notification.
            NumerListType = new ObservableCollection<ListItem>(NumerListType);
        }

        /// <summary>
        /// Returns three counts through ref parameters. invalid_num counts persons whose mobile
        /// fails ValidMobileNumber. The valid buttons are then split into repeats, whose normalized
        /// number is already listed, and new ones, which are appended. Example: persons A (valid,
        /// new), B (invalid) and C (valid, already listed) give valid 1, invalid 1 and repeat 1.
        /// Numbers repeated inside lst are not compared with each other, because the lookup set
        /// holds only numbers present before this call.
        /// </summary>
        public void AddNumberRange(List<Person> lst ,ref int valid_num, ref int invalid_num, ref int repeat_num)
        {
            valid_num = 0;
            invalid_num = 0;
            repeat_num = 0;

            // The style and margin are looked up once and shared by every button made in this
            // batch.
            var sstyle = (Style)Application.Current.FindResource(@"smallButtonStyle");
            var thickness = new Thickness(0, 2.5, 0, 0);

            var buttonItem = lst
                .Where(per => CommonFunc.ValidMobileNumber(per.Mobile))
                .Select(per =>
                {
                    var basicButton =
                        new BasicButton
                        {
                            Name = @"button" + rnd.Next(1000).ToString(),
                            Width = (string.IsNullOrWhiteSpace(per.FullName) ? per.Mobile : per.FullName).Length * 5 + 40,
                            Content = string.IsNullOrWhiteSpace(per.FullName) ? per.Mobile : per.FullName,
                            HiddenValueMe = per.Code.ToString() + @";" + per.Mobile,
                            IsSelected = false,
                            Style = sstyle,
                            Margin = thickness,
                            IsTabStop = false
                        };
                    return basicButton;
                })
                .ToList();

            // buttonItem is already a materialized list, so the handlers attach to the same
            // instances that newlst and repeat_lst later filter.
            buttonItem.ForEach(x => x.Click += NumberButton_Click);

            invalid_num = lst
                .Count(per => !CommonFunc.ValidMobileNumber(per.Mobile));

            // Both the existing numbers and the incoming ones go through NormalMobileNumber, so
            // the comparison uses one normalized form.
            var numbers = new HashSet<string>(NumberList.Select(x => CommonFunc.NormalMobileNumber(x.HiddenValueMe.Split(';')[1])));

            // This deferred query runs twice, once for Count and once in AddRange. It reads
            // buttonItem rather than _NumberList, and the set was built beforehand, so both runs
            // give the same result.
            var newlst =  buttonItem
                .Where(x => !numbers.Contains(CommonFunc.NormalMobileNumber(x.HiddenValueMe.Split(';')[1])));

            valid_num = newlst.Count();

            var repeat_lst = buttonItem
                .Where(x => numbers.Contains(CommonFunc.NormalMobileNumber(x.HiddenValueMe.Split(';')[1])));

            repeat_num = repeat_lst.Count();


            // New buttons go into the backing list first. A copy is then assigned so the setter
            // sees a new reference and raises NumberList and SelNumber.
            _NumberList.AddRange(newlst);

            NumberList = new List<BasicButton>(_NumberList);

            NewNumber = string.Empty;
            CountNumber = _NumberList.Count.ToString();
        }

        /// <summary>
        /// Toggling IsSelected marks a button for RemoveSelNumberNumberCommand.
        /// </summary>
        private void NumberButton_Click(object sender, RoutedEventArgs e)
        {
            ((BasicButton)sender).IsSelected = !((BasicButton)sender).IsSelected;
        }
        #endregion

        #region Properties

        /// <summary>
        /// These are plain auto-properties with no change notification, so bindings see only the
        /// values they hold when first read.
        /// </summary>
        public bool EnableAddManualNumber { get; set; }
        public bool EnableAddPersonNumber { get; set; }
        public bool EnableAddWithNumberCreator { get; set; }

        public bool EnableAddNumberFromTxtFile { get; set; }


        private string _NewNumber;

        /// <summary>
        /// Holds the typed number read by AddNumberCommand. The setter ignores a value equal to the
        /// current one.
        /// </summary>
        public string NewNumber
        {
            get
            {
                return _NewNumber;
            }
            set
            {
                if (_NewNumber == value)
                    return;

                _NewNumber = value;
                RaisePropertyChanged(@"NewNumber");

            }
        }

        private ObservableCollection<ListItem> _NumerListType;
        public ObservableCollection<ListItem> NumerListType
        {
            get
            {
                return _NumerListType;
            }
            set
            {
                if (_NumerListType == value)
                    return;

                _NumerListType = value;
                RaisePropertyChanged(@"NumerListType");
            }
        }


        /// <summary>
        /// Holds the chosen list-type entry as a plain object, with the same skip-if-equal rule as
        /// the other setters.
        /// </summary>
        private object _SelNumerListType;

        public object SelNumerListType
        {
            get
            {
                return _SelNumerListType;
            }
            set
            {
                if (_SelNumerListType == value)
                    return;

                _SelNumerListType = value;
                RaisePropertyChanged(@"SelNumerListType");
            }
        }

        private List<BasicButton> _NumberList;
        /// <summary>
        /// The equality check compares references. Reassigning the same list would raise nothing,
        /// which is why every caller assigns a new copy. SelNumber is raised too because it is
        /// computed from _NumberList.
        /// </summary>
        public List<BasicButton> NumberList
        {
            get
            {
                return _NumberList;
            }
            set
            {
                if (_NumberList == value)
                    return;

                _NumberList = value;
                RaisePropertyChanged(@"NumberList");
                RaisePropertyChanged(@"SelNumber");
            }
        }

        /// <summary>
        /// Built fresh on every read from all buttons, selected or not. "-1;&lt;mobile&gt;" gives
        /// PersonId -1, the code used for entries typed in or read from a file. Convert.ToInt32
        /// throws if the first part is not an integer.
        /// </summary>
        public List<SmsNumber> SelNumber
        {
            get
            {
                return _NumberList
                    .Select(x =>
                    {
                        var smsNumber = new SmsNumber();
                        smsNumber.PersonId = Convert.ToInt32(x.HiddenValueMe.Split(';')[0]);
                        smsNumber.Number = x.HiddenValueMe.Split(';')[1];
                        return smsNumber;
                    })
                    .ToList();
            }
            set
            {
                if (_SelNumber == value)
                    return;

                _SelNumber = value;
                RaisePropertyChanged(@"NewNumber");
            }
        }
        private List<SmsNumber> _SelNumber;

        private string _CountNumber;

        /// <summary>
        /// Shows the number of entries as text; each path that changes _NumberList sets it from
        /// _NumberList.Count.
        /// </summary>
        public string CountNumber
        {
            get
            {
                return _CountNumber;
            }
            set
            {
                if (_CountNumber == value)
                    return;

                _CountNumber = value;
                RaisePropertyChanged(@"CountNumber");
            }
        }

        #endregion

        #region Command

        private RelayCommand _AddNumberCommand;
        /// <summary>
        /// Created on first access and reused. The flow is: AddNumber may cancel, the input is
        /// validated, a button with person code -1 is built, it is checked for duplicates, and then
        /// it is added or refused with a message.
        /// </summary>
        public RelayCommand AddNumberCommand
        {
            get
            {
                return _AddNumberCommand
                    ?? (_AddNumberCommand = new RelayCommand(() =>
                    {
                        bool r = false;

                        if (AddNumber != null)
                        {
                            r = AddNumber();
                        }

                        if (r)
                        {
                            return;
                        }

                        r = CommonFunc.ValidMobileNumber(NewNumber);

                        if (r == false)
                        {
                            // An invalid number returns here before NewNumber is cleared, so the
                            // typed text stays in place for editing.
                            _messageBoxService.Show("NotSMSNumber", "Attention", GenericMessageBoxButton.Ok);
                            return;
                        }

                        newButton = new BasicButton
                        {
                            Name = "button" + rnd.Next(1000).ToString(),
                            Width = NewNumber.Length * 5 + 40,
                            Content = NewNumber,
                            HiddenValueMe = -1 + ";" + NewNumber,
                            IsSelected = false,
                            Style = (Style)Application.Current.FindResource("smallButtonStyle"),
                            Margin = new Thickness(0, 2.5, 0, 0),
                            IsTabStop = false
                        };

                        newButton.Click += NumberButton_Click;

                        // A number counts as a duplicate when its last 10 characters appear
                        // anywhere in an existing HiddenValueMe, so the same number with a
                        // different prefix is caught. Substring needs NewNumber to have at least
                        // 10 characters.
                        if (_NumberList.Count(x => x.HiddenValueMe.Contains(NewNumber.Substring(NewNumber.Length - 10, 10))) == 0)
                        {
                            _NumberList.Add(newButton);

                            NumberList = new List<BasicButton>(_NumberList);
                        }
                        else
                        {
                            _messageBoxService.Show("This number is already in the list", "Attention", GenericMessageBoxButton.Ok);
                        }

                        // Runs after both a successful add and a duplicate warning, clearing the
                        // input either way.
                        NewNumber = String.Empty;

                        var a = _NumberList.Count();
                        CountNumber = a.ToString();
                    }));
            }
        }

        private RelayCommand _SelectAllNumberCommand;
        /// <summary>
        /// Marks every entry as selected, then assigns a copy so NumberList and SelNumber
        /// notifications fire.
        /// </summary>
        public RelayCommand SelectAllNumberCommand
        {
            get
            {
                return _SelectAllNumberCommand
                    ?? (_SelectAllNumberCommand = new RelayCommand(() =>
                    {
                        foreach (var p in _NumberList)
                        {
                            p.IsSelected = true;
                        }

                        NumberList = new List<BasicButton>(_NumberList);

                    }));
            }
        }

        private RelayCommand _RemoveSelNumberNumberCommand;
        /// <summary>
        /// Removes every entry whose IsSelected is true.
        /// </summary>
        public RelayCommand RemoveSelNumberNumberCommand
        {
            get
            {
                return _RemoveSelNumberNumberCommand
                    ?? (_RemoveSelNumberNumberCommand = new RelayCommand(() =>
                    {
                        // The selected buttons are copied into a separate list first, because
                        // removing from _NumberList while enumerating it would throw
                        // InvalidOperationException.
                        List<BasicButton> Lists = _NumberList.OfType<BasicButton>().Where(x => x.IsSelected == true).ToList();
                        foreach (var p in Lists)
                        {
                            // Detaches the handler from each removed button before it leaves the
                            // list.
                            p.Click -= NumberButton_Click;
                            _NumberList.Remove(p);
                        }
                        NumberList = new List<BasicButton>(_NumberList);

                        CountNumber = _NumberList.Count().ToString();
                    }));
            }
        }

        private RelayCommand _ShowPersonListCommand;
        /// <summary>
        /// Opens the PersonList page as a modal dialog with a PersonListViewModel in PersonList
        /// mode. The callback adds the chosen persons' numbers only when the dialog result equals
        /// true and at least one person was selected.
        /// </summary>
        public RelayCommand ShowPersonListCommand
        {
            get
            {
                return _ShowPersonListCommand
                    ?? (_ShowPersonListCommand = new RelayCommand(() =>
                    {
                        var pagelistperson = new PersonList { Title = (string)Application.Current.FindResource(@"SendUserSms") };

                        pagelistperson.HeaderBar1.DialogWindow = true;

                        var viewmodel = new PersonListViewModel(_messageBoxService, _navigationService, enumPersonListMode.PersonList);

                        var viewbase = new DialogViewBase(pagelistperson);

                        modalDialogService = new ModalDialogService();

                        modalDialogService.ShowDialog(viewbase, viewmodel, vm =>
                        {

                            // Only a result equal to true continues; any other result ends the
                            // callback without changes.
                            bool pagelistperson_SendSmsEvent = viewbase.DialogResult.Equals(true);

                            if (!pagelistperson_SendSmsEvent)
                            {
                                return;
                            }

                            if (viewmodel.SelectedPersons == null || viewmodel.SelectedPersons.Count == 0)
                            {
                                return;
                            }

                            var valid_num = 0;
                            var invalid_num = 0;
                            var repeat_num = 0;
                            var strmessage = "";

                            CursorService.SetBusyState();
                            // The three counters are filled through the ref parameters.
                            AddNumberRange(viewmodel.SelectedPersons, ref valid_num, ref invalid_num, ref repeat_num);
                            CursorService.SetBusyState();

                            strmessage = "";

                            // Each count is concatenated directly with its text key. For valid 3
                            // and repeat 1 this gives
                            // "3PersonListValidCount1PersonListReapetCount". Every selected person
                            // falls into exactly one count, so with a non-empty selection at least
                            // one part is present.
                            if (valid_num > 0)
                                strmessage = strmessage + valid_num + "PersonListValidCount";

                            if (invalid_num > 0)
                                strmessage = strmessage + invalid_num + "PersonListInValidCount";

                            if (repeat_num > 0)
                                strmessage = strmessage + repeat_num + "PersonListReapetCount";

                            _messageBoxService.Show(strmessage, "PersonDialogTitle", GenericMessageBoxButton.Ok);

                        }, true);

                    }));
            }
        }

        private RelayCommand _ShowMemberListCommand;
        /// <summary>
        /// Same flow as ShowPersonListCommand, but the view model runs in MemberList mode and the
        /// title comes from the SendMemberSms resource.
        /// </summary>
        public RelayCommand ShowMemberListCommand
        {
            get
            {
                return _ShowMemberListCommand
                    ?? (_ShowMemberListCommand = new RelayCommand(() =>
                    {
                        var pagelistperson = new PersonList { Title = (string)Application.Current.FindResource(@"SendMemberSms") };

                        pagelistperson.HeaderBar1.DialogWindow = true;

                        var viewmodel = new PersonListViewModel(_messageBoxService, _navigationService, enumPersonListMode.MemberList);
                        var viewbase = new DialogViewBase(pagelistperson);

                        modalDialogService = new ModalDialogService();

                        modalDialogService.ShowDialog(viewbase, viewmodel, vm =>
                        {

                            // Only a result equal to true continues to the import below.
                            var pagelistperson_SendSmsEvent = viewbase.DialogResult.Equals(true);

                            if (!pagelistperson_SendSmsEvent)
                            {
                                return;
                            }

                            if (viewmodel.SelectedPersons == null || viewmodel.SelectedPersons.Count == 0)
                            {
                                return;
                            }

                            var valid_num = 0;
                            var invalid_num = 0;
                            var repeat_num = 0;
                            var strmessage = "";

                            CursorService.SetBusyState();
                            AddNumberRange(viewmodel.SelectedPersons, ref valid_num, ref invalid_num, ref repeat_num);
                            CursorService.SetBusyState();

                            strmessage = "";

                            // Same message composition as the person dialog; the counts always add
                            // up to the number of selected members.
                            if (valid_num > 0)
                                strmessage = strmessage + valid_num + "PersonListValidCount";

                            if (invalid_num > 0)
                                strmessage = strmessage + invalid_num + "PersonListInValidCount";

                            if (repeat_num > 0)
                                strmessage = strmessage + repeat_num + "PersonListReapetCount";

                            _messageBoxService.Show(strmessage, "PersonDialogTitle", GenericMessageBoxButton.Ok);

                        }, true);
                    }));
            }
        }

        private RelayCommand _ShowStaffListCommand;
        /// <summary>
        /// Same flow as ShowPersonListCommand, but the view model runs in StaffList mode and the
        /// title comes from the SendStaffSms resource.
        /// </summary>
        public RelayCommand ShowStaffListCommand
        {
            get
            {
                return _ShowStaffListCommand
                    ?? (_ShowStaffListCommand = new RelayCommand(() =>
                    {
                        var pagelistperson = new PersonList { Title = (string)Application.Current.FindResource(@"SendStaffSms") };

                        pagelistperson.HeaderBar1.DialogWindow = true;

                        var viewmodel = new PersonListViewModel(_messageBoxService, _navigationService, enumPersonListMode.StaffList);

                        var viewbase = new DialogViewBase(pagelistperson);

                        modalDialogService = new ModalDialogService();


                        modalDialogService.ShowDialog(viewbase, viewmodel, vm =>
                        {
                            // Only a result equal to true continues to the import below.
                            var pagelistperson_SendSmsEvent = viewbase.DialogResult.Equals(true);

                            if (!pagelistperson_SendSmsEvent)
                            {
                                return;
                            }

                            if (viewmodel.SelectedPersons == null || viewmodel.SelectedPersons.Count == 0)
                            {
                                return;
                            }

                            var valid_num = 0;
                            var invalid_num = 0;
                            var repeat_num = 0;
                            var strmessage = "";

                            CursorService.SetBusyState();
                            AddNumberRange(viewmodel.SelectedPersons, ref valid_num, ref invalid_num, ref repeat_num);
                            CursorService.SetBusyState();

                            strmessage = "";

                            // Same message composition as the person dialog; the counts always add
                            // up to the number of selected staff entries.
                            if (valid_num > 0)
                                strmessage = strmessage + valid_num + "PersonListValidCount";

                            if (invalid_num > 0)
                                strmessage = strmessage + invalid_num + "PersonListInValidCount";

                            if (repeat_num > 0)
                                strmessage = strmessage + repeat_num + "PersonListReapetCount";

                            _messageBoxService.Show(strmessage, "PersonDialogTitle", GenericMessageBoxButton.Ok);

                        }, true);

                    }));
            }
        }

        private RelayCommand _ShowPhoneBookCommand;
        /// <summary>
        /// Uses the PhoneBook page with a PhoneBookViewModel in PhoneBook mode. After a confirmed
        /// close, its SelectedPersons go through AddNumberRange like the person dialogs.
        /// </summary>
        public RelayCommand ShowPhoneBookCommand
        {
            get
            {
                return _ShowPhoneBookCommand
                    ?? (_ShowPhoneBookCommand = new RelayCommand(() =>
                    {
                        var phonebook = new PhoneBook();
                        phonebook.HeaderBar1.DialogWindow = true;
                        var viewmodel = new PhoneBookViewModel(_messageBoxService, _navigationService, enumPersonListMode.PhoneBook);
                        var viewbase = new DialogViewBase(phonebook);

                        modalDialogService = new ModalDialogService();

                        modalDialogService.ShowDialog(viewbase, viewmodel, vm =>
                        {

                            // Only a result equal to true continues to the import below.
                            var phonebook_SendSms = viewbase.DialogResult.Equals(true);

                            if (!phonebook_SendSms)
                            {
                                return;
                            }

                            if (viewmodel.SelectedPersons == null || viewmodel.SelectedPersons.Count == 0)
                            {
                                return;
                            }

                            var valid_num = 0;
                            var invalid_num = 0;
                            var repeat_num = 0;
                            var strmessage = "";

                            CursorService.SetBusyState();
                            AddNumberRange(viewmodel.SelectedPersons, ref valid_num, ref invalid_num, ref repeat_num);
                            CursorService.SetBusyState();

                            strmessage = "";

                            // Same message composition as the person dialog; the counts always add
                            // up to the number of selected phone book entries.
                            if (valid_num > 0)
                                strmessage = strmessage + valid_num + "PersonListValidCount";

                            if (invalid_num > 0)
                                strmessage = strmessage + invalid_num + "PersonListInValidCount";

                            if (repeat_num > 0)
                                strmessage = strmessage + repeat_num + "PersonListReapetCount";

                            _messageBoxService.Show(strmessage, "PersonDialogTitle", GenericMessageBoxButton.Ok);
                        }, true);

                    }));
            }
        }

        private RelayCommand _ShowNumberCreatorCommand;
        /// <summary>
        /// AddNumber may cancel before the dialog opens. After a confirmed close, the buttons in
        /// the creator's NumberList are split into new and repeated entries against the current
        /// list. No invalid count is kept here.
        /// </summary>
        public RelayCommand ShowNumberCreatorCommand
        {
            get
            {
                return _ShowNumberCreatorCommand
                    ?? (_ShowNumberCreatorCommand = new RelayCommand(() =>
                    {
                        bool r = false;

                        if (AddNumber != null)
                        {
                            r = AddNumber();
                        }

                        if (r)
                        {
                            return;
                        }

                        var numbercreator = new NumberCreator();
                        numbercreator.HeaderBar1.DialogWindow = true;
                        var viewmodel = new NumberCreatorViewModel(_messageBoxService, _navigationService);

                        var viewbase = new DialogViewBase(numbercreator);

                        modalDialogService = new ModalDialogService();

                        modalDialogService.ShowDialog(viewbase, viewmodel, vm =>
                        {
                            // Only a result equal to true continues to the merge below.
                            bool r1 = viewbase.DialogResult.Equals(true);

                            if (r1 == false)
                            {
                                return;
                            }

                            if (viewmodel.NumberList == null || viewmodel.NumberList.Count == 0)
                            {
                                return;
                            }

                            var valid_num = 0;
                            var repeat_num = 0;
                            var strmessage = "";

                            CursorService.SetBusyState();

                            // Builds the set from the list as it is before this merge, so entries
                            // repeated inside the creator's output are not compared with each
                            // other.
                            var validnumberslst = new HashSet<string>(
                                NumberList.Select(x => CommonFunc.NormalMobileNumber(x.HiddenValueMe.Split(';')[1])));


                            // Deferred, like in AddNumberRange: it is counted and then enumerated
                            // by AddRange, and it reads the creator's list, not _NumberList.
                            var addnumberlst = viewmodel.NumberList
                                .Where(x => !validnumberslst.Contains(CommonFunc.NormalMobileNumber(x.HiddenValueMe.Split(';')[1])));

                            valid_num = addnumberlst.Count();

                            var repeatnumberlst = viewmodel.NumberList
                                .Where(x => validnumberslst.Contains(CommonFunc.NormalMobileNumber(x.HiddenValueMe.Split(';')[1])));

                            repeat_num = repeatnumberlst.Count();

                            _NumberList.AddRange(addnumberlst);
                            // A single copy is assigned after the merge so bindings get one
                            // NumberList and SelNumber notification.
                            NumberList = new List<BasicButton>(_NumberList);

                            NewNumber = "";

                            var k = _NumberList.Count();
                            CountNumber = k.ToString();

                            CursorService.SetBusyState();

                            strmessage = "";

                            // Only valid and repeat parts can appear, since this path has no
                            // invalid count.
                            if (valid_num > 0)
                                strmessage = strmessage + valid_num + "PersonListValidCount";

                            if (repeat_num > 0)
                                strmessage = strmessage + repeat_num + "PersonListReapetCount";

                            _messageBoxService.Show(strmessage, "PersonDialogTitle", GenericMessageBoxButton.Ok);
                        }, true);
                    }));
            }
        }

        private RelayCommand _FromTxtFileCommand;
        /// <summary>
        /// AddNumber may cancel before the file picker opens. Each line of the chosen text file is
        /// split on ';', so one line can hold several numbers, and every item is checked on its
        /// own.
        /// </summary>
        public RelayCommand FromTxtFileCommand
        {
            get
            {
                return _FromTxtFileCommand
                    ?? (_FromTxtFileCommand = new RelayCommand(() =>
                    {
                        var r = false;

                        if (AddNumber != null)
                        {
                            r = AddNumber();
                        }

                        if (r)
                        {
                            return;
                        }

                        // Uses the Windows Forms dialog, so the result is compared with
                        // System.Windows.Forms.DialogResult.OK rather than a bool.
                        var openFile = new System.Windows.Forms.OpenFileDialog();

                        openFile.DefaultExt = ".txt";
                        openFile.Filter = "Txt Files (.txt)|*.txt";
                        openFile.Title = @"فایل حاوی شماره یا متن پیام را وارد کنید";

                        var result = openFile.ShowDialog();

                        if (result == System.Windows.Forms.DialogResult.OK)
                        {
                            string mobile = null;
                            // The StreamReader(string) constructor reads UTF-8 by default and
                            // detects a byte order mark if present.
                            StreamReader objReader = new StreamReader(openFile.FileName.ToString());

                            var valid_num = 0;
                            var invalid_num = 0;
                            var repeat_num = 0;
                            var strmessage = "";

                            var sstyle = (Style)Application.Current.FindResource("smallButtonStyle");
                            var thickness = new Thickness(0, 2.5, 0, 0);

                            CursorService.SetBusyState();

                            while ((mobile = objReader.ReadLine()) != null)
                            {
                                // A blank line yields one empty item, which is passed to
                                // ValidMobileNumber like any other item.
                                var str = mobile.Split(';');

                                foreach (var item in str)
                                {
                                    if (!CommonFunc.ValidMobileNumber(item))
                                    {
                                        invalid_num++;
                                        continue;
                                    }

                                    // Each accepted button is added to _NumberList at once, so a
                                    // number that appears twice in the file counts as a repeat the
                                    // second time. Example: the line "A;B;A" adds A and B and
                                    // counts one repeat. The last-10-character rule matches
                                    // AddNumberCommand.
                                    if (_NumberList.Count(x => x.HiddenValueMe.Contains(item.Substring(item.Length - 10, 10))) == 0)
                                    {
                                        newButton = new BasicButton
                                        {
                                            Name = "button" + rnd.Next(1000).ToString(),
                                            Width = item.Length * 5 + 40,
                                            Content = item,
                                            HiddenValueMe = -1 + ";" + item,
                                            IsSelected = false,
                                            Style = sstyle,
                                            Margin = thickness,
                                            IsTabStop = false
                                        };

                                        newButton.Click += NumberButton_Click;

                                        _NumberList.Add(newButton);

                                        valid_num++;
                                    }
                                    else
                                    {
                                        repeat_num++;
                                    }
                                }
                            }

                            objReader.Close();

                            // The list is reassigned once after the whole file is read, not once
                            // per line, so bindings refresh a single time.
                            NumberList = new List<BasicButton>(_NumberList);

                            NewNumber = "";

                            CountNumber = _NumberList.Count().ToString();

                            CursorService.SetBusyState();

                            strmessage = "";

                            // Same message composition as the dialogs; here the counts add up to
                            // the number of ';'-separated items in the file.
                            if (valid_num > 0)
                                strmessage = strmessage + valid_num + "PersonListValidCount";

                            if (invalid_num > 0)
                                strmessage = strmessage + invalid_num + "PersonListInValidCount";

                            if (repeat_num > 0)
                                strmessage = strmessage + repeat_num + "PersonListReapetCount";

                            _messageBoxService.Show(strmessage, "PersonDialogTitle", GenericMessageBoxButton.Ok);
                        }
                    }));
            }
        }

        #endregion
    
    }
}
