/*
 * Holds the settings screen's state as bindable properties for a GSM modem connection, an outgoing
 * email account and a Telegram sign-in flow. Each setter compares the new value with its backing
 * field and returns early when they match, so change notifications fire only on real changes.
 * ActiveGsm and DefaultGsm are linked: switching ActiveGsm off clears DefaultGsm, and DefaultGsm
 * stays false while ActiveGsm is false. Setting the Telegram phone number also overwrites its
 * description text. The two Visibility properties return fixed values and never notify.
 */
using System.IO.Ports;
using System.Collections.ObjectModel;
using MvvmValidation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Common;
using System.Windows;
using Sms.Design;

namespace Sms.Design.ViewModels
{
    public partial class SettingViewModel : ViewModelBase
    {
        /// <summary>
        /// The equality check compares collection references, so assigning a new collection raises
        /// the notification even if it holds the same items. Adding or removing items inside the
        /// current collection is reported by the collection itself, not by this property.
        /// </summary>
        public ObservableCollection<ListItem> BoudRateList
        {
            get { return LyROsl3mtc; }
            set
            {
                if (LyROsl3mtc == value) return;
                LyROsl3mtc = value;
                RaisePropertyChanged("BoudRateList");
            }
        }

        #region ActiveGsm
        /// <summary>
        /// Wheather Active Gsm Setting Or Not
        /// </summary>
        public bool ActiveGsm
        {
            get { return U4EOw0HxWD; }

            set
            {
                if (U4EOw0HxWD == value)
                    return;

                U4EOw0HxWD = value;
                // The backing field is cleared directly instead of going through the DefaultGsm
                // setter. The DefaultGsm notification below then tells bindings to re-read it.
                if (value == false)
                {
                    gp4OqwgtfM = false;
                }
                RaisePropertyChanged("ActiveGsm");
                // Raised whether ActiveGsm went on or off. When it goes on, DefaultGsm keeps its
                // current false value, and bindings simply re-read it.
                RaisePropertyChanged("DefaultGsm");
            }
        }
        #endregion

        #region DefaultGsm
        /// <summary>
        /// Wheather This WorkStation Set To Registered Sms
        /// </summary>
        public bool DefaultGsm
        {
            get { return gp4OqwgtfM; }
            set
            {
                if (gp4OqwgtfM == value)
                    return;

                // A true request is forced to false while ActiveGsm is off. Example: ActiveGsm
                // false, DefaultGsm false, assign true. The early-return check passes because
                // false differs from true, the field stays false, and the notification still
                // fires, so a bound check box snaps back to unchecked.
                if (U4EOw0HxWD == false)
                    gp4OqwgtfM = false;
                else
                    gp4OqwgtfM = value;
                RaisePropertyChanged("DefaultGsm");
            }
        }
        #endregion

        #region SelPort
        /// <summary>
        /// Select The Port Which GSM Is Connected To
        /// </summary>
        public string SelPort
        {
            get { return Bn4ObhDdGy; }
            set
            {
                // For strings == compares content, so assigning an equal string held in a
                // different instance does not notify.
                if (Bn4ObhDdGy == value)
                    return;

                Bn4ObhDdGy = value;
                RaisePropertyChanged("SelPort");
            }
        }
        #endregion

        #region SelBoudRate
        /// <summary>
        /// Select Boudrate Which GSM Working In It
        /// </summary>
        public string SelBoudRate
        {
            get { return rJHOY2ZLNY; }
            set
            {
                if (rJHOY2ZLNY == value)
                    return;

                rJHOY2ZLNY = value;
                RaisePropertyChanged("SelBoudRate");
            }
        }
        #endregion

        public ObservableCollection<ListItem> EmailServerList
        {
            get { return isLOh3LnFv; }
            set
            {
                if (isLOh3LnFv == value) return;
                isLOh3LnFv = value;
                RaisePropertyChanged("EmailServerList");
            }
        }


        /// <summary>
        /// Typed as object, so == is reference equality here. A different instance with an equal
        /// value, such as a separately boxed number, still counts as a change and raises the
        /// notification.
        /// </summary>
        public object SelEmailServer
        {
            get { return aRfOZZW6li; }
            set
            {
                if (aRfOZZW6li == value)
                    return;
                aRfOZZW6li = value;
                RaisePropertyChanged("SelEmailServer");
            }
        }


        #region SendServer

        public string SendServer
        {
            get { return ryeO0ATZse; }
            set
            {
                if (ryeO0ATZse == value) return;

                ryeO0ATZse = value;
                RaisePropertyChanged("SendServer");
            }
        }

        #endregion

        #region EmailAddress

        /// <summary>
        /// Mail Address From That You Want To Send The Email From Your App
        /// </summary>
        public string EmailAddress
        {
            get { return doLOFaUlOI; }
            set
            {
                if (doLOFaUlOI == value) return;

                doLOFaUlOI = value;
                RaisePropertyChanged("EmailAddress");
            }
        }
        #endregion

        #region EmailPassword

