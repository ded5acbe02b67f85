/*
 * Presents the application's stored settings as bindable properties for a settings screen and
 * supplies the item lists for its selectors. LoadSettings copies values from the settings stores
 * into the properties, and the property setters raise change notifications only when a value
 * actually differs. ActiveWeb and DefaultWeb are linked, so DefaultWeb cannot be true while
 * ActiveWeb is false. Each list property is rebuilt on every read, from service data tables, the
 * machine's serial ports or a folder's files; the two provider lists log query failures and return
 * whatever rows were collected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Windows;
using Calbevan.Loger;
using Sms.Common;
using Sms.DAL.DordeLio;
using Sms.DAL.FenvoBex;
using Log = Calbevan.Loger.Log;

namespace Sms.Design.ViewModels
{
    public partial class SettingViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// Assigns through the public properties rather than the backing fields, so each changed
        /// value raises its notification. Any exception is logged and swallowed: properties
        /// assigned before the failure keep their new values, and the rest keep their previous
        /// ones.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                ActiveWeb = Settings.Default.IsActiveWebServiceSms;
                RememberMe = Settings.Default.RememberMe;
                // The https flag is restored whether or not RememberMe is set.
                https = Settings.Default.https;

                bool remember = Settings.Default.RememberMe;
                // Provider, user name and password are restored only when RememberMe was saved as
                // true; otherwise these three properties are left as they were.
                if (remember)
                {
                    SelServieceProvider = Settings.Default.ServiceProviderName;
                    // The stored password is decrypted before display, and an exception from
                    // decryption jumps to the catch and skips every later setting.
                    string dec = CommonFunc.Decrypt(Settings.Default.Pass, true);
                    UserName = Settings.Default.User;
                    Password = dec;
                }

                ActiveGsm = Settings.Default.ModemDevice;
                // Plain case-sensitive string comparison against "False": a stored "False" gives
                // true, while "True" or "false" gives false.
                DefaultGsm = Settings.Default.DefaultSendDevice == false.ToString();
                SelPort = Settings.Default.ComPort;
                // The numeric baud rate and email port are turned into strings because the
                // matching properties hold text.
                SelBoudRate = Settings.Default.BaudRate.ToString();
                SendServer = Settings.Default.OutGoingServer;
                EmailAddress = Settings.Default.EmailAddress;

                // Unlike the SMS password, the email password is decrypted and loaded on every
                // call, with no remember flag.
                string decEmailPass = CommonFunc.Decrypt(Settings.Default.EmailPass, true);
                EmailPassword = decEmailPass;

                EmailSubject = Settings.Default.EmailSubject;
                EmailName = Settings.Default.EmailDisplayName;
                EmailPort = Settings.Default.EmailPort.ToString();
                Ssl = Settings.Default.EmailSSL;

                bool voiceRemember = Settings.Default.RememberMeVoice;
                // Unlike the SMS block, VoiceRememberMe and Voicehttps are set only inside this
                // branch, so when the flag is false they keep their earlier values.
                if (voiceRemember)
                {
                    SelVoiceServieceProvider = Settings.Default.VoiceServiceProviderName;
                    VoiceRememberMe = Settings.Default.RememberMeVoice;
                    Voicehttps = Settings.Default.httpsVoice;
                    string Voicedec = CommonFunc.Decrypt(Settings.Default.PassVoice, true);
                    VoiceUserName = Settings.Default.UserVoice;
                    VoicePassword = Voicedec;
                }

                SignInTelegramPhoneNumber = Properties.Settings.Default.TelegramPhoneNumber;
                SignInTelegramBtnAddPhoneText = UnitySettings.TitleBtnUserName;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }

        }

        /// <summary>
        /// Builds a fresh collection from the service's data table on every read, mapping the Name
        /// column to Text and Tag to Value. A DBNull cell makes the string cast throw; the loop
        /// then stops, the error is logged, and only rows already added are returned.
        /// </summary>
        public ObservableCollection<clsServieceProvider> ServieceProviderList
        {
            get
            {
                List<clsServieceProvider> ServieceProvider = new List<clsServieceProvider>();
                try
                {
                    CalbevanService _clsCalbevanService = new CalbevanService();
                    DataTable dtService = _clsCalbevanService.GetNameWebservice();
                    foreach (DataRow dr in dtService.Rows)
                    {
                        clsServieceProvider item = new clsServieceProvider();
                        item.Text = (string)dr["Name"];
                        item.Value = (string)dr["Tag"];
                        ServieceProvider.Add(item);
                    }

                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Error, ex);
                }
                // Never returns null: a failed query yields an empty or partial collection.
                return new ObservableCollection<clsServieceProvider>(ServieceProvider);
            }
        }

        public string UserName
        {
            get { return E60OxTwMWG; }
            set
            {
                // Ordinary string inequality, so assigning the same text raises no
                // PropertyChanged; the other setters below follow this same pattern.
                var different = E60OxTwMWG != value;
                if (!different) return;
                E60OxTwMWG = value;
                RaisePropertyChanged("UserName");
            }
        }


        public string Password
        {
            get { return EiZOAfkX3F; }
            set
            {
                var different = EiZOAfkX3F != value;
                if (!different) return;
                EiZOAfkX3F = value;
                RaisePropertyChanged("Password");
            }
        }

        public string SelServieceProvider
        {
            get { return a0VO1C2Xl2; }
            set
            {
                var different = a0VO1C2Xl2 != value;
                if (!different) return;
                a0VO1C2Xl2 = value;
                RaisePropertyChanged("SelServieceProvider");
            }
        }

        public bool RememberMe
        {
            get { return F9OO6m6PEu; }
            set
            {
                // Bool comparison through Equals; an unchanged value returns before the
                // notification.
                var different = !F9OO6m6PEu.Equals(value);
                if (!different) return;
                {
                    F9OO6m6PEu = value;
                }

                RaisePropertyChanged("RememberMe");
            }
        }



        public bool https
        {
            get
            {
                return x3VOu2VMQU;
            }
            set
            {
                var different = !x3VOu2VMQU.Equals(value);
                if (!different) return;
                x3VOu2VMQU = value;

                RaisePropertyChanged("https");
            }
        }

        public bool ActiveWeb
        {
            get { return aTpOyN8wuR; }

            set
            {
                var different = !aTpOyN8wuR.Equals(value);
                if (!different) return;
                {
                    aTpOyN8wuR = value;
                }

                // Turning ActiveWeb off clears the DefaultWeb field directly, bypassing its
                // setter, which is why the DefaultWeb notification is raised here as well.
                // Example: both true, then ActiveWeb = false leaves both false and raises two
                // notifications.
                if (!aTpOyN8wuR)
                    VQLOauDsfj = false;
                RaisePropertyChanged("ActiveWeb");
                RaisePropertyChanged("DefaultWeb");
            }
        }

        public bool DefaultWeb
        {
            get { return VQLOauDsfj; }

            set
            {
                var different = !VQLOauDsfj.Equals(value);
                if (!different) return;
                // While ActiveWeb is false, a request to set DefaultWeb to true stores false yet
                // still raises the notification, so a bound control snaps back to unchecked.
                if (aTpOyN8wuR == false)
                {
                    VQLOauDsfj = false;
                    RaisePropertyChanged("DefaultWeb");
                }
                else
                {
                    VQLOauDsfj = value;
                    RaisePropertyChanged("DefaultWeb");
                }


            }
        }


        /// <summary>
        /// Same shape as ServieceProviderList, but the rows come from the voice-service query and a
        /// failure returns an empty or partial collection.
        /// </summary>
        public ObservableCollection<clsServieceProvider> VoiceServieceProviderList
        {
            get
            {
                List<clsServieceProvider> VoiceServieceProvider = new List<clsServieceProvider>();
                try
                {
                    DataTable dtService = new VoiceMessage().GetNameWebserviceVoice();
                    foreach (DataRow dr in dtService.Rows)
                    {
                        var item = new clsServieceProvider();
                        item.Text = (string)dr["Name"];
                        item.Value = (string)dr["Tag"];
                        VoiceServieceProvider.Add(item);
                    }
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Error, ex);
                }
                return new ObservableCollection<clsServieceProvider>(VoiceServieceProvider);
            }
        }

        public string VoiceUserName
        {
            get { return qBoO4Gb2IT; }
            set
            {
                var different = qBoO4Gb2IT != value;
                if (!different) return;
                qBoO4Gb2IT = value;
                RaisePropertyChanged("VoiceUserName");
            }
        }


        public string VoicePassword
        {
            get { return se4OVqCfc9; }
            set
            {
                var different = se4OVqCfc9 != value;
                if (!different) return;
                se4OVqCfc9 = value;
                RaisePropertyChanged("VoicePassword");
            }
        }

        public string SelVoiceServieceProvider
        {
            get { return JrHOTC0kC2; }
            set
            {
                var different = JrHOTC0kC2 != value;
                if (!different) return;
                JrHOTC0kC2 = value;
                RaisePropertyChanged("SelVoiceServieceProvider");
            }
        }

        public bool VoiceRememberMe
        {
            get { return uy5OOquEiN; }
            set
            {
                var different = !uy5OOquEiN.Equals(value);
                if (!different) return;
                uy5OOquEiN = value;
                RaisePropertyChanged("VoiceRememberMe");
            }
        }



        public bool Voicehttps
        {
            get
            {
                return YElOoAV4OX;
            }
            set
            {
                var different = !YElOoAV4OX.Equals(value);
                if (!different) return;
                YElOoAV4OX = value;
                RaisePropertyChanged("Voicehttps");
            }
        }






        /// <summary>
        /// Rebuilt on each read. Example: with ports COM1 and COM3, the result has four items in
        /// this order: the language-resource placeholder, COM1, COM3, then the "AllPorts" resource
        /// with tag "All".
        /// </summary>
        public ObservableCollection<ListItem> PortList
        {
            get
            {
                ListItem item = null;
                ObservableCollection<ListItem> PortList = new ObservableCollection<ListItem>();
                item = new ListItem() { Content = Sms.Design.Properties.Language.PortArgumentNullException, Tag = Sms.Design.Properties.Language.PortArgumentNullException };
                PortList.Add(item);

                foreach (string port in System.IO.Ports.SerialPort.GetPortNames())
                {
                    item = new ListItem() { Content = port, Tag = port };
                    PortList.Add(item);
                }

                // FindResource throws if the "AllPorts" key is missing, and nothing in this getter
                // catches it.
                item = new ListItem() { Content = (string)Application.Current.FindResource("AllPorts"), Tag = "All" };
                PortList.Add(item);
                return PortList;
            }
        }


        public ObservableCollection<ListItem> TelegramNumberList
        {
            get
            {
                ListItem item = null;
                ObservableCollection<ListItem> items = new ObservableCollection<ListItem>();

                // The relative path resolves against the process's current directory, and creating
                // the folder first keeps GetFiles from throwing on a missing folder.
                if (!Directory.Exists(@"Reports\SMS\Telegram\Attachments"))
                    Directory.CreateDirectory(@"Reports\SMS\Telegram\Attachments");
                // Only top-level files are listed, with the directory stripped so each file name
                // serves as both Content and Tag.
                string[] fileEntries = Directory.GetFiles(@"Reports\SMS\Telegram\Attachments");
                foreach (string fileName in fileEntries)
                {
                    string file = Path.GetFileName(fileName);
                    item = new ListItem() { Content = file, Tag = file };
                    items.Add(item);
                }
                return items;
            }
        }
    }
}
