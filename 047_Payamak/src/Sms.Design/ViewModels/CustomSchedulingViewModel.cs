/*
 * Backs a WPF dialog that edits one SMS send schedule: a one-time, daily, weekly or monthly rule
 * with a send date, an expiry date, a send time, a random delay, an interval and a set of checked
 * weekdays or month days. The constructor builds the day checkboxes first and then fills every
 * field, either from an existing SMSScheduling or from the values passed in from the caller. The
 * string, bool and collection properties are bound in the view, and the computed getters read them
 * back. objScheduling and Description turn the current state into a new record and a readable
 * summary. OkCommand can run only while isValid accepts that state.
 */
using Sms.Common;
using Sms.DAL;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Sms.Design.ViewModels
{
    public class CustomSchedulingViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the record passed to the constructor; it is read only there, and objScheduling
        /// builds a fresh record instead of updating this one.
        /// </summary>
        SMSScheduling objSMSScheduling;
        DateTime _SendDate;
        DateTime _ExpireDate;
        string _SendTime;
        string _RandomDelay;
        bool blnOnlyThis;
        bool blnDaily;
        bool blnWeekly;
        bool blnMonthly;
        byte _Interval;
        /// <summary>
        /// Filled once in the constructor and never replaced, so bindings to DaysOfMonth and
        /// DaysOfWeek keep the same collection instances.
        /// </summary>
        ObservableCollection<CheckBox> _DaysOfMonth;
        ObservableCollection<CheckBox> _DaysOfWeek;
        RelayCommand _OkCommand;

        /// <summary>
        /// Builds a new SMSScheduling from the current fields on every read. SendTime "14:30"
        /// becomes 14 * 60 + 30 = 870 minutes after midnight. SendStatus is reset to 0, and only
        /// the date parts of SendDate and ExpireDate are kept. An empty RandomDelay becomes 0;
        /// non-numeric text or a value above 255 makes Convert.ToByte throw, and so does a SendTime
        /// without a colon.
        /// </summary>
        public SMSScheduling objScheduling
        {
            get
            {
                SMSScheduling objScheduling = new SMSScheduling();
                objScheduling.SendTime = Convert.ToInt16(SendTime.Split(':')[0]) * 60 + Convert.ToInt16(SendTime.Split(':')[1]);
                objScheduling.DaysOfWeekOrMonth = Convert.ToInt64(DaysOfWeekOrMonth);
                objScheduling.SendStatus = 0;
                objScheduling.Type = Convert.ToByte(Type);
                objScheduling.SendDate = SendDate.Date;
                // A null RandomDelay is not equal to string.Empty, but Convert.ToByte of a null
                // string also gives 0.
                objScheduling.RandomDelay = (RandomDelay == string.Empty) ? Convert.ToByte(0) : Convert.ToByte(RandomDelay);
                objScheduling.Interval = Interval;
                objScheduling.ExpirationDate = ExpireDate.Date;
                return objScheduling;
            }
        }

        /// <summary>
        /// Joins the Shamsi send date, type label, interval text, checked day labels and send time
        /// into one summary line, separated by " - " and spaces.
        /// </summary>
        public string Description
        {
            get
            {
                string desc = "";
                desc = desc + " - " + CommonFunc.MiladiToShamsi(SendDate) + " ";
                desc = desc + TypeDesc + " ";
                desc = desc + IntervalDesc + " ";
                desc = (desc + DaysOfWeekOrMonthDesc + " ");
                desc = desc + " - " + SendTime + " ";
                return desc;
            }
        }

        /// <summary>
        /// Checks Monthly, then Daily, then Weekly, the same order Type uses, so the label always
        /// matches the stored type; OnlyThis itself is never read.
        /// </summary>
        public string TypeDesc
        {
            get
            {
                bool blnMonthly = Monthly;
                bool blnWeekly = Weekly;
                bool blnDaily = Daily;
                if (blnMonthly == true)
                {
                    return (string)Application.Current.FindResource("CustomSchedulingViewModelMonthly");
                }
                else if (blnDaily == true)
                {
                    return (string)Application.Current.FindResource("CustomSchedulingViewModelDaily");
                }
                else if (blnWeekly == true)
                {
                    return (string)Application.Current.FindResource("CustomSchedulingViewModelWeekly");
                }
                return (string)Application.Current.FindResource("CustomSchedulingViewModelOnlyThis");
            }
        }

        /// <summary>
        /// The type is taken only from the three repeating flags, so when none of them is set the
        /// result is Onetime, whatever OnlyThis holds.
        /// </summary>
        public Common.enumSchedulingType Type
        {
            get
            {
                enumSchedulingType type;
                bool blnMonthly = Monthly;
                bool blnWeekly = Weekly;
                bool blnDaily = Daily;
                if (blnMonthly == true)
                {
                    type = enumSchedulingType.Monthly;
                }
                else if (blnDaily == true)
                {
                    type = enumSchedulingType.Daily;
                }
                else if (blnWeekly == true)
                {
                    type = enumSchedulingType.Weekly;
                }
                else
                {
                    type = enumSchedulingType.Onetime;
                }
                return type;
            }
        }

        /// <summary>
        /// Packs the checked days into a bit mask using each checkbox Tag as the bit number. Sunday
        /// (Tag 1) plus Saturday (Tag 7) gives 2 + 128 = 130. Day 1 plus "*" (Tag 32) gives 2 +
        /// 4294967296, which fits in the double and in the Int64 that objScheduling converts it to.
        /// Bit 0 is never set.
        /// </summary>
        public double DaysOfWeekOrMonth
        {
            get
            {
                double result = 0;
                if (Weekly)
                {
                    foreach (CheckBox item in DaysOfWeek)
                    {
                        if (item.IsChecked == true)
                            result += Math.Pow(2, Convert.ToByte(item.Tag));
                    }
                }
                // Weekly and Monthly are not made exclusive here, so if both are true the two
                // masks are added together.
                if (Monthly)
                {
                    foreach (CheckBox item in DaysOfMonth)
                    {
                        if (item.IsChecked == true)
                            result += Math.Pow(2, Convert.ToByte(item.Tag));
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Each checked label is followed by a comma, so the text ends with one, for example
        /// "1,15,". Weekly wins when both flags are set.
        /// </summary>
        public string DaysOfWeekOrMonthDesc
        {
            get
            {
                string result = "";
                if (Weekly)
                {
                    foreach (CheckBox item in DaysOfWeek)
                    {
                        if (item.IsChecked == true)
                            result += item.Content + ",";
                    }

                    return result;
                }
                if (Monthly)
                {
                    foreach (CheckBox item in DaysOfMonth)
                    {
                        if (item.IsChecked == true)
                            result += item.Content + ",";
                    }

                    return result;
                }
                return "";
            }
        }

        /// <summary>
        /// A DateTime left at its default (year 1) means no date has been set yet, so the getter
        /// shows the current moment instead.
        /// </summary>
        public DateTime SendDate
        {
            get
            {
                if (_SendDate.Year == 1)
                    return DateTime.Now;
                return _SendDate;
            }
            set
            {
                _SendDate = value;
                RaisePropertyChanged("SendDate");
            }
        }

        /// <summary>
        /// With no expiry set, the default is day 29 of month 12 of the current Persian year. The
        /// year is read from the first four characters of the MiladiToShamsi text, and
        /// PersianCalendar turns that date back into a Gregorian DateTime.
        /// </summary>
        public DateTime ExpireDate
        {
            get
            {
                if (_ExpireDate.Year == 1)
                {
                    string strShamsiNow = CommonFunc.MiladiToShamsi(DateTime.Now);
                    PersianCalendar objPersianCalendar = new PersianCalendar();
                    return objPersianCalendar.ToDateTime(Convert.ToInt32(strShamsiNow.Substring(0, 4)), 12, 29, 0, 0, 0, 0);
                }
                return _ExpireDate;
            }
            set
            {
                _ExpireDate = value;
                RaisePropertyChanged("ExpireDate");
            }
        }

        /// <summary>
        /// Only an empty string is replaced by the current hour and minute; a null _SendTime is
        /// returned as null, which isValid rejects.
        /// </summary>
        public string SendTime
        {
            get
            {
                if (_SendTime == "")
                {
                    DateTime dtCurrent = DateTime.Now;
                    return CommonFunc.GetHourAndMinuteNormalStringFormat(dtCurrent.Hour, DateTime.Now.Minute);
                }
                return _SendTime;
            }
            set
            {
                _SendTime = value;
                RaisePropertyChanged("SendTime");
            }
        }

        /// <summary>
        /// Kept as text so the bound box can be empty; objScheduling does the conversion to a byte.
        /// </summary>
        public string RandomDelay
        {
            get
            {
                return (_RandomDelay);
            }
            set
            {
                if (_RandomDelay == value)
                    return;
                else
                    _RandomDelay = value;
                RaisePropertyChanged("RandomDelay");
            }
        }


        /// <summary>
        /// The four type flags have setters that raise a change only when the value actually
        /// differs. None of them clears the others, so keeping them exclusive is left to the
        /// bindings or to the constructor, which sets just one.
        /// </summary>
        public bool OnlyThis
        {
            get { return blnOnlyThis; }
            set
            {
                bool blnEqual = blnOnlyThis == value;
                if (!blnEqual)
                {
                    blnOnlyThis = value;
                    RaisePropertyChanged("OnlyThis");
                }
            }
        }

        public bool Daily
        {
            get { return blnDaily; }
            set
            {
                if (blnDaily == value)
                    return;
                else
                    blnDaily = value;
                RaisePropertyChanged("Daily");
            }
        }

        public bool Weekly
        {
            get { return blnWeekly; }
            set
            {
                bool blnEqual = blnWeekly == value;
                if (!blnEqual)
                {
                    blnWeekly = value;
                    RaisePropertyChanged("Weekly");
                }
            }
        }

        public bool Monthly
        {
            get { return blnMonthly; }
            set
            {
                bool blnEqual = blnMonthly == value;
                if (blnEqual) return;
                else
                    blnMonthly = value;
                RaisePropertyChanged("Monthly");
            }
        }

        /// <summary>
        /// Stored as a byte, so 0–255. isValid rejects 0 for daily, weekly and monthly schedules.
        /// </summary>
        public byte Interval
        {
            get { return _Interval; }
            set
            {
                bool blnEqual = _Interval == value;
                if (!blnEqual)
                {
                    _Interval = value;
                    RaisePropertyChanged("Interval");
                }
            }
        }

        /// <summary>
        /// All three repeating types produce the same " - N." text; a one-time schedule gets an
        /// empty string.
        /// </summary>
        public string IntervalDesc
        {
            get
            {
                string desc = "";
                bool blnMonthly = Monthly;
                bool blnWeekly = Weekly;
                bool blnDaily = Daily;
                if (blnDaily == true)
                {
                    desc = desc + " - " + Interval.ToString() + ".";
                    return desc;
                }
                else if (blnWeekly == true)
                {
                    desc = desc + " - " + Interval.ToString() + ".";
                    return desc;
                }
                else if (blnMonthly == true)
                {
                    desc = desc + " - " + Interval.ToString() + ".";
                    return desc;
                }
                return desc;
            }
        }

        public ObservableCollection<CheckBox> DaysOfMonth
        {
            get
            {
                return _DaysOfMonth;
            }
        }

        public ObservableCollection<CheckBox> DaysOfWeek
        {
            get
            {
                return _DaysOfWeek;
            }
        }
        /// <summary>
        /// pSendDateTimeFromMainPage and pRandomDelayFromMainDelay are used only when
        /// pSMSScheduling is null.
        /// </summary>
        public CustomSchedulingViewModel(SMSScheduling pSMSScheduling, DateTime pSendDateTimeFromMainPage, string pRandomDelayFromMainDelay)
        {
            objSMSScheduling = pSMSScheduling;

            _DaysOfMonth = new ObservableCollection<CheckBox>();
            // Tags 1–31 are the month days and Tag 32 is the "*" box, so a month mask can use bits
            // 1 through 32.
            for (int d = 1; d <= 31; d++)
            {
                DaysOfMonth.Add(new CheckBox() { Tag = d, Content = d.ToString(), VerticalContentAlignment = VerticalAlignment.Center });
            }
            DaysOfMonth.Add(new CheckBox() { Tag = 32, Content = "*", VerticalContentAlignment = VerticalAlignment.Center });

            _DaysOfWeek = new ObservableCollection<CheckBox>();
            // Saturday is listed first but carries Tag 7, while Sunday to Friday carry 1 to 6. The
            // display order therefore differs from the bit order.
            DaysOfWeek.Add(new CheckBox() { Tag = 7, Content = (string)Application.Current.FindResource("SatStr"), VerticalContentAlignment = VerticalAlignment.Center });
            DaysOfWeek.Add(new CheckBox() { Tag = 1, Content = (string)Application.Current.FindResource("SunStr"), VerticalContentAlignment = VerticalAlignment.Center });
            DaysOfWeek.Add(new CheckBox() { Tag = 2, Content = (string)Application.Current.FindResource("MonStr"), VerticalContentAlignment = VerticalAlignment.Center });
            DaysOfWeek.Add(new CheckBox() { Tag = 3, Content = (string)Application.Current.FindResource("TuesStr"), VerticalContentAlignment = VerticalAlignment.Center });
            DaysOfWeek.Add(new CheckBox() { Tag = 4, Content = (string)Application.Current.FindResource("WedStr"), VerticalContentAlignment = VerticalAlignment.Center });
            DaysOfWeek.Add(new CheckBox() { Tag = 5, Content = (string)Application.Current.FindResource("ThurStr"), VerticalContentAlignment = VerticalAlignment.Center });
            DaysOfWeek.Add(new CheckBox() { Tag = 6, Content = (string)Application.Current.FindResource("FriStr"), VerticalContentAlignment = VerticalAlignment.Center });

            // Both ExpirationDate.Value and SendDate.Value require those fields to be non-null;
            // Value throws otherwise.
            if (objSMSScheduling != null)
            {
                SendDate = objSMSScheduling.SendDate.Value;
                ExpireDate = objSMSScheduling.ExpirationDate.Value;
                // Splits the stored minute count back into hour and minute, for example 870 / 60 =
                // 14 and 870 % 60 = 30.
                SendTime = CommonFunc.GetHourAndMinuteNormalStringFormat(Convert.ToInt32(objSMSScheduling.SendTime) / 60, Convert.ToInt32(objSMSScheduling.SendTime) % 60);
                RandomDelay = ((objSMSScheduling.RandomDelay != null) ? (objSMSScheduling.RandomDelay.ToString()) : "");
                byte? objSchedulingTypeID = objSMSScheduling.Type;
                // Type codes 0–3 map to OnlyThis, Daily, Weekly and Monthly. A null or unknown
                // code falls back to OnlyThis.
                switch (objSchedulingTypeID)
                {
                    case (byte)0:
                        {
                            OnlyThis = true;
                            break;
                        }

                    case (byte)1:
                        {
                            Daily = true;
                            break;
                        }

                    case (byte)2:
                        {
                            Weekly = true;
                            break;
                        }

                    case (byte)3:
                        {
                            Monthly = true;
                            break;
                        }

                    default:
                        {
                            OnlyThis = true;
                            break;
                        }
                }
                Interval = ((objSMSScheduling.Interval == null) ? (byte)0 : objSMSScheduling.Interval.Value);
                // Restores checkboxes only for the type that uses them. The same mask is tested
                // against each Tag, so a mask of 130 checks Sunday (bit 1) and Saturday (bit 7).
                if (objSchedulingTypeID == 2)
                {
                    foreach (CheckBox item in DaysOfWeek)
                    {
                        if ((Convert.ToInt64(objSMSScheduling.DaysOfWeekOrMonth) & (long)Math.Pow(2, (int)Convert.ToInt64(item.Tag))) != 0)
                        {
                            item.IsChecked = true;
                        }

                    }
                }
                else if (objSchedulingTypeID == 3)
                {
                    foreach (CheckBox item in DaysOfMonth)
                    {
                        // For Tag 32 the test uses 2^32, which needs the long cast; an int would
                        // overflow.
                        if ((Convert.ToInt64(objSMSScheduling.DaysOfWeekOrMonth) & (long)Math.Pow(2, (int)Convert.ToInt64(item.Tag))) != 0)
                        {
                            item.IsChecked = true;
                        }

                    }
                }
            }
            else
            {
                // A new schedule starts as one-time with interval 1. The fields are set directly,
                // so no change notification is raised for these two.
                SendDate = pSendDateTimeFromMainPage;
                SendTime = CommonFunc.GetHourAndMinuteNormalStringFormat(pSendDateTimeFromMainPage.Hour, pSendDateTimeFromMainPage.Minute);
                RandomDelay = pRandomDelayFromMainDelay.ToString();
                blnOnlyThis = true;
                _Interval = 1;
            }
        }


        /// <summary>
        /// Created on first read and then reused. The command can execute only while isValid
        /// returns true.
        /// </summary>
        public RelayCommand OkCommand
        {
            get
            {
                if (_OkCommand == null)
                {
                    _OkCommand = new RelayCommand(new Action(Ok), new Func<bool>(isValid));

                }
                return _OkCommand;
            }
        }

        /// <summary>
        /// Rejects a send date before today, and an expiry date before today or before the send
        /// date.
        /// </summary>
        bool isValid()
        {
            if (SendDate.Date < DateTime.Now.Date)
            {
                return false;
            }
            if (ExpireDate.Date < DateTime.Now.Date || ExpireDate.Date < SendDate.Date)
            {
                return false;
            }
            // Underscores are removed before the length check, so a partly filled "1_:3_" shrinks
            // to "1:3" and fails, while "14:30" passes.
            if (SendTime == null || SendTime.Replace("_", "").Length != 5)
            {
                return false;
            }
            // Only a one-time send for today must not be in the past, down to the minute: at
            // 10:15, "10:14" (614 < 615) is rejected.
            if (OnlyThis == true && SendDate.Date == DateTime.Now.Date)
            {
                int _sendTime = CommonFunc.GetHour(SendTime) * 60 + CommonFunc.GetMinute(SendTime);
                if (_sendTime < DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                    return false;
            }
            if (Daily == true && Interval == 0)
            {
                return false;
            }
            // Weekly and monthly rules also need a non-zero interval and at least one checked day.
            if (Weekly)
            {
                if (Interval == 0)
                {
                    return false;
                }
                int count = DaysOfWeek.Where(d => d.IsChecked == true).Count();
                if (count == 0)
                {
                    return false;
                }
            }
            if (Monthly)
            {
                if (Interval == 0)
                {
                    return false;
                }
                int count = DaysOfMonth.Where(d => d.IsChecked == true).Count();
                if (count == 0)
                {
                    return false;
                }
            }
            return true;
        }

        private void Ok()
        {
        }
    }
}
