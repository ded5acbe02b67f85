/*
 * Keeps the recipient list for an SMS send as a list of toggle buttons, each holding its person
 * code and mobile number in HiddenValueMe as "code;number", with -1 as the code for numbers that
 * did not come from a person. Numbers arrive by four routes: the typed NewNumber, people picked in
 * modal list dialogs (all passed through AddNumberRange), buttons returned by a number-creator
 * dialog, and a text file. Each route drops numbers already in the list, then refreshes NumberList
 * and CountNumber. lstNumber is the shared state: commands change it in place, then assign a copy
 * of it to NumberList so bindings are notified, and SendNumber builds the outgoing SmsNumber list
 * from it.
 */
namespace  Sms.Design.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.Security.Cryptography;
    using System.Diagnostics;
    using System.Collections;
    using System.Windows;
    using System.Windows.Forms;
    using System.Data;
    using Sms.Design.NavigationService;
    using Sms.Controls.MyUserControl;
    using Sms.DAL;
    using Sms.Design.DialogService;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using Sms.Common;
    using Sms.Design.Views.Dialogs;
    using Sms.Design.Views;
    using Application = System.Windows.Application;
    using MyUserControl = Sms.Controls.MyUserControl;

    /// <summary>
    /// View model behind the recipient-number panel; it is built with a message box service and a
    /// navigation service, and the navigation service is passed on to each dialog view model it
    /// opens.
    /// </summary>
    public class ShowNumberViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the button most recently built by AddNumberCommandOnClick; it is reassigned on
        /// every valid entry, so it only points at the latest one.
        /// </summary>
        MyUserControl.BasicButton mnuRoot = null;
        /// <summary>
        /// Replaced with a new ModalDialogService each time one of the list dialogs is opened.
        /// </summary>
        ModalDialogService _modalService;
        /// <summary>
        /// Backing list for NumberList and the source for SendNumber and CountNumber; the
        /// NumberList setter swaps it for the list it is given.
        /// </summary>
        private List<MyUserControl.BasicButton> lstNumber;
        /// <summary>
        /// Only written by the SendNumber setter; the SendNumber getter builds its result from
        /// lstNumber.
        /// </summary>
        List<SmsNumber> list_send;
        readonly FrameNavigationService _navigationservice;
        readonly IMessageBoxService _messageBoxService;
        string _newnumber;
        string _counnumber;
        /// <summary>
        /// Used only to add a suffix from 0 to 999 to the Name of each new button.
        /// </summary>
        Random rnd;

        /// <summary>
        /// Signature for AddNumber handlers: a true return cancels the add.
        /// </summary>
        public delegate bool AddNumberHandler();

        /// <summary>
        /// Raised before a typed add, the number-creator dialog and the file import; if several
        /// handlers are attached, the delegate call returns only the last handler's result.
        /// </summary>
        public event AddNumberHandler AddNumber;

        #region ICommand
        private RelayCommand addNumberCommand;
        private RelayCommand selectAllNumberCommand;
        private RelayCommand removeSelNumberCommand;

        private RelayCommand _showPersonListCommand;
        private RelayCommand _showMemberListCommand;
        private RelayCommand _showStaffListCommand;
        private RelayCommand _showPhoneBookCommand;
        private RelayCommand _showNumberCreatorCommand;
        private RelayCommand _fromTxtFileCommand;

        #endregion
        /// <summary>
        /// Starts with an empty lstNumber, so NumberList and SendNumber are empty lists and
        /// CountNumber stays null until a first add or removal.
        /// </summary>
        public ShowNumberViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
        {
            rnd = new Random();
            this._navigationservice = navigationService;
            this.lstNumber = new List<MyUserControl.BasicButton>();
            _messageBoxService = messageBoxService;
        }

        #region Method
        /// <summary>
        /// Adds the typed NewNumber as a single recipient with code -1, unless an AddNumber handler
        /// cancels or the number fails validation.
        /// </summary>
        private void AddNumberCommandOnClick()
        {
            // Stays false when no handler is attached, so the add goes ahead.
            bool _flag = false;
            if (this.AddNumber != null)
                _flag = this.AddNumber();
            if (_flag)
                return;

            // Invalid input shows an error and leaves NewNumber as typed; valid input always
            // clears NewNumber, whether or not it was added.
            if (Common.CommonFunc.ValidMobileNumber(this.NewNumber))
            {
                mnuRoot = new MyUserControl.BasicButton();
                // The suffix is between 0 and 999.
                mnuRoot.Name = "btnnum" + rnd.Next(1000).ToString();
                // Width grows with the text: an 11-character number gives 40 + 11 * 5 = 95.
                mnuRoot.Width = 40 + (this.NewNumber.Length) * 5;
                mnuRoot.Content = this.NewNumber;
                // The "-1;" prefix puts the number after the separator, where the duplicate checks
                // and SendNumber read it, and gives SendNumber a PersonId of -1.
                mnuRoot.HiddenValueMe = "-1;" + this.NewNumber;
                mnuRoot.IsSelected = false;
                mnuRoot.Style = ((Style)Application.Current.FindResource("toogleButtonStyle"));
                mnuRoot.Margin = new Thickness(0, 2.5, 0, 0);
                mnuRoot.IsTabStop = false;
                mnuRoot.Click += new RoutedEventHandler(mnuRoot_Click);
                // Duplicate test: each stored number and the new one are normalised with
                // NormalMobileNumber, and the new one counts as present if it appears anywhere
                // inside a stored one (a substring match, not equality).
                if (lstNumber.Where(x => CommonFunc.NormalMobileNumber(x.HiddenValueMe.Split(';')[1]).Contains(CommonFunc.NormalMobileNumber(this.NewNumber))).Count() == 0)
                {
                    lstNumber.Add(mnuRoot);
                    // A new list object is assigned because the NumberList setter ignores a value
                    // that is the same reference as the current list.
                    this.NumberList = new List<MyUserControl.BasicButton>(lstNumber);
                }
                else
                {
                    _messageBoxService.Show("این شماره قبلا به لیست اضافه شده است", "خطا", GenericMessageBoxButton.Ok);
                }
                this.NewNumber = "";
                this.CountNumber = lstNumber.Count.ToString();
            }
            else
            {
                _messageBoxService.Show("لطفا یک شماره تلفن وارد نمایید", "خطا", GenericMessageBoxButton.Ok);
            }

        }

        /// <summary>
        /// Shared Click handler for every button this class creates; it flips the button's
        /// selection, which RemoveSelNumberNumberCommandOnClick later reads.
        /// </summary>
        void mnuRoot_Click(object sender, RoutedEventArgs e)
        {
            MyUserControl.BasicButton _btn = (MyUserControl.BasicButton)sender;
            // Convert.ToBoolean turns a null IsSelected into false, so a first click on an unset
            // button selects it.
            _btn.IsSelected = !Convert.ToBoolean(_btn.IsSelected);
        }

        /// <summary>
        /// Turns people into recipient buttons and appends the ones whose numbers are new,
        /// reporting three counts through the ref parameters: added, rejected for an invalid
        /// mobile, and skipped as already present. The counts are reset to zero first, so callers
        /// may pass any values.
        /// </summary>
        public void AddNumberRange(List<Person> lst, ref int valid_num, ref int invalid_num, ref int repeat_num)
        {
            valid_num = 0;
            invalid_num = 0;
            repeat_num = 0;
            // The style and margin are looked up once and shared by every button built in this
            // call.
            Style sstyle = ((Style)Application.Current.FindResource("toogleButtonStyle"));
            Thickness thickness = new Thickness(0, 2.5, 0, 0);

            List<MyUserControl.BasicButton> lstValidNumber = new List<MyUserControl.BasicButton>();

            ((from n in lst
              where CommonFunc.ValidMobileNumber(n.Mobile)
              select n).Distinct()).ToList().ForEach(per =>
              {
                  // Only people whose Mobile passes ValidMobileNumber reach here; Distinct removes
                  // repeats using Person's own equality.
                  MyUserControl.BasicButton btn = new MyUserControl.BasicButton();
                  btn.Name = "btnnum" + rnd.Next(1000).ToString();

                  // The label is the full name, or the mobile number when the trimmed name is
                  // empty, and the width follows its length: a 12-character name gives 40 + 12 * 5
                  // = 100.
                  btn.Width = 40 + ((per.FullName.Trim() == "" ? per.Mobile : per.FullName).Length) * 5;
                  btn.Content = per.FullName.Trim() == "" ? per.Mobile : per.FullName;
                  // Stores the person's Code before the separator so SendNumber can parse it back
                  // into PersonId.
                  btn.HiddenValueMe = per.Code + ";" + per.Mobile;
                  btn.IsSelected = false;
                  btn.Style = sstyle;
                  btn.Margin = thickness;
                  btn.IsTabStop = false;
                  btn.Click += new RoutedEventHandler(mnuRoot_Click);

                  lstValidNumber.Add(btn);
              });

            // Counted from the full input, before Distinct, so repeated invalid entries each
            // count.
            invalid_num = lst.Where(per => !CommonFunc.ValidMobileNumber(per.Mobile)).Count();

            // Snapshot of the normalised numbers already listed, built before anything is
            // appended. Because _vlist and _rlist are lazy, the counts and the AddRange below all
            // test against this snapshot rather than the growing list.
            HashSet<string> set = new HashSet<string>(lstNumber.Select(x => CommonFunc.NormalMobileNumber(x.HiddenValueMe.Split(';')[1])));
            //added to numberlist
            var _vlist = lstValidNumber.Where(x => !set.Contains(CommonFunc.NormalMobileNumber(x.HiddenValueMe.Split(';')[1])));
            // Example: two valid people, one whose number is already listed, gives valid_num 1 and
            // repeat_num 1; the two counts always sum to lstValidNumber.Count.
            valid_num = _vlist.Count();

            //repeated
            var _rlist = lstValidNumber.Where(x => set.Contains(CommonFunc.NormalMobileNumber(x.HiddenValueMe.Split(';')[1])));
            repeat_num = _rlist.Count();

            // Enumerates _vlist again, using the same snapshot, so exactly valid_num buttons are
            // appended.
            lstNumber.AddRange(_vlist);

            // A copy is assigned so the setter sees a new reference and raises change
            // notifications for NumberList and SendNumber.
            this.NumberList = new System.Collections.Generic.List<Sms.Controls.MyUserControl.BasicButton>(lstNumber);
            this.NewNumber = "";
            this.CountNumber = lstNumber.Count.ToString();
        }

        /// <summary>
        /// Same as AddNumberRange, but first empties the current list, so every valid input number
        /// is counted as added and none as repeated.
        /// </summary>
        public void ClearAndAddNumberRange(List<Person> lst, ref int valid_num, ref int invalid_num, ref int repeat_num)
        {
            valid_num = 0;
            invalid_num = 0;
            repeat_num = 0;
            this.lstNumber.Clear();
            this.AddNumberRange(lst, ref valid_num, ref invalid_num, ref repeat_num);
        }

        /// <summary>
        /// Empties the recipient list and notifies bindings. CountNumber is not updated here.
        /// </summary>
        public void ClearNumberList()
        {
            this.SendNumber.Clear();
            this.lstNumber.Clear();
            this.NumberList = new List<MyUserControl.BasicButton>(this.lstNumber);
        }
        #endregion

        #region Property
        /// <summary>
        /// Exposes lstNumber itself, so anything that changes the returned list also changes this
        /// view model's state.
        /// </summary>
        public List<MyUserControl.BasicButton> NumberList
        {
            get
            {
                return lstNumber;
            }
            set
            {
                // Reference check: assigning the list that is already stored raises no
                // notification, which is why callers always pass a fresh copy.
                if (lstNumber == value)
                    return;
                // Later in-place changes by the commands go to this new list object.
                lstNumber = value;
                RaisePropertyChanged("NumberList");
                RaisePropertyChanged("SendNumber");
            }
        }
        /// <summary>
        /// Recipient numbers in send form, rebuilt on every get, so changes to the returned list
        /// are not kept.
        /// </summary>
        public List<SmsNumber> SendNumber
        {
            get
            {
                // Each button's HiddenValueMe "code;number" is split: the first part is parsed as
                // PersonId and the second becomes Number. For example, "-1;number" gives PersonId
                // -1. int.Parse throws if the first part is not an integer.
                return (List<SmsNumber>)(from n in lstNumber
                                         select new SmsNumber
                                         {
                                             PersonId = int.Parse(n.HiddenValueMe.Split(';')[0]),
                                             Number = n.HiddenValueMe.Split(';')[1]
                                         }).ToList();
            }
            // Stores into list_send and raises SendNumber, but the getter never reads list_send.
            set
            {
                if (list_send == value)
                    return;
                list_send = value;
                RaisePropertyChanged("SendNumber");
            }
        }
        public string NewNumber
        {
            get { return _newnumber; }
            set
            {
                if (_newnumber != value)
                {
                    _newnumber = value;
                    RaisePropertyChanged("NewNumber");
                }
            }
        }
        public string CountNumber
        {
            get
            {
                return _counnumber;
            }
            set
            {
                if (_counnumber != value)
                {
                    _counnumber = value;
                    RaisePropertyChanged("CountNumber");
                }
            }
        }

        #endregion

        #region ICommand
        /// <summary>
        /// Each command is created on first access and then reused, so bindings always get the same
        /// instance.
        /// </summary>
        public RelayCommand AddNumberCommand
        {
            get
            {
                {
                    return addNumberCommand ?? (addNumberCommand = new RelayCommand(AddNumberCommandOnClick));
                }
            }
        }
        public RelayCommand SelectAllNumberCommand
        {
            get
            {
                {
                    return selectAllNumberCommand ?? (selectAllNumberCommand = new RelayCommand(SelectAllNumberCommandOnClick));
                }
            }
        }
        public RelayCommand RemoveSelNumberNumberCommand
        {
            get
            {
                {
                    return removeSelNumberCommand ?? (removeSelNumberCommand = new RelayCommand(RemoveSelNumberNumberCommandOnClick));
                }
            }
        }
        public RelayCommand ShowPersonListCommand
        {
            get
            {
                return _showPersonListCommand ?? (_showPersonListCommand = new RelayCommand(ShowPersonListCommandOnClick));

            }
        }
        public RelayCommand ShowMemberListCommand
        {
            get
            {
                return _showMemberListCommand ?? (_showMemberListCommand = new RelayCommand(ShowMemberListCommandOnClick));

            }
        }
        public RelayCommand ShowStaffListCommand
        {
            get
            {
                return _showStaffListCommand ?? (_showStaffListCommand = new RelayCommand(ShowStaffListCommandOnClick));

            }
        }
        public RelayCommand ShowPhoneBookCommand
        {
            get
            {
                return _showPhoneBookCommand ?? (_showPhoneBookCommand = new RelayCommand(ShowPhoneBookCommandOnClick));

            }
        }
        public RelayCommand ShowNumberCreatorCommand
        {
            get
            {
                return _showNumberCreatorCommand ?? (_showNumberCreatorCommand = new RelayCommand(ShowNumberCreatorCommandOnClick));

            }
        }
        public RelayCommand FromTxtFileCommand
        {
            get
            {
                return _fromTxtFileCommand ?? (_fromTxtFileCommand = new RelayCommand(FromTxtFileCommandOnClick));

            }
        }

        #endregion



        /// <summary>
        /// Marks every listed button as selected, then reassigns a copy so bindings refresh.
        /// </summary>
        private void SelectAllNumberCommandOnClick()
        {
            foreach (MyUserControl.BasicButton _btn in lstNumber)
            {
                _btn.IsSelected = true;
            }
            this.NumberList = new List<MyUserControl.BasicButton>(lstNumber);
        }
        /// <summary>
        /// Removes all selected buttons from the list and updates the count.
        /// </summary>
        private void RemoveSelNumberNumberCommandOnClick()
        {
            // ToList copies the selected buttons first, so removing from lstNumber in the loop
            // does not change the collection being enumerated. Buttons whose IsSelected is null or
            // false stay.
            var _list = ((IEnumerable<BasicButton>)lstNumber).OfType<BasicButton>().Where(rb => rb.IsSelected == true).ToList();

            foreach (MyUserControl.BasicButton _btn in _list)
            {
                // Detaches the shared Click handler from the removed button.
                _btn.Click -= new RoutedEventHandler(mnuRoot_Click);
                lstNumber.Remove(_btn);
            }

            this.NumberList = new List<MyUserControl.BasicButton>(lstNumber);
            this.CountNumber = lstNumber.Count.ToString();
        }

        /// <summary>
        /// Opens the person list in SmsSend mode as a modal dialog; when the user confirms with at
        /// least one person selected, those people go through AddNumberRange and a summary of the
        /// counts is shown.
        /// </summary>
        private void ShowPersonListCommandOnClick()
        {
            PersonList personlist = new PersonList();

            personlist.Title = (string)Application.Current.FindResource("PersonListTitle");
            personlist.HeaderBar1.DialogWindow = true;

            var dialogpersonlist = new DialogViewBase(personlist);
            var viewModel = new PersonListViewModel(_messageBoxService, _navigationservice, enumPersonListMode.SmsSend);
            _modalService = new ModalDialogService();
            // The callback receives the dialog's view model and runs after the dialog closes; the
            // final argument is passed as true to ShowDialog.
            _modalService.ShowDialog(dialogpersonlist, viewModel, vm =>
            {
                // Cancelling, closing, or confirming with no selection adds nothing and shows no
                // message.
                if (dialogpersonlist.DialogResult == true && vm.SelectedPersons != null && vm.SelectedPersons.Count > 0)
                {
                    int valid_num = 0, invalid_num = 0, repeat_num = 0;
                    // CursorService.SetBusyState is called before and after the add, with no
                    // arguments either time.
                    CursorService.SetBusyState();
                    this.AddNumberRange(vm.SelectedPersons, ref valid_num, ref invalid_num, ref repeat_num);
                    CursorService.SetBusyState();

                    // Only the nonzero counts get a line in the summary, in the order added,
                    // invalid, repeated.
                    string _result = "";
                    if (valid_num > 0) _result = valid_num.ToString() + " مخاطب به لیست گیرندگان اضافه شد." + Environment.NewLine;
                    if (invalid_num > 0) _result = _result + invalid_num.ToString() + " مخاطب به علت نداشتن شماره موبایل معتبر به لیست گیرندگان اضافه نشد." + Environment.NewLine;
                    if (repeat_num > 0) _result = _result + repeat_num.ToString() + " مخاطب به علت تکراری بودن به لیست گیرندگان اضافه نشد." + Environment.NewLine;

                    // The summary is shown with the same title as the error messages elsewhere in
                    // this class.
                    this._messageBoxService.Show(_result, "خطا", GenericMessageBoxButton.Ok);
                }
            }, true);
        }
        /// <summary>
        /// Same flow as the person list, with the MemberListTitle resource and MemberSend mode.
        /// </summary>
        private void ShowMemberListCommandOnClick()
        {
            PersonList personlist = new PersonList();
            personlist.Title = (string)Application.Current.FindResource("MemberListTitle");
            personlist.HeaderBar1.DialogWindow = true;
            this._modalService = new ModalDialogService();
            var dialogpersonlist = new DialogViewBase(personlist);
            var viewModel = new PersonListViewModel(_messageBoxService, _navigationservice, enumPersonListMode.MemberSend);
            _modalService.ShowDialog(dialogpersonlist, viewModel, vm =>
            {
                if (dialogpersonlist.DialogResult == true && vm.SelectedPersons != null && vm.SelectedPersons.Count > 0)
                {
                    int valid_num = 0, invalid_num = 0, repeat_num = 0;
                    CursorService.SetBusyState();
                    this.AddNumberRange(vm.SelectedPersons, ref valid_num, ref invalid_num, ref repeat_num);
                    CursorService.SetBusyState();

                    string _result = "";
                    if (valid_num > 0) _result = valid_num.ToString() + " مخاطب به لیست گیرندگان اضافه شد." + Environment.NewLine;
                    if (invalid_num > 0) _result = _result + invalid_num.ToString() + " مخاطب به علت نداشتن شماره موبایل معتبر به لیست گیرندگان اضافه نشد." + Environment.NewLine;
                    if (repeat_num > 0) _result = _result + repeat_num.ToString() + " مخاطب به علت تکراری بودن به لیست گیرندگان اضافه نشد." + Environment.NewLine;

                    this._messageBoxService.Show(_result, "خطا", GenericMessageBoxButton.Ok);
                }
            }, true);
        }
        /// <summary>
        /// Same flow as the person list, with the StaffListTitle resource and StaffSend mode.
        /// </summary>
        private void ShowStaffListCommandOnClick()
        {
            PersonList personlist = new PersonList();
            personlist.Title = (string)Application.Current.FindResource("StaffListTitle");
            personlist.HeaderBar1.DialogWindow = true;

            this._modalService = new ModalDialogService();
            var dialogpersonlist = new DialogViewBase(personlist);
            var viewModel = new PersonListViewModel(_messageBoxService, _navigationservice, enumPersonListMode.StaffSend);
            _modalService.ShowDialog(dialogpersonlist, viewModel, vm =>
            {
                if (dialogpersonlist.DialogResult == true && vm.SelectedPersons != null && vm.SelectedPersons.Count > 0)
                {
                    int valid_num = 0, invalid_num = 0, repeat_num = 0;
                    CursorService.SetBusyState();
                    this.AddNumberRange(vm.SelectedPersons, ref valid_num, ref invalid_num, ref repeat_num);
                    CursorService.SetBusyState();

                    string _result = "";
                    if (valid_num > 0) _result = valid_num.ToString() + " مخاطب به لیست گیرندگان اضافه شد." + Environment.NewLine;
                    if (invalid_num > 0) _result = _result + invalid_num.ToString() + " مخاطب به علت نداشتن شماره موبایل معتبر به لیست گیرندگان اضافه نشد." + Environment.NewLine;
                    if (repeat_num > 0) _result = _result + repeat_num.ToString() + " مخاطب به علت تکراری بودن به لیست گیرندگان اضافه نشد." + Environment.NewLine;

                    this._messageBoxService.Show(_result, "خطا", GenericMessageBoxButton.Ok);
                }
            }, true);
        }
        /// <summary>
        /// Same flow using the PhoneBook view and PhoneBookViewModel with mode None; the window
        /// title is not set here.
        /// </summary>
        private void ShowPhoneBookCommandOnClick()
        {
            PhoneBook phonebook = new PhoneBook();
            phonebook.HeaderBar1.DialogWindow = true;
            this._modalService = new ModalDialogService();
            var dialogphonebook = new DialogViewBase(phonebook);
            // Only SelectedPersons is read back from this view model.
            var viewModel = new PhoneBookViewModel(_messageBoxService, _navigationservice, enumPersonListMode.None);
            _modalService.ShowDialog(dialogphonebook, viewModel, vm =>
            {
                if (dialogphonebook.DialogResult == true && vm.SelectedPersons != null && vm.SelectedPersons.Count > 0)
                {
                    int valid_num = 0, invalid_num = 0, repeat_num = 0;
                    CursorService.SetBusyState();
                    this.AddNumberRange(vm.SelectedPersons, ref valid_num, ref invalid_num, ref repeat_num);
                    CursorService.SetBusyState();

                    string _result = "";
                    if (valid_num > 0) _result = valid_num.ToString() + " مخاطب به لیست گیرندگان اضافه شد." + Environment.NewLine;
                    if (invalid_num > 0) _result = _result + invalid_num.ToString() + " مخاطب به علت نداشتن شماره موبایل معتبر به لیست گیرندگان اضافه نشد." + Environment.NewLine;
                    if (repeat_num > 0) _result = _result + repeat_num.ToString() + " مخاطب به علت تکراری بودن به لیست گیرندگان اضافه نشد." + Environment.NewLine;

                    this._messageBoxService.Show(_result, "خطا", GenericMessageBoxButton.Ok);
                }
            }, true);
        }

        /// <summary>
        /// Opens the number-creator dialog, after the AddNumber check, and appends the buttons it
        /// returns, skipping numbers already listed.
        /// </summary>
        private void ShowNumberCreatorCommandOnClick()
        {
            bool _flag = false;
            if (this.AddNumber != null)
                _flag = this.AddNumber();
            if (_flag)
                return;

            NumberCreator phonebook = new NumberCreator();
            phonebook.HeaderBar1.DialogWindow = true;
            this._modalService = new ModalDialogService();
            var dialogphonebook = new DialogViewBase(phonebook);
            var viewModel = new NumberCreatorViewModel(_messageBoxService, _navigationservice);
            _modalService.ShowDialog(dialogphonebook, viewModel, vm =>
            {
                // The buttons are taken from the dialog's NumberList as they are, so their labels,
                // codes and handlers come from that view model; no validation is applied here.
                if (dialogphonebook.DialogResult == true && vm.NumberList != null && vm.NumberList.Count > 0)
                {
                    CursorService.SetBusyState();

                    // Same snapshot technique as AddNumberRange: the set is built before AddRange,
                    // so the lazy counts are not affected by the append.
                    HashSet<string> set = new HashSet<string>(lstNumber.Select(x => CommonFunc.NormalMobileNumber(x.HiddenValueMe.Split(';')[1])));
                    //added to numberlist
                    var _vlist = vm.NumberList.Where(x => !set.Contains(CommonFunc.NormalMobileNumber(x.HiddenValueMe.Split(';')[1])));
                    // This summary has no invalid-number line, since nothing is validated on this
                    // path.
                    int valid_num = _vlist.Count();

                    //repeated
                    var _rlist = vm.NumberList.Where(x => set.Contains(CommonFunc.NormalMobileNumber(x.HiddenValueMe.Split(';')[1])));
                    int repeat_num = _rlist.Count();

                    // Two returned buttons with the same number are both added, because the set
                    // holds only numbers that were listed before this call.
                    lstNumber.AddRange(_vlist);

                    this.NumberList = new System.Collections.Generic.List<Sms.Controls.MyUserControl.BasicButton>(lstNumber);
                    this.NewNumber = "";
                    this.CountNumber = lstNumber.Count.ToString();
                    CursorService.SetBusyState();

                    string _result = "";
                    if (valid_num > 0) _result = valid_num.ToString() + " مخاطب به لیست گیرندگان اضافه شد." + Environment.NewLine;
                    if (repeat_num > 0) _result = _result + repeat_num.ToString() + " مخاطب به علت تکراری بودن به لیست گیرندگان اضافه نشد." + Environment.NewLine;

                    this._messageBoxService.Show(_result, "خطا", GenericMessageBoxButton.Ok);
                }
            }, true);
        }

        /// <summary>
        /// Imports numbers from a text file chosen by the user, after the AddNumber check. Each
        /// line may hold several numbers separated by ';', and each one is validated, tested for a
        /// duplicate and added as a "-1;number" button.
        /// </summary>
        private void FromTxtFileCommandOnClick()
        {
            bool _flag = false;
            if (this.AddNumber != null)
                _flag = this.AddNumber();
            if (_flag)
                return;

            System.Windows.Forms.OpenFileDialog openFileDialog1 = new OpenFileDialog();

            // Set filter options.
            openFileDialog1.DefaultExt = ".txt";
            // Only .txt files are offered in the picker.
            openFileDialog1.Filter = "Text Files (.txt)|*.txt";

            // The title tells the user to put one number on each line.
            openFileDialog1.Title = "فایل متنی کنترل کیفیت شماره ها حاوی یک عدد در هر خط";

            // Call the ShowDialog method to show the dialog box.
            DialogResult userClickedOK = openFileDialog1.ShowDialog();

            // Process input if the user clicked OK.
            if (userClickedOK == DialogResult.OK)
            {
                // Open the selected file to read.
                System.IO.StreamReader sr = new
               System.IO.StreamReader(openFileDialog1.FileName.ToString());

                // Running counts for the summary; unlike AddNumberRange, they are counted per item
                // as the file is read.
                int _valid_num = 0, _invalid_num = 0, _repeat_num = 0;
                Style sstyle = ((Style)Application.Current.FindResource("toogleButtonStyle"));
                Thickness thickness = new Thickness(0, 2.5, 0, 0);
                CursorService.SetBusyState();

                // Read the first line of text
                string line = sr.ReadLine();

                // Continue to read until you reach end of file
                while (line != null)
                {
                    // Each ';'-separated piece is checked on its own; a piece goes to at most one
                    // of the invalid, repeat and added counts.
                    foreach (string item in line.Split(';'))
                    {
                        // The duplicate test after this takes the last 10 characters of the raw
                        // item and looks for them anywhere in a button's HiddenValueMe. Because
                        // lstNumber grows inside the loop, a number that appears twice in the file
                        // is added once and then counted as a repeat.
                        if (!CommonFunc.ValidMobileNumber(item))
                        {
                            _invalid_num += 1;
                        }
                        else if (this.lstNumber.Where(x => x.HiddenValueMe.Contains(item.Substring(item.Length - 10, 10))).Count() != 0)
                        {
                            _repeat_num++;
                        }
                        else
                        {
                            MyUserControl.BasicButton btn = new MyUserControl.BasicButton();
                            btn.Name = "btnnum" + rnd.Next(1000).ToString();
                            // Width follows the raw item's length; for example, 11 characters give
                            // 95.
                            btn.Width = 40 + ((item).Length) * 5;
                            btn.Content = item;
                            // The number is stored as it appears in the file, not normalised.
                            btn.HiddenValueMe = "-1;" + item;
                            btn.IsSelected = false;
                            btn.Style = sstyle;
                            btn.Margin = thickness;
                            btn.IsTabStop = false;
                            btn.Click += new RoutedEventHandler(mnuRoot_Click);

                            // Added straight to lstNumber, so later items in the same file are
                            // checked against it.
                            lstNumber.Add(btn);
                            _valid_num++;
                        }
                    }

                    // Read the next line
                    line = sr.ReadLine();


                }

                //close the file
                sr.Close();

                // Bindings are refreshed once, after the whole file has been read.
                this.NumberList = new System.Collections.Generic.List<Sms.Controls.MyUserControl.BasicButton>(lstNumber);
                this.NewNumber = "";
                this.CountNumber = lstNumber.Count.ToString();
                CursorService.SetBusyState();

                // The summary skips zero counts; if the file had no numbers, the message text is
                // empty.
                string _result = "";
                if (_valid_num > 0) _result = _result + _valid_num.ToString() + " مخاطب به لیست گیرندگان اضافه شد." + Environment.NewLine;
                if (_invalid_num > 0) _result = _result + _invalid_num.ToString() + " مخاطب به علت نداشتن شماره موبایل معتبر به لیست گیرندگان اضافه نشد." + Environment.NewLine;
                if (_repeat_num > 0) _result = _result + _repeat_num.ToString() + " مخاطب به علت تکراری بودن به لیست گیرندگان اضافه نشد." + Environment.NewLine;

                this._messageBoxService.Show(_result, "خطا", GenericMessageBoxButton.Ok);

            }

        }
    }
}
