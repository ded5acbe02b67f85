using System.Windows.Controls;
using Sms.DAL;
using Sms.Model;
using Sms.Model.ShareData;
using Sms.Design.Classes;
using Sms.Common.Classes;
using Sms.Design.ViewModels;
using Sms.Common.Classes.MessageBox;
using Sms.Design.Classes.Commands;
using Sms.Design.Classes.MessageBox;
using Sms.Design.ViewModels.InputMessagess;
using Sms.Design.ViewModels.SMSList;
using Sms.Design.Views.PopupWindows;
using GalaSoft.MvvmLight.Messaging;
using Sms.Common.Utilities;
using Calbevan.Loger;
using Sms.Controls;
using GalaSoft.MvvmLight.Command;
using Sms.Common.Attachments;
using Sms.Design.Views.Commands;
using Calbevan.UnhandledExceptionHandler;
using Calbevan.UnhandledExceptionHandler.Classes;
namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for OperationMessage.xaml
    /// </summary>
    public partial class OperationMessage 
    {
        public OperationMessage()
        {
            
            InitializeComponent();
            Loaded += (obj, e) => { comNewType.Focus(); };
        }      
    }
}
