/*
 * Drives a match lottery screen. It loads a match's participants and its stored winners through
 * DataAccess, and shows each winner as a styled BasicButton in WinnerList. The user adds winners
 * either by a random draw or by typing a participant's 1-based position. Both commands stop once
 * the button list reaches the winner count passed to the constructor. Each chosen participant's
 * Winner flag is set in memory and persisted with UpdateWinnerOfMatch before its button is added.
 * The Participants list, its Winner flags and _WinnerList are the state every command reads and
 * changes.
 */
using System;
using System.Collections.Generic;
using Sms.DAL;
using Sms.Common;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Controls.MyUserControl;
using Sms.Design.DialogService;
namespace Sms.Design.ViewModels
{
    public class MatchLotteryViewModel : ViewModelBase
    {
        /// <summary>
        /// Create a instance of messagebox service in constructor
        /// and assign it to a local member
        /// </summary>
        private readonly IMessageBoxService _MessageBoxService;
        /// <summary>
        /// One generator serves both the button names and the random draw.
        /// </summary>
        Random random;
        /// <summary>
        /// Scratch reference reused for each new winner button; it only ever holds the most
        /// recently built one.
        /// </summary>
        BasicButton JustButton;
        private int _smsMatchId;
        private int _winnerNum;
        /// <summary>
        /// Loaded once in the constructor; the random draw and WinnerNum both index into it, and
        /// its Winner flags decide who may still win.
        /// </summary>
        List<SMSMatchParticipant> Participants;
        /// <summary>
        /// Typed 1-based position of a participant; any nonzero value enables SelectWinnerCommand.
        /// </summary>
        public int WinnerNum
        {
            get { return _winnerNum; }
            set
            {
                if (_winnerNum != value)
                {
                    _winnerNum = value;
                    RaisePropertyChanged("WinnerNum");
                }
            }
        }
        private string _CountOfParticipant;

        public string strCountOfParticipant
        {
            get { return _CountOfParticipant; }
            set
            {
                if (_CountOfParticipant != value)
                {
                    _CountOfParticipant = value;
                    RaisePropertyChanged("strCountOfParticipant");
                }
            }
        }

        private string _CountOfWinner;

        public string strCountOfWinner
        {
            get { return _CountOfWinner; }
            set
            {
                if (_CountOfWinner != value)
                {
                    _CountOfWinner = value;
                    RaisePropertyChanged("strCountOfWinner");
                }
            }
        }
        private string _PersonOfWinner;

        public string strPersonOfWinner
        {
            get { return _PersonOfWinner; }
            set
            {
                if (_PersonOfWinner != value)
                {
                    _PersonOfWinner = value;
                    RaisePropertyChanged("strPersonOfWinner");
                }
            }
        }

        /// <summary>
        /// Target number of winners; both commands compare it with _WinnerList.Count, not with the
        /// number of winners stored for the match.
        /// </summary>
        private int _CountOfWinnerList;
        private List<BasicButton> _WinnerList;

        /// <summary>
        /// A plain List raises no change events of its own, so callers assign a fresh copy after
        /// adding items; the new reference passes the setter's inequality check and notifies the
        /// view.
        /// </summary>
        public List<BasicButton> WinnerList
        {
            get { return _WinnerList; }
            set
            {
                if (_WinnerList != value)
                {
                    _WinnerList = value;
                    RaisePropertyChanged("WinnerList");
                    RaisePropertyChanged("strPersonOfWinner");

                }
            }
        }

        private RelayCommand _RandomWinnerCommand;

        public RelayCommand RandomWinnerCommand
        {
            get
            {
                return _RandomWinnerCommand ?? (_RandomWinnerCommand = new RelayCommand(RandomSelectedWinnerCommandAction));
            }
        }

        private RelayCommand _SelectWinnerCommand;

        public RelayCommand SelectWinnerCommand
        {
            get
            {
                // ValidFieldButton is the can-execute check, so this command is disabled while
                // WinnerNum is zero.
                return _SelectWinnerCommand ?? (_SelectWinnerCommand = new RelayCommand(SelectedWinnerCommandAction, ValidFieldButton));
            }
        }