        /// <summary>
        /// Password Of Email Address
        /// </summary>
        public string EmailPassword
        {
            get { return P6vOCIjVS4; }
            set
            {
                if (P6vOCIjVS4 == value) return;

                P6vOCIjVS4 = value;
                RaisePropertyChanged("EmailPassword");
            }
        }
        #endregion

        #region EmailPort

        /// <summary>
        /// Mail Address Port Number
        /// </summary>
        public string EmailPort
        {
            // The port is stored as entered text; this setter does no parsing or range check.
            get { return KJjOcj0tcX; }
            set
            {
                if (KJjOcj0tcX == value) return;

                KJjOcj0tcX = value;
                RaisePropertyChanged("EmailPort");
            }
        }
        #endregion

        #region EmailSubject

        /// <summary>
        /// Email Subjcet That You Want To Use For Send All Emails
        /// </summary>
        public string EmailSubject
        {
            get { return F1tOPRKGou; }
            set
            {
                if (F1tOPRKGou == value) return;

                F1tOPRKGou = value;

                RaisePropertyChanged("EmailSubject");
            }
        }

        #endregion

        #region EmailName

        /// <summary>
        /// Name Of Email Sender
        /// </summary>
        public string EmailName
        {
            get { return NF8OULmOdT; }
            set
            {
                if (NF8OULmOdT == value)
                    return;

                NF8OULmOdT = value;
                RaisePropertyChanged("EmailName");
            }
        }
        #endregion

        #region Ssl

        /// <summary>
        /// Wheather To Use Ssl For Login To Mail Server Or Not
        /// </summary>
        public bool Ssl
        {
            // Only stores the flag and notifies; nothing in this class reads it.
            get { return UKDO72TKgm; }
            set
            {
                if (UKDO72TKgm == value) return;

                UKDO72TKgm = value;
                RaisePropertyChanged("Ssl");
            }
        }
        #endregion

        #region DownloadDotNetPanelVisible
        /// <summary>
        /// There is no backing field and no notification, so this always reports Hidden and
        /// bindings never see it change.
        /// </summary>
        public Visibility DownloadDotNetPanelVisible
        {
            get
            {
                Visibility isVisible = Visibility.Hidden;
                return isVisible;
            }
        }
        #endregion

        #region TelegramPanel
        /// <summary>
        /// Always reports Visible, with no field or notification behind it.
        /// </summary>
        public Visibility TelegramPanelVisible
        {
            get
            {
                Visibility isVisible = Visibility.Visible;
                return isVisible;
            }
        }
        #endregion

        /// <summary>
        /// This is one of four independent enable flags for the Telegram sign-in steps. Each setter
        /// only stores and notifies, so nothing here stops several steps from being enabled at
        /// once.
        /// </summary>
        public bool SignInTelegramPhoneEnabled
        {
            get { return XrSOk9Ak52; }
            set
            {
                if (XrSOk9Ak52 == value)
                    return;
                XrSOk9Ak52 = value;
                RaisePropertyChanged("SignInTelegramPhoneEnabled");

            }
        }
        public bool SignInTelegramCodeEnabled
        {
            get { return PkWOpHodBl; }
            set
            {
                if (PkWOpHodBl == value)
                    return;
                PkWOpHodBl = value;
                RaisePropertyChanged("SignInTelegramCodeEnabled");
            }
        }
        public bool SignInTelegramAddSessionEnabled
        {
            get { return tPsOmZ96Dk; }
            set
            {
                if (tPsOmZ96Dk == value)
                    return;
                tPsOmZ96Dk = value;
                RaisePropertyChanged("SignInTelegramAddSessionEnabled");
            }
        }
        public bool SignInTelegramLogoutEnabled
        {
            get { return zQrOgA4ZaQ; }
            set
            {
                if (zQrOgA4ZaQ == value)
                    return;
                zQrOgA4ZaQ = value;
                RaisePropertyChanged("SignInTelegramLogoutEnabled");
            }
        }
        public string SignInTelegramPhoneNumber
        {
            get { return Kd8OWjqPd9; }
            set
            {
                if (Kd8OWjqPd9 == value)
                    return;

                Kd8OWjqPd9 = value;
                RaisePropertyChanged("SignInTelegramPhoneNumber");
                // Assigned after the phone notification and through the description's own setter,
                // so the description raises its own notification only when its text actually
                // differs. The description can later be set on its own and is overwritten again on
                // the next phone number change.
                SignInTelegramPhoneNumberDesc = Kd8OWjqPd9;
            }
        }
        public string SignInTelegramPhoneNumberDesc
        {
            get { return HfZOJxnbTl; }
            set
            {
                if (HfZOJxnbTl == value)
                    return;

                HfZOJxnbTl = value;
                RaisePropertyChanged("SignInTelegramPhoneNumberDesc");
            }
        }
        /// <summary>
        /// Unlike the phone description, this value is not derived from any other property here; it
        /// changes only when assigned directly.
        /// </summary>
        public string SignInTelegramCodeDesc
        {
            get { return SstOMk5Tri; }
            set
            {
                if (SstOMk5Tri == value)
                    return;

                SstOMk5Tri = value;
                RaisePropertyChanged("SignInTelegramCodeDesc");
            }
        }
    }
}
