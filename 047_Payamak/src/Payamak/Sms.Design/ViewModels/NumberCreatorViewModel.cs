/*
 * Builds a list of clickable number buttons from a range typed into two 13-character text fields.
 * Setting FromNum or ToNum strips dots and commas, parses both ends and fills CountNumber with the
 * size of the range, which the user may then lower. CreateNumberCommand either adds every number
 * in the range or draws that many random numbers from it, skipping any number whose last ten
 * digits already appear in an existing button's hidden value, and then republishes NumberList as a
 * new list copy. Other commands select all buttons or remove the selected ones, and each button's
 * click toggles its own selection.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Common;
using Sms.Controls.MyUserControl;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Sms.Design.ViewModels
{
    public class NumberCreatorViewModel : ViewModelBase
    {
        /// <summary>
        /// Created once in the constructor and shared by button naming and by the random draws from
        /// the range.
        /// </summary>
        readonly Random random;
        private BasicButton btn;
        private ModalDialogService _modalDialogService;
        private readonly FrameNavigationService _navigationService;
        private readonly IMessageBoxService _messageBoxService;
        /// <summary>
        /// Hold the last parsed range bounds; Recalc, CanXCreate and the create command all rewrite
        /// them, so whichever of these ran last decides their values.
        /// </summary>
        long from = 0;
        long to = 0;

        /// <summary>
        /// The list that the commands change in place; because the NumberList setter only raises a
        /// change for a different reference, each command assigns a fresh copy of this list
        /// afterwards.
        /// </summary>
        List<BasicButton> numberList = new List<BasicButton>();
        public NumberCreatorViewModel(IMessageBoxService messageBoxService,
            FrameNavigationService navigationService)
        {
            random = new Random();
            _messageBoxService = messageBoxService;
            _navigationService = navigationService;
        }

        /// <summary>
        /// Works only when both texts are exactly 13 characters, e.g. "0912.345.6700" and
        /// "0912.345.6709" become 9123456700 and 9123456709 after stripping and parsing, giving a
        /// CountNumber of "10".
        /// </summary>
        private void Recalc()
        {
            if ((FromNum != null) && (ToNum != null) && FromNum.Length == 13 && ToNum.Length == 13)
            {
                from = long.Parse(FromNum.Replace(".", "").Replace(",", ""));
                to = long.Parse(ToNum.Replace(".", "").Replace(",", ""));
                CountNumber = (to - from + 1).ToString();
            }
        }

        public List<BasicButton> NumberList
        {
            get
            {
                return numberList;
            }

            set
            {
                // Reference comparison, so assigning the same list instance raises no
                // notification.
                if (numberList == value)
                    return;
                numberList = value;
                RaisePropertyChanged(nameof(NumberList));
                RaisePropertyChanged(nameof(NumberList));
            }
        }
        string _countNumber;
        public string CountNumber
        {
            get { return _countNumber; }
            set
            {
                if (_countNumber != value)
                {
                    _countNumber = value;
                    RaisePropertyChanged("CountNumber");
                }
            }
        }
        string _fromNum;
        public string FromNum
        {
            get { return _fromNum; }
            set
            {
                // No equality guard, so every assignment recomputes CountNumber, which discards
                // any count the user typed earlier.
                _fromNum = value;
                Recalc();
                RaisePropertyChanged("FromNum");
            }
        }
        string _toNum;
        public string ToNum
        {
            get { return _toNum; }
            set
            {
                _toNum = value;
                Recalc();
                RaisePropertyChanged("ToNum");
            }
        }
        private RelayCommand _CreateNumberCommand;
        public RelayCommand CreateNumberCommand
        {
            get
            {
                return _CreateNumberCommand
                    ?? (_CreateNumberCommand = new RelayCommand(
                    () =>
                    {
                        // Counts generated numbers that were skipped because a matching button
                        // already exists.
                        int e = 0;
                        // Parses again instead of relying on the fields, since CanXCreate must
                        // already have accepted both 13-character texts.
                        from = long.Parse(FromNum.Replace(".", "").Replace(",", ""));
                        to = long.Parse(ToNum.Replace(".", "").Replace(",", ""));
                        Style style = (Style)Application.Current.FindResource("MetroButtonWhiteStyle");
                        Thickness margin = new Thickness(0, 2.5, 0, 0);
                        long rangeCount = to - from + 1;
                        CursorService.SetBusyState();
                        // The count chooses the path: zero or more than the range size shows an
                        // error and stops, equal to the range size adds every number, smaller
                        // draws that many random numbers.
                        if (Convert.ToInt64(CountNumber) == 0)
                        {
                            _messageBoxService.Show("همه شماره ها در لیست وجود دارند!", "خطا",
                                GenericMessageBoxButton.Ok);
                            return;
                        }
                        if (Convert.ToInt64(CountNumber) > rangeCount)
                        {
                            _messageBoxService.Show("شماره قبلا اضافه شده است!", "خطا",
                               GenericMessageBoxButton.Ok);
                            return;
                        }
                        if (Convert.ToInt64(CountNumber) == rangeCount)
                        {
                            // Walks the range inclusively; only the button for the final number
                            // starts out selected.
                            long current = from;
                            while (current <= to)
                            {
                                btn = new BasicButton();
                                btn.Name = "BtnNumCrt_" + random.Next(1000).ToString();
                                // Width grows with the digit count, e.g. a 10-digit number gives
                                // 10 * 5 + 40 = 90.
                                btn.Width = (Convert.ToString(current).Length) * 5 + 40;
                                btn.Content = Convert.ToString(current);
                                // The number after the "-1;" prefix is what the duplicate checks
                                // search in.
                                btn.HiddenValueMe = "-1;" + Convert.ToString(current);
                                btn.IsSelected = current == to ? true : false;
                                btn.Style = style;
                                btn.Margin = margin;
                                btn.IsTabStop = false;
                                btn.Click += new RoutedEventHandler(BtnAllNum_Click);
                                // Matches on the last ten digits anywhere in an existing hidden
                                // value, so numbers that differ only before those digits count as
                                // duplicates; Substring needs the number to have at least ten
                                // digits.
                                if (numberList.Where(x => x.HiddenValueMe.Contains(current.ToString().Substring(current.ToString().Length - 10, 10))).Count() == 0)
                                {
                                    numberList.Add(btn);
                                }
                                else
                                {
                                    e++;
                                }
                                current = current + 1;
                            }
                            // A new list instance makes the setter raise the change for bindings.
                            NumberList = new List<BasicButton>(numberList);
                        }
                        else if (Convert.ToInt64(CountNumber) < rangeCount)
                        {
                            string new_number = "";
                            long index = 1;
                            Stopwatch stopwatch = new Stopwatch();
                            stopwatch.Start();
                            // The index advances only when a draw is new, so duplicate draws are
                            // retried; the 15-second limit ends the loop when few unused numbers
                            // remain, which can leave fewer buttons than requested.
                            while (index <= Convert.ToInt64(CountNumber) && stopwatch.Elapsed.TotalSeconds < 15)
                            {
                                new_number = CommonFunc.GetLongRandom(from, to, random).ToString();
                                btn = new BasicButton();
                                btn.Name = "BtnNumCrt_" + random.Next(1000).ToString();
                                btn.Width = (Convert.ToString(new_number).Length) * 5 + 40;
                                btn.Content = Convert.ToString(new_number);
                                btn.HiddenValueMe = "-1;" + Convert.ToString(new_number);
                                // Only the button that completes the requested count starts out
                                // selected.
                                btn.IsSelected = index == Convert.ToInt64(CountNumber) ? true : false;
                                btn.Style = style;
                                btn.Margin = margin;
                                btn.IsTabStop = false;
                                btn.Click += new RoutedEventHandler(BtnAllNum_Click);
                                if (numberList.Where(x => x.HiddenValueMe.Contains(new_number.Substring(new_number.Length - 10, 10))).Count() == 0)
                                {
                                    numberList.Add(btn);
                                    index++;
                                }
                                else
                                {
                                    e++;
                                }
                            }
                            stopwatch.Stop();
                            NumberList = new List<BasicButton>(numberList);
                        }
                        // Afterwards CountNumber shows the size of the whole list, not the number
                        // just added.
                        CountNumber = Convert.ToString(numberList.Count);
                        CursorService.SetBusyState();
                        // Reports how many generated numbers were left out as duplicates after the
                        // list has been updated.
                        if (e > 0)
                        {
                            _messageBoxService.Show(e.ToString() + " شماره از بازه شماره های ایجاد شده در لیست موجود می باشنند!", "خطا",
                               GenericMessageBoxButton.Ok);
                        }
                    }, () => CanXCreate()));
            }
        }
        /// <summary>
        /// Enables the create command only when both texts are 13 characters and the lower bound
        /// does not exceed the upper; as a side effect it also rewrites from and to.
        /// </summary>
        bool CanXCreate()
        {
            bool result = false;
            if ((FromNum != null) && (ToNum != null) && FromNum.Length == 13 && ToNum.Length == 13)
            {
                from = long.Parse(FromNum.Replace(".", "").Replace(",", ""));
                to = long.Parse(ToNum.Replace(".", "").Replace(",", ""));
                result = from <= to;
            }
            return result;
        }
        private RelayCommand _SelectAllNumberCommand;
        public RelayCommand SelectAllNumberCommand
        {
            get
            {
                return _SelectAllNumberCommand
                    ?? (_SelectAllNumberCommand = new RelayCommand(
                    () =>
                    {

                        // Sets every button's selection and then republishes a copy so the view
                        // refreshes.
                        foreach (BasicButton btnBasicButton in numberList)
                        {
                            btnBasicButton.IsSelected = true;
                        }
                        NumberList = new List<BasicButton>(numberList);
                    }));
            }
        }

        #region RemoveSelNumberCommand
        private RelayCommand _RemoveSelNumberNumberCommand;
        public RelayCommand RemoveSelNumberNumberCommand
        {
            get
            {
                return _RemoveSelNumberNumberCommand
                    ?? (_RemoveSelNumberNumberCommand = new RelayCommand(
                    () =>
                    {
                        // Taking a snapshot with ToList lets the loop remove items from numberList
                        // without changing the sequence it iterates over.
                        var deletedNum = numberList.OfType<BasicButton>().Where(x => x.IsSelected).ToList();
                        foreach (BasicButton itemd in deletedNum)
                        {
                            // Detaches the click handler added at creation before the button
                            // leaves the list.
                            itemd.Click -= new RoutedEventHandler(BtnAllNum_Click);
                            numberList.Remove(itemd);
                        }
                        NumberList = new List<BasicButton>(numberList);
                        // Keeps CountNumber in step with the number of buttons that remain.
                        CountNumber = Convert.ToString(numberList.Count);
                    }));
            }
        }
        #endregion

        /// <summary>
        /// Flips the clicked button's selection, which decides whether the remove command deletes
        /// it.
        /// </summary>
        private void BtnAllNum_Click(object sender, RoutedEventArgs r)
        {
            ((BasicButton)sender).IsSelected = !Convert.ToBoolean(((BasicButton)sender).IsSelected);
        }
}
}
