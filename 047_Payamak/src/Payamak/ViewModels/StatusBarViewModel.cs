/*
 * Polls the state of the web service, modem and Telegram sending channels every five seconds and
 * exposes it as bindable status bar text, icons and visibility. A BackgroundWorker started in the
 * constructor loops without end: statusWebConnection reads flags from Settings and queue counts
 * from DataAccess and writes them straight into the backing fields. UpdateStatusBar is then queued
 * on the WPF dispatcher and copies those fields back through the public setters, which raise
 * PropertyChanged so the bindings refresh. Any exception in a pass is logged, and the loop waits
 * five seconds before trying again.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Timers;

using Sms.Common;
using Sms.DAL;
using Calbevan.Loger;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Design.Views;
using CommonServiceLocator;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows;

namespace Sms.Design.ViewModels
{
    public class StatusBarViewModel : ViewModelBase
    {
        #region Member
        /// <summary>
        /// Runs the polling loop in DoWork. No cancellation or completion handler is attached, so
        /// the loop is the only work this worker does.
        /// </summary>
        BackgroundWorker bw;
        /// <summary>
        /// The backing fields are written on the worker thread without notification. Bindings see
        /// new values only after UpdateStatusBar reassigns them through the properties.
        /// </summary>
        string _WebConnectionText;
        System.Windows.Media.ImageSource _WebConnectionImage;
        string _GsmConnectionText;
        System.Windows.Media.ImageSource _GsmConnectionImage;
        string _TlgConnectionText;
        System.Windows.Media.ImageSource _TlgConnectionImage;

        #endregion
        #region Ctor

        public StatusBarViewModel()
        {
            bw = new BackgroundWorker();
            bw.DoWork += new System.ComponentModel.DoWorkEventHandler(bw_DoWork);
            // Polling starts as soon as the view model is constructed, and each instance starts
            // its own loop.
            bw.RunWorkerAsync();
        }

        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // There is no exit condition. Each pass does one refresh and then sleeps 5000 ms, so
            // the status bar can trail the real state by about five seconds plus the time the
            // queue queries take.
            while (true)
            {
                try
                {
                    statusWebConnection();
                    // BeginInvoke queues the update and returns at once, so the worker goes on to
                    // sleep without waiting for the UI. The setters therefore raise
                    // PropertyChanged on the dispatcher thread.
                    Application.Current.Dispatcher.BeginInvoke(new Action(UpdateStatusBar), new object[0]);
                    Thread.Sleep(5000);
                }
                catch (Exception ex)
                {
                    // Any exception from the settings, the resource lookups or DataAccess lands
                    // here. That pass's UI update is skipped because the BeginInvoke call comes
                    // after statusWebConnection in the try block.
                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                    Thread.Sleep(5000);
                }
            }
        }

        /// <summary>
        /// Sets the icon and label for each channel. The web and modem blocks run only when their
        /// enable flags are set. When a flag is off, the fields keep whatever the last pass left,
        /// which is null before any pass. The Telegram block runs on every pass.
        /// </summary>
        private void statusWebConnection()
        {
            #region Web
            // The Settings flag checked here is the same one that VisibleSendWebConnection reads,
            // so this status is computed only while its status bar item can be shown.
            if (Settings.Default.IsActiveWebServiceSms)
            {
                if (!Settings.Default.CurrentConnectionWeb)
                {
                    _WebConnectionImage = (System.Windows.Media.ImageSource)Application.Current.FindResource(@"error1_20x20");
                    _WebConnectionText = "وب سرویس (قطع)";
                }
                else
                {
                    _WebConnectionImage = (System.Windows.Media.ImageSource)Application.Current.FindResource(@"done1_20x20");
                    _WebConnectionText = "وب سرویس (آماده ارسال)";
                    // The queue is counted only while the channel is connected. A count above zero
                    // is appended to the label in parentheses; for example, 3 queued messages adds
                    // " (3 …)". A count of 0 leaves the plain ready label.
                    int TotalMessageWeb = DataAccess.GetCountMessageQueue(enumSendMessageDeviceType.Web);
                    if (TotalMessageWeb > 0)
                    {
                        _WebConnectionText = _WebConnectionText + " (" + TotalMessageWeb + " ارسال)";
                    }
                }
            }
            #endregion
            #region Gsm
            if (Settings.Default.ModemDevice)
            {
                if (!Settings.Default.CurrentConnectionModem)
                {
                    _GsmConnectionImage = (System.Windows.Media.ImageSource)Application.Current.FindResource(@"error1_20x20");
                    _GsmConnectionText = "مودم (قطع)";
                }
                else
                {
                    _GsmConnectionImage = (System.Windows.Media.ImageSource)Application.Current.FindResource(@"done1_20x20");
                    _GsmConnectionText = "مودم (آماده ارسال)";
                    // Same rule as the web block, counting the modem's queue.
                    int TotalMessageGsm = DataAccess.GetCountMessageQueue(enumSendMessageDeviceType.Modem);
                    if (TotalMessageGsm > 0)
                    {
                        _GsmConnectionText = _GsmConnectionText + " (" + TotalMessageGsm + " ارسال)";
                    }
                }
            }
            #endregion
            #region Tlg
            // First checks the connection status, and checks the auth status only when Connected.
            // An auth value not listed in the inner switch leaves the Telegram fields as the last
            // pass set them.
            switch (Settings.Default.CurrentConnectionTelegram)
            {
                case Calbevan.Telegram.Core.enTelegramStatus.Connected:
                    switch (Settings.Default.CurrentAuthTelegram)
                    {
                        case Calbevan.Telegram.Core.enTelegramAuthStatus.Sent:
                        case Calbevan.Telegram.Core.enTelegramAuthStatus.WaitYouPass:
                        case Calbevan.Telegram.Core.enTelegramAuthStatus.Doing:
                            _TlgConnectionImage = (System.Windows.Media.ImageSource)Application.Current.FindResource(@"error1_20x20");
                            _TlgConnectionText = "تلگرام (نیاز به لاگین)";
                            break;
                        case Calbevan.Telegram.Core.enTelegramAuthStatus.Error:
                        case Calbevan.Telegram.Core.enTelegramAuthStatus.Timeout:
                            _TlgConnectionImage = (System.Windows.Media.ImageSource)Application.Current.FindResource(@"error1_20x20");
                            _TlgConnectionText = "تلگرام (با خطا)";
                            break;
                        // An Init auth state gets the same error icon and label as Sent,
                        // WaitYouPass and Doing.
                        case Calbevan.Telegram.Core.enTelegramAuthStatus.Init:
                            _TlgConnectionImage = (System.Windows.Media.ImageSource)Application.Current.FindResource(@"error1_20x20");
                            _TlgConnectionText = "تلگرام (نیاز به لاگین)";
                            break;
                        case Calbevan.Telegram.Core.enTelegramAuthStatus.Done:
                            _TlgConnectionImage = (System.Windows.Media.ImageSource)Application.Current.FindResource(@"done1_20x20");
                            _TlgConnectionText = "تلگرام (آماده ارسال)";
                            // The Telegram queue is queried only in the Done auth state, the one
                            // case that shows the ready icon under Connected.
                            int TotalMessageTlg = DataAccess.GetCountMessageQueue(enumSendMessageDeviceType.Telegram);
                            if (TotalMessageTlg > 0)
                            {
                                _TlgConnectionText = _TlgConnectionText + " (" + TotalMessageTlg + " ارسال)";
                            }
                            break;
                    }
                    break;
                case Calbevan.Telegram.Core.enTelegramStatus.Disabled:
                    _TlgConnectionText = "تلگرام (عدم اتصال)";
                    _TlgConnectionImage = (System.Windows.Media.ImageSource)Application.Current.FindResource(@"error1_20x20");
                    break;
                case Calbevan.Telegram.Core.enTelegramStatus.Init:
                    _TlgConnectionText = "تلگرام (در حال اتصال)";
                    _TlgConnectionImage = (System.Windows.Media.ImageSource)Application.Current.FindResource(@"error1_20x20");
                    break;
                case Calbevan.Telegram.Core.enTelegramStatus.Disconnected:
                    _TlgConnectionText = "تلگرام (قطع)";
                    _TlgConnectionImage = (System.Windows.Media.ImageSource)Application.Current.FindResource(@"error1_20x20");
                    break;
                // Any connection status not named above shows the ready icon and label without
                // counting the queue.
                default:
                    _TlgConnectionText = "تلگرام (آماده ارسال)";
                    _TlgConnectionImage = (System.Windows.Media.ImageSource)Application.Current.FindResource(@"done1_20x20");
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Runs on the dispatcher thread. It assigns each field to its own property, so the value
        /// is unchanged, but each setter raises PropertyChanged. This is the only way the worker's
        /// writes reach the bindings.
        /// </summary>
        private void UpdateStatusBar()
        {
            WebConnectionImage = _WebConnectionImage;
            WebConnectionText = _WebConnectionText;
            GsmConnectionImage = _GsmConnectionImage;
            GsmConnectionText = _GsmConnectionText;
            TlgConnectionImage = _TlgConnectionImage;
            TlgConnectionText = _TlgConnectionText;
        }
        #endregion

        #region Property
        #region Web
        /// <summary>
        /// Worked out from Settings on every get. It never raises PropertyChanged, so a changed
        /// setting shows only when the binding reads the property again.
        /// </summary>
        public Visibility VisibleSendWebConnection
        {
            get
            {
                Visibility result;
                if (Settings.Default.IsActiveWebServiceSms)
                {
                    result = Visibility.Visible;
                }
                else
                {
                    result = Visibility.Collapsed;
                }
                return result;
            }
        }
        public string WebConnectionText
        {
            get
            {
                return _WebConnectionText;
            }
            set
            {
                // The setter does not compare the old and new values and raises on every
                // assignment, which UpdateStatusBar relies on.
                _WebConnectionText = value;
                base.RaisePropertyChanged("WebConnectionText");
            }
        }
        public ImageSource WebConnectionImage
        {
            get
            {
                return _WebConnectionImage;
            }
            set
            {
                _WebConnectionImage = value;
                base.RaisePropertyChanged("WebConnectionImage");
            }
        }
        #endregion
        #region Gsm
        public Visibility VisibleSendGsmConnection
        {
            get
            {
                Visibility result;
                // The modem status in statusWebConnection is gated by the same flag, so the text
                // is only refreshed while this item is visible.
                if (Settings.Default.ModemDevice)
                {
                    result = Visibility.Visible;
                }
                else
                {
                    result = Visibility.Collapsed;
                }
                return result;
            }
        }
        public string GsmConnectionText
        {
            get
            {
                return _GsmConnectionText;
            }
            set
            {
                _GsmConnectionText = value;
                base.RaisePropertyChanged("GsmConnectionText");
            }
        }
        public ImageSource GsmConnectionImage
        {
            get
            {
                return _GsmConnectionImage;
            }
            set
            {
                _GsmConnectionImage = value;
                base.RaisePropertyChanged("GsmConnectionImage");
            }
        }
        #endregion
        #region Tlg
        public Visibility VisibleSendTlgConnection
        {
            get
            {
                Visibility result;
                // Unlike the web and modem items, this flag does not gate the status update. The
                // Telegram text and icon are recomputed on each pass even while this item is
                // collapsed.
                if (Settings.Default.TelegramDevice)
                {
                    result = Visibility.Visible;
                }
                else
                {
                    result = Visibility.Collapsed;
                }
                return result;
            }
        }
        public string TlgConnectionText
        {
            get
            {
                return _TlgConnectionText;
            }
            set
            {
                // As with the other channels, this setter always notifies, which UpdateStatusBar
                // relies on.
                _TlgConnectionText = value;
                base.RaisePropertyChanged("TlgConnectionText");
            }
        }
        public ImageSource TlgConnectionImage
        {
            get
            {
                return _TlgConnectionImage;
            }
            set
            {
                _TlgConnectionImage = value;
                base.RaisePropertyChanged("TlgConnectionImage");
            }
        }
        #endregion
        #endregion
    }
}
