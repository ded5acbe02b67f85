/*
 * Adds to the partial SettingViewModel a nested class that pairs a Text string with a Value
 * string.
 */
#region NameSpaces

using System.Windows;

using GalaSoft.MvvmLight;

using Sms.Common;
using MvvmValidation;
using Sms.DAL;
using System.Net.Mail;
using System.Windows.Interactivity;
using System.Windows.Threading;

using Xceed.Wpf.Toolkit;
using Calbevan.Telegram.Core;
using System.IO.Ports;

#endregion
namespace Sms.Design.ViewModels
{
    public partial class SettingViewModel : ViewModelBase
    {
        /// <summary>
        /// Plain mutable holder with public setters and no checks, so both properties stay null
        /// until assigned.
        /// </summary>
        public class clsServieceProvider
        {
            public string Text { get; set; }

            public string Value { get; set; }
        }
    }
}