        public MatchLotteryViewModel(IMessageBoxService messageBoxService, int pSmsMatchId, int pCountOfWinner)
        {


            _MessageBoxService = messageBoxService;
            random = new Random();
            _smsMatchId = pSmsMatchId;
            _CountOfWinnerList = pCountOfWinner;
            Participants = DataAccess.GetSMSMatchParticipantList(_smsMatchId);
            // Goes through the setter, so _WinnerList and WinnerList start as the same empty list
            // that the loop below fills.
            WinnerList = new List<BasicButton>();

            var _CurrentWinners = DataAccess.GetMatchWinner(_smsMatchId);


           foreach (SMSMatchParticipant item in _CurrentWinners)
                {
                   // Stored winners whose mobile number fails this check get no button, so they do
                   // not count toward the winner cap.
                   var Validnumber= CommonFunc.ValidMobileNumber(item.MobileNumber);
                   if (!Validnumber)
                       continue;
             
                    JustButton = new BasicButton();
                    // The suffix is a random value from 0 to 999.
                    JustButton.Name = "BtnSelectedWinner" + random.Next(1000).ToString();


                    // Width grows with the number's length: an 11-character number gives 11 * 5 +
                    // 40 = 95.
                    JustButton.Width = item.MobileNumber.Length * 5 + 40;
                   JustButton.Content=item.MobileNumber;
                   
                    // Packs the person id and the mobile number, separated by '#'; "-" stands in
                    // when PersonID is null. For example, person 42 gives "42#" followed by the
                    // number.
                    JustButton.HiddenValueMe = (item.PersonID != null ? item.PersonID.ToString() : "-") + "#" + item.MobileNumber;
                    JustButton.IsSelected = false;
                    var tempStyle = (Style)Application.Current.FindResource("roundedButton");
                    JustButton.Style = tempStyle;
                    var margin = new Thickness(0, 2.5, 0, 0);
                    JustButton.Margin = margin;
                    JustButton.IsTabStop = false;
                   
                    {
                        _WinnerList.Add(JustButton);
                    }
                }
             // Assigning a copy changes the reference, so the setter raises change notification
             // for the filled list.
             WinnerList=  new List<BasicButton>(_WinnerList);
            strCountOfParticipant = "حضار تعداد " + Participants.Count;
            strPersonOfWinner = "تعداد برندگان” گلچین شده " + WinnerList.Count;
            strCountOfWinner = "برندگان ” تعداد" + pCountOfWinner;


        }
        /// <summary>
        /// Returns true for any nonzero WinnerNum, including negatives; the 1..Count range is
        /// checked in SelectedWinnerCommandAction.
        /// </summary>
        private bool ValidFieldButton()
        {
            bool btnisenable;
            
           if(WinnerNum != 0)
            {
                btnisenable = true;
            }
            else
            {
                btnisenable = false;
            }
            return btnisenable;
        }
        private void RandomSelectedWinnerCommandAction()
        {
            int num = -1;
            SMSMatchParticipant item = null;
            bool NewWinner = false;



            // Only equality stops here. If the list already holds more buttons than the target,
            // remainingWinners below is negative and the loop body never runs.
            if (_CountOfWinnerList == _WinnerList.Count)
            {
                _MessageBoxService.Show("تعداد برنده ها برابر با مقدار مشخص شده می باشد !", "سیستم پیامک هوشمند", GenericMessageBoxButton.Ok);
                return;
            }

            // For example, a target of 5 with 2 buttons already shown gives 3 draws.
            int remainingWinners = _CountOfWinnerList - _WinnerList.Count;

            for (int i = 0; i < remainingWinners; i++)
            {
                // This check lets the retry loop below terminate. Once every participant is
                // marked, drawing stops early, even if fewer than remainingWinners were added.
                if (!Participants.Exists(participant => participant.Winner == false))
                    break;

              // Retries random indexes until one hits a participant not yet marked, so each draw
              // yields a distinct winner.
              while (!NewWinner)
                {
                    num = random.Next(0, Participants.Count);
                    item = Participants[num];
                    if (item.Winner == false)
                    {
                        item.Winner = true;
                        NewWinner = true;
                    }
                }

                // Persisted right after marking, with one database call per drawn winner and
                // before the button is built.
                Sms.DAL.DataAccess.UpdateWinnerOfMatch(item.ID);

                JustButton = new BasicButton();
                JustButton.Name = "BtnSelectedWinner" + random.Next(1000).ToString();


                JustButton.Width = item.MobileNumber.Length * 5 + 40; 
                JustButton.Content = item.MobileNumber;
                JustButton.HiddenValueMe = (item.PersonID != null ? item.PersonID.ToString() : "-") + "#" + item.MobileNumber;
                JustButton.IsSelected = false;
                var tempStyle = (Style)Application.Current.FindResource("roundedButton");
                JustButton.Style = tempStyle;
                var margin = new Thickness(0, 2.5, 0, 0);
                JustButton.Margin = margin;
                JustButton.IsTabStop = false;

                _WinnerList.Add(JustButton);
                // Reset so that the next iteration draws again instead of reusing the same item.
                NewWinner = false;
            }
                        
            // A new copy after all draws, so the bound view sees every added button at once.
            WinnerList = new List<BasicButton>(_WinnerList);
            strPersonOfWinner = "تعداد برندگان” گلچین شده" + WinnerList.Count;
        }
        private void SelectedWinnerCommandAction()
        {
            SMSMatchParticipant item;
            if (_CountOfWinnerList == _WinnerList.Count)
            {
                _MessageBoxService.Show("تعداد برنده ها برابر با مقدار مشخص شده می باشد !", "سیستم پیامک هوشمند", GenericMessageBoxButton.Ok);
                return;
            }
            // WinnerNum is 1-based: with 10 participants, 1 through 10 are accepted, and 3 selects
            // Participants[2].
            if (WinnerNum < 1 || WinnerNum > Participants.Count)
            {
                _MessageBoxService.Show("تعدادی که وارد شده بیشتر از تعداد حضار " + Participants.Count.ToString() + " است.", "سیستم پیامک هوشمند", GenericMessageBoxButton.Ok);
                return;
            }
            else
                item = Participants[WinnerNum - 1];

            // A participant already marked as a winner is rejected, so one person cannot be added
            // twice.
            if (item.Winner != false)
            {
                _MessageBoxService.Show("خطا در ثبت برنده !", "سیستم پیامک هوشمند", GenericMessageBoxButton.Ok);
                return;
            }

                    item.Winner = true;

                    // The flag is set in memory first; then the same participant is stored as a
                    // winner in the database.
                    Sms.DAL.DataAccess.UpdateWinnerOfMatch(item.ID);



                    {

  
                        JustButton = new BasicButton();
                        JustButton.Name = "BtnSelectedWinner" + random.Next(1000).ToString();
             

                        JustButton.Width = item.MobileNumber.Length * 5 + 40;
                        JustButton.Content = item.MobileNumber;
                        JustButton.HiddenValueMe = (item.PersonID != null ? item.PersonID.ToString() : "-") + "#" + item.MobileNumber;
                        JustButton.IsSelected = false;
                        var tempStyle = (Style)Application.Current.FindResource("roundedButton");
                        JustButton.Style = tempStyle;
                        var margin = new Thickness(0, 2.5, 0, 0);
                        JustButton.Margin = margin;
                        JustButton.IsTabStop = false;
                        _WinnerList.Add(JustButton);
                    }
              


                    // Replacing the list reference refreshes the view, and the count label below
                    // is rebuilt from the new count.
                    WinnerList = new List<BasicButton>(_WinnerList);
                    strPersonOfWinner = "تعداد برندگان” گلچین شده" + WinnerList.Count;
        }
    }
}
