/*
 * Loads the participants of one SMS match and exposes them, with their count, for a view to bind
 * to. The constructor does the first, unfiltered load. FilterCommand hands the view's control to
 * ExecuteFilter. ExecuteFilter reloads the full list and narrows it by search text, then by an
 * optional from-date and to-date. It then publishes the result through ParticipantList and
 * CountOfList, which raise change notifications.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Controls.MyUserControl;
using Sms.Common;
using Sms.DAL;
using Sms.Design.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using Sms.Controls;
using System.Globalization;



namespace Sms.Design.ViewModels
{
    public class MatchParticipantListViewModel : ViewModelBase
    {
        #region  ' Fields '

        /// <summary>
        /// Set once in the constructor and reused by every filter run, so each filter queries the
        /// same match.
        /// </summary>
        int _smsMatchId;
        ObservableCollection<ListItem> _SearchTypeList;
        List<SMSMatchParticipant> _ParticipantList;
        int _CountOfList;
        RelayCommand<MatchParticipantList> _FilterCommand;


        #endregion

        #region  ' Constructors '

        public MatchParticipantListViewModel(int pSmsMatchId)
        {
            _smsMatchId = pSmsMatchId;
            _SearchTypeList = new ObservableCollection<ListItem>();
            // The Tag values 1 and 2 are what ExecuteFilter compares the combo box's SelectedValue
            // against; the display text comes from application resources.
            ListItem item2 = new ListItem() { Content = Application.Current.FindResource(StackingConstancts.StackingVariables.WTSCnJg8xc(8580)).ToString(), Tag = 1 };
            _SearchTypeList.Add(item2);
            ListItem item1 = new ListItem() { Content = Application.Current.FindResource(StackingConstancts.StackingVariables.WTSCnJg8xc(8528)).ToString(), Tag = 2 };
            _SearchTypeList.Add(item1);

            // The list starts unfiltered, and the count is taken from it so the two agree from the
            // start.
            _ParticipantList = DataAccess.GetSMSMatchParticipantList(_smsMatchId);
            _CountOfList = _ParticipantList.Count;
        }
        #endregion

        #region  ' properties '

        public ObservableCollection<ListItem> SearchTypeList
        {
            get { return _SearchTypeList; }
            set
            {
                if (_SearchTypeList != value)
                {
                    _SearchTypeList = value;
                    RaisePropertyChanged(StackingConstancts.StackingVariables.WTSCnJg8xc(7302));
                }
            }
        }

        public List<SMSMatchParticipant> ParticipantList
        {
            get { return _ParticipantList; }
            set
            {
                if (_ParticipantList != value)
                {
                    _ParticipantList = value;
                    RaisePropertyChanged(() => ParticipantList);
                }
            }
        }

        public int CountOfList
        {
            get { return _CountOfList; }
            set
            {
                if (_CountOfList != value)
                {
                    _CountOfList = value;
                    RaisePropertyChanged(StackingConstancts.StackingVariables.WTSCnJg8xc(9472));
                }
            }
        }
        #endregion ' properties '

        #region  ' relay commands '

        public RelayCommand<MatchParticipantList> FilterCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance.
                return _FilterCommand ?? (_FilterCommand = new RelayCommand<MatchParticipantList>(ExecuteFilter));
            }
        }

        #endregion  ' relay commands '

        #region ' methods '

        /// <summary>
        /// Takes the view itself as the parameter and reads its controls directly; a null parameter
        /// leaves the current list untouched.
        /// </summary>
        private void ExecuteFilter(MatchParticipantList sender)
        {
            if (sender == null)
                return;

            // Reloading from data access on each run means filters replace earlier results instead
            // of narrowing them further.
            List<SMSMatchParticipant> participants = DataAccess.GetSMSMatchParticipantList(_smsMatchId);

            // Empty search text skips this step, as does a selected value that is not an int or
            // not 1 or 2.
            if (sender.txtSearch.Text != String.Empty)
            {
                var comSearch = sender.comSearch.SelectedValue;
                if (comSearch is int)
                {
                    int searchType = (int)comSearch;
                    if (searchType == 1)
                        participants = participants.Where(s => s.MobileNumber.ToString().Contains(sender.txtSearch.Text)).ToList();
                    else if (searchType == 2)
                        participants = participants.Where(s => s.Text.ToString().Contains(sender.txtSearch.Text)).ToList();
                }
            }

            // Each s.Date string is read as a Persian calendar date: characters 0–3 are the year,
            // 5–6 the month and 8–9 the day, and positions 4 and 7 are skipped. The date is
            // converted to a midnight DateTime and compared with the picker's date part, so both
            // bounds are inclusive.
            var persian = new System.Globalization.PersianCalendar();

            DateTime datFromDate = sender.datFromDate.DateTime;
            // A bound applies only when its picker has a selection, and participants with an empty
            // Date are then dropped.
            bool dtStrFromDate = sender.datFromDate.SelectedDate != null;
            if (dtStrFromDate)
            {
                participants = participants.Where(
                    s => s.Date != string.Empty &&
                         persian.ToDateTime(
                             Convert.ToInt32(s.Date.Substring(0, 4))
                             , Convert.ToInt32(s.Date.Substring(5, 2))
                             , Convert.ToInt32(s.Date.Substring(8, 2))
                             , 0, 0, 0, 0) >= sender.datFromDate.DateTime.Date).ToList();
            }

            DateTime datToDate = sender.datToDate.DateTime;
            bool dtStrToDate = sender.datToDate.SelectedDate != null;
            if (dtStrToDate)
            {
                participants = participants.Where(
                    s => s.Date != string.Empty &&
                         persian.ToDateTime(
                             Convert.ToInt32(s.Date.Substring(0, 4))
                             , Convert.ToInt32(s.Date.Substring(5, 2))
                             , Convert.ToInt32(s.Date.Substring(8, 2))
                             , 0, 0, 0, 0) <= sender.datToDate.DateTime.Date).ToList();
            }

            // Count is set after the list so it reflects the filtered result.
            ParticipantList = participants;
            CountOfList = ParticipantList.Count;
        }

        #endregion ' methods '
    }
}
